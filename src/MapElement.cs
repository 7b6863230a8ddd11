/*
 * Holds per-piece data; the builder reads endOffset to place the next piece.
 */
using UnityEngine;

public class MapElement : MonoBehaviour {

    public Vector3 endOffset;
    public GameObject enemyCube;
    public GameObject[] cubeSpawnPoints;

    public void Start () {
	
	}
}
