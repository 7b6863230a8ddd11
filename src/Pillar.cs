/*
 * Gives each pillar a random width and height and a random position along its parent piece when it
 * starts, and leaves depth and the other position axes as they were set.
 */
using UnityEngine;

public class Pillar : MonoBehaviour 
{
    float scaleXmin;
    float scaleXmax;
    float scaleYmin;
    float scaleYmax;

    float posZmin;
    float posZmax;


    void Awake () 
    {
        scaleXmin = 5.0f;
        scaleXmax = 30.0f;

        scaleYmin = 10.0f;
        scaleYmax = 80.0f;

        posZmin = 12.5f;
        posZmax = 20.0f;
    }

    // Use this for initialization
    void Start () 
    {
        // Float Random.Range includes both ends, so width falls between 5 and 30 and height
        // between 10 and 80.
        transform.localScale = new Vector3 (Random.Range(scaleXmin, scaleXmax), Random.Range(scaleYmin, scaleYmax), transform.localScale.z);

        // Z is from 12.5 to 20 along the parent piece.
        transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y, Random.Range(posZmin, posZmax));
    }
}
