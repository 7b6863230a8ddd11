using UnityEngine;

/// <summary>
/// Keeps this object 1.5 units above the player every frame.
/// </summary>
public class PlayerShadow : MonoBehaviour
{

  public GameObject player;
  Vector3 shadowOffset;

  // Start is called before the first frame update
  void Start()
  {
    shadowOffset = new Vector3(0f, 1.5f, 0f);
  }

  // Update is called once per frame
  void Update()
  {
    transform.position = player.transform.position + shadowOffset;
  }
}
