/*
 * Each time it is enabled, the diamond stays visible with a 25% chance and otherwise switches
 * itself off. It also takes the map's current diamond color, and while active it spins 5 degrees
 * per frame.
 */
using UnityEngine;

public class Diamond : MonoBehaviour
{
    public GameObject diamondMesh;
    float spawnChance;

    Color diamondColor;

    void OnEnable()
    {
        spawnChance = 0.25f;
        float rand = Random.value;

        if (rand < spawnChance)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }

        diamondColor = MapBuilder.currentDiamondColor;
        diamondMesh.GetComponent<MeshRenderer>().material.color = diamondColor;
    }

    void Update()
    {
        diamondMesh.transform.Rotate(Vector3.forward * 5f);
    }
}
