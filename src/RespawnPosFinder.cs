using UnityEngine;

/// <summary>
/// Each frame, takes the first sphere touching a cube, else the first touching ground, stores its
/// position and disables itself; sphere order sets priority.
/// </summary>
public class RespawnPosFinder : MonoBehaviour
{

  public RespawnSphere[] sphere;
  public Vector3 bestSpawnPos;

  // Gets all spheres
  // Checks for a cube touch first, then for a ground touch, and stops at the first sphere that found one

  void Update()
  {

    // Disables this finder once a spawn position was found
    for (int i = 0; i < sphere.Length; i = i + 1)
    {
      if (sphere[i].GetColCube())
      {

        bestSpawnPos = sphere[i].transform.position;
        this.enabled = false;
        return;
      }

    }

    for (int i = 0; i < sphere.Length; i = i + 1)
    {
      if (sphere[i].GetColGround())
      {

        bestSpawnPos = sphere[i].transform.position;
        this.enabled = false;
        return;
      }
    }


  }

}
