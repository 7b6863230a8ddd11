using UnityEngine;
using UnityEngine.UI;
using static UnityEngine.Object;

/// <summary>
/// With randomize on, moves the object on Start to one of three local x positions, keeping y and z.
/// </summary>
public class RandomizePosition : MonoBehaviour
{

  // Decide if it's moving or not
  public bool randomize;

  // Set 3 Different positions
  public float XPosition1;
  public float XPosition2;
  public float XPosition3;



  // Use this for initialization
  void Start()
  {
    Vector3 temp = transform.localPosition;

    // Moving or not Checker
    if (randomize)
    {
      float randomValue = UnityEngine.Random.value; // Random value is used to cast the range of spawn chances

      // Asymetrical sliding spawn for the ring based on the probabilities above - 
      // MAKES THE RING NOT PERFECT IN THEORY BECAUSE THE PLAYER DOESN'T NECESSARILY PASSES TROUGH THE CENTER
      if (randomValue > 0.66f)
      {  // 33% chance

        transform.localPosition = new Vector3(XPosition1, temp.y, temp.z);
      }

      else if (randomValue > 0.33f)
      {  // also 33% chance

        transform.localPosition = new Vector3(XPosition2, temp.y, temp.z);
      }

      else
      { // 33% chance

        transform.localPosition = new Vector3(XPosition3, temp.y, temp.z);
      }

    }





  }
}
