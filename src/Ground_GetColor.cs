using UnityEngine;

/// <summary>
/// Empty component; it does nothing at runtime.
/// </summary>
public class Ground_GetColor : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
    {
	}
}
