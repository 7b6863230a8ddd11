/*
 * Records whether this trigger has entered a Cube- or Ground-tagged collider and exposes each flag
 * through a getter. Nothing in this class clears either flag.
 */
using UnityEngine;

public class RespawnSphere : MonoBehaviour
{

  bool touchingCube;
  bool touchingGround;

  public bool GetColCube()
  {
    return touchingCube;
  }

  public bool GetColGround()
  {
    return touchingGround;
  }

  void OnTriggerEnter(Collider other)
  {

    if (other.gameObject.tag == "Cube")
    {
      touchingCube = true;
      Debug.Log("RESPAWN SPHERE >> Touched Cube");
      // Also sets the shared Player.touchedCube flag, so the player's next landing calls JumpHigh
      // and raises its jump level.
      Player.touchedCube = true;
    }

    if (other.gameObject.tag == "Ground")
    {
      touchingGround = true;
      Debug.Log("RESPAWN SPHERE >> Touched Ground");
    }

  }

}
