/*
 * Destroys any object tagged MapBlock that enters this object's 2D trigger and logs its name;
 * objects with other tags are ignored.
 */
using UnityEngine;

public class TrackDestroyer : MonoBehaviour
{
    public void Start()
    {
        Debug.Log("TRACK DESTROYER >> Started");
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.tag == "MapBlock") {
            Debug.Log(Time.time + " TRACK DESTROYER >> Destrying this block: " + other.gameObject.name);
            Destroy(other.gameObject);
        }
    }
}
