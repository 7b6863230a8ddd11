using UnityEngine;

/// <summary>
/// Picks at spawn whether a ring slides sideways and whether it rotates in step with the player's
/// approach; higher difficulty makes both likelier and larger.
/// </summary>
public class Ring_MoveRotate : MonoBehaviour
{

  Animator animator;

  // Control vars
  bool rotating;
  bool moving;
  public bool isFixed;

  // Position Vars
  float randomPosWidth; // Defines the random margin width left and right of the map grid units
  float moveWidth; // Defines the move margin width left and right of it for the ring moving
  Vector3 leftPos, rightPos; // Possible ring left and right movements
  Vector3 startPos, endPos; // Actual ring movements

  // Moving vars
  Vector3 yVelocity;
  float moveDuration;
  float maxSpeed;

  // Rotating vars
  float distanceFromPlayer;
  float fullTurnDistance; // Player full displacement needed to complete a full ring rotation
  float animCursor;
  float difficulty;
  string rotateAnimName; // Stores the animation name between "Rotate" and "RotateOpposite"


  void Awake()
  {

    animator = GetComponentInChildren<Animator>();


    // Difficulty dependant
    distanceFromPlayer = 100f; // Serves as initial value but get's updated on Update
    // Difficulty is scaled so 100 maps to 1; values outside 0 to 100 are clamped.
    difficulty = Mathf.Clamp(GameManager.difficulty * 0.01f, 0f, 1f);
    float minFullTurnDistance = Mathf.Lerp(40f, 10f, difficulty);
    // At difficulty 1 a full turn takes 10 to 40 units of approach; at 0 it is always 40.
    fullTurnDistance = Random.Range(minFullTurnDistance, 40f); // Distance it takes the ring to do one full revolution from it's first spawn to the player


    float maxMoveWidth = Mathf.Lerp(1f, 4f, difficulty);
    // At difficulty 0 the range collapses to 0.5 to 1 unit each side.
    moveWidth = Random.Range(0.5f, maxMoveWidth); // Player left and right movement width to get all possible combinations

    // Fixed Params
    maxSpeed = 5f;
    moveDuration = Mathf.Lerp(0.7f, 0.4f, difficulty);

    // At difficulty 0.5 both move and rotate chances are about 0.53.
    float probToRotate = Mathf.Lerp(0.25f, 0.8f, difficulty);

    // Rings will start moving
    float moveSelector = Random.value;
    // isFixed is read in Awake, so it must be set on the prefab before the ring spawns.
    if (moveSelector <= probToRotate && !isFixed)
    {
      moving = true;
    }

    // Rings will start rotating
    float rotSelector = Random.value;
    // Rings spawned while the player is within the first 20 units never rotate.
    if (rotSelector <= probToRotate && Player.playerZ > 20f)
    { // Avoids stop at the beginning from happening
      rotating = true;
    }

  }

  // Use this for initialization
  void Start()
  {

    if (rotating)
    {
      // Animator speed 0 lets Update set the rotation frame directly from distance.
      animator.speed = 0f; // Stops animator from running so we can step rotate it on update 
      float rotSelector = Random.value;
      if (rotSelector < 0.5f)
      {
        rotateAnimName = "Rotate";
      }
      else
      {
        rotateAnimName = "RotateOpposite";
      }
    }


    // Set moving position based on boolean value
    if (moving)
    {

      // The slide goes moveWidth to each side of the spawn point, so its total span is twice
      // moveWidth.
      Vector3 widthOffset = (Vector3.right * moveWidth);

      leftPos = transform.position - widthOffset; // Uses our right vector to set the left end
      rightPos = transform.position + widthOffset; // Also uses our right vector to set the right end

      float moveStartSelector = Random.value;

      // Defines where the ring starts and ends 
      if (moveStartSelector > 0.5f)
      {
        startPos = leftPos;
        endPos = rightPos;

      }
      else
      {
        startPos = rightPos;
        endPos = leftPos;

      }

      // The ring jumps to one end before sliding, so it never starts at its spawn x.
      transform.position = startPos;


    }
    // Slightly shifts the ring to the left or right
    else
    {
      Vector3 tempPos = transform.position;
      // Non-moving rings are nudged up to half a unit either way.
      randomPosWidth = 0.5f;

      float randomWidth = Random.Range(0f, randomPosWidth); // Move the ring slightly in width

      float moveSelector = Random.value;
      if (moveSelector > 0.5f)
      {
        transform.position = tempPos + new Vector3(randomWidth, 0f, 0f);
      }
      else
      {
        transform.position = tempPos + new Vector3(-randomWidth, 0f, 0f);
      }


    }

  }

  // Update is called once per frame
  void Update()
  {

    if (moving)
    {
      // maxSpeed caps the slide at 5 units per second whatever moveDuration is.
      transform.position = Vector3.SmoothDamp(transform.position, endPos, ref yVelocity, moveDuration, maxSpeed, Time.deltaTime);
      float distanceToEnd = Mathf.Abs(transform.position.x - endPos.x);
      // Within 0.1 units of the end in x the target flips, so the ring keeps sliding back and
      // forth.
      if (distanceToEnd < 0.1f)
      {
        if (endPos == leftPos)
        {
          endPos = rightPos;
        }
        else
        {
          endPos = leftPos;
        }
      }
    }

    if (rotating)
    {
      distanceFromPlayer = transform.position.z - Player.playerZ;
      // The cursor is 0 at fullTurnDistance or further away and 1 when the player reaches the
      // ring, so rotation completes exactly at the player.
      distanceFromPlayer = Mathf.Clamp(distanceFromPlayer, 0f, fullTurnDistance);
      animCursor = (distanceFromPlayer) / (fullTurnDistance);
      animCursor = 1f - animCursor; // Running the animation backwards we know the rotation direction based on the animation
      animator.Play(rotateAnimName, -1, animCursor);
    }
  }

}
