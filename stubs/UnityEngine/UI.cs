// Stand-in for Unity's UI (Text, Image, Slider, Button), its events and the pointer handler that
// the start button implements. Nothing is drawn: the host lists and clicks them by name.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> listeners = new List<Action>();
        public void AddListener(Action call) => listeners.Add(call);
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<Action<T0>> listeners = new List<Action<T0>>();
        public void AddListener(Action<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg0) { foreach (var l in listeners.ToArray()) l(arg0); }
    }

    public class UnityEvent<T0, T1>
    {
        readonly List<Action<T0, T1>> listeners = new List<Action<T0, T1>>();
        public void AddListener(Action<T0, T1> call) => listeners.Add(call);
        public void Invoke(T0 arg0, T1 arg1) { foreach (var l in listeners.ToArray()) l(arg0, arg1); }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
        public float fillAmount = 1f;
    }

    /// <summary>
    /// Setting value here only clamps; Unity's Slider also rounds when wholeNumbers is set and
    /// invokes onValueChanged, which this stub lacks.
    /// </summary>
    public class Slider : Behaviour
    {
        public float minValue, maxValue = 1f;
        float current;
        /// <summary>Kept within minValue and maxValue.</summary>
        public float value { get => current; set => current = Mathf.Clamp(value, minValue, maxValue); }
    }

    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}
