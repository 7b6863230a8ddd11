/*
 * Keeps this trigger 70 units behind the player along z. It destroys each MapElement-tagged piece
 * it touches and lowers the shared piece count, so the builder adds another piece.
 */
using UnityEngine;

public class MapDestroyer : MonoBehaviour 
{
    public GameObject player;
    
    float zpos;

    public void Update()
    {
        zpos = player.transform.position.z - 70.0f;
        transform.position = new Vector3(0.0f,0.0f,zpos);
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "MapElement")
        {
            Destroy(other.gameObject);
            MapBuilder.piecesOnMap--;
        }
    }
}
