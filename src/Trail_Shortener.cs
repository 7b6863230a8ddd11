using UnityEngine;

public class Trail_Shortener : MonoBehaviour
{
    TrailRenderer trail;

    void Start()
    {
        trail = GetComponent<TrailRenderer>();
    }

    private void LateUpdate() {
        // This counts time in seconds that the player falls from

        float yaxis = transform.position.y;

        // Example: y = 5.5 gives 2.5, so the trail lasts 0.125 s. At y ≤ 3 there is no trail, and
        // the maximum is 0.25 s from y = 8.
        yaxis -= 3;

        float shortyaxis = Mathf.Clamp(yaxis, 0f, 5f); // This Clamps the value to make sure its between 0-5

        float timer = shortyaxis*0.05f; // this multiplys the value to = 0.25 seconds of fall per 5 yaxis

        trail.time = timer; // this assigns the trail value

    }
}
