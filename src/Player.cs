using UnityEngine;
using System.Collections;
using UnityEngine.SocialPlatforms.Impl;
using MoreMountains.NiceVibrations;

/// <summary>
/// Drives the ball along z from the jump animation's normalized time and along x by chasing a dummy
/// moved by finger drag; many fields are static so other scripts can read them.
/// </summary>
public class Player : MonoBehaviour
{

  // Ball Movement Related Vars
  Vector3 fingerPrevPos;
  Vector3 fingerCurPos;
  public GameObject ball;
  Animator animator;
  AnimatorStateInfo animStateInfo;
  public static float animTime;
  float previousAnimTime;
  public float animSpeedForCD;
  float movMultiplier;
  public static bool fingerWasReleased;
  public float borderLeft;
  public float borderRight;
  public GameObject playerDummy;
  float playerX;
  float xVelocity;
  float jumpStartZ;
  float jumpLandZ;
  float jumpLength;
  public static float jumpBaseDuration;
  public static float jumpDuration;
  float lerpZCursor;
  public static float playerZ;
  float mapStepSize;
  public static int ballJumpLevel;
  float ballLvUpAnimIncrement;
  Camera cam;
  public static float speedUpFactor;
  public static bool mustAdjustColors;
  public static float fingerSmoothValue;
  public static bool isAboveGround;
  public static bool isAboveCube;
  public static bool touchedCube;
  public static bool isDead;

  Color ballColor;

  // Particle Related Vars
  public GameObject particleSquash;
  GameObject particleInstance;
  public GameObject particleDiamondCollect;
  public GameObject particleFakeTrail;

  // Respawn Sphere Related Vars
  public GameObject respawnPosFinder;
  Vector3 dyingPosition;

  // Score Keeper Related Vars
  public static float nextPointAt;

  // Pause binary var
  public static bool paused;

  // First method always being called, use for setting your object's references
  void Awake()
  {

    cam = Camera.main;
    animator = GetComponentInChildren<Animator>(); // Gets the first animator he finds in his children
    // One map step is 6 units; jump length and score spacing are both multiples of it.
    mapStepSize = 6f;
    ballLvUpAnimIncrement = 0.1f;

    // At level 3 a jump lasts 1.5 seconds and covers 18 units.
    jumpBaseDuration = 0.5f; // Base jump duration (this gets multiplied by the ball level)

    touchedCube = false; // Register that this ball didn't touch any cube the moment he's appearin in the game

    // Some checks to see if the device being used is tablet or phone.
    playerZ = transform.position.z; // Get the z pos from our player
    playerX = transform.position.x; // Get the x pos from our player
    Resolution myResolution = Screen.currentResolution; // Get current device resolution
    // Only the width is read, so which side counts as long depends on how the device reports its
    // resolution.
    int lengthInPixels = myResolution.width; // Gets the screen width (long side)


    // Defines the screen scroll amount to move the ball according to screen resolution
    if (lengthInPixels >= 1000)
    { // Check if the screen has a length of over 1000 pixels
      // Longer movement for tablets
      movMultiplier = 22f;

    }
    else
    {
      // Shorter movement for phones
      movMultiplier = 18f;
    }

  }

  /// <summary>
  /// Runs on first activation and on every revive, so it rebuilds the whole jump state from the
  /// current position.
  /// </summary>
  void OnEnable()
  {
        
    // Forces the next touch to reseed fingerPrevPos, so a finger already down on revive does not
    // produce a jump in x.
    fingerWasReleased = true; // Register that the finger was released in the moment the player component activates
    // Starting both times at 0.99 means the first wrap to the start of the animation is seen as a
    // landing in LateUpdate.
    animTime = 0.99f; // Registers the normalized time on the animation
    previousAnimTime = 0.99f; // Registers the previous normalized time on the animation
    ballJumpLevel = 1;
    Debug.Log("PLAYER >> Script was enabled - Anim Time is: " + animTime + " - previous anim time = " + previousAnimTime);


    // Useful Vars for the Lerp method to calculate the ball movement
    playerX = transform.position.x; // Get the x pos from our player
    playerZ = transform.position.z; // Get the z pos from our player
    Vector3 temp = playerDummy.transform.position; // Cache the player dummy position
    playerDummy.transform.position = new Vector3(transform.position.x, temp.y, temp.z); // Move player dummy to player's x pos (so when we activate the finger control he doesn't jump)
    jumpLength = mapStepSize * ballJumpLevel;
    // Start is set one jump behind the current z so that after the first wrap the next jump begins
    // at the current position.
    jumpStartZ = transform.position.z - jumpLength; // Sets the starting jump z position based on it's current position and the map's step size
    jumpLandZ = jumpStartZ + jumpLength; // Sets the landing z position based on the jump starting position
    jumpDuration = jumpBaseDuration * ballJumpLevel;
    lerpZCursor = 0f;
    // Animator speed is the inverse of the duration so one animation cycle equals one jump; 0.5
    // seconds gives speed 2.
    animator.speed = 1 / jumpDuration;
    animSpeedForCD = animator.speed;
    animator.Play("Jump", -1, 0f); // Plays animation so he doesn't start as flat, full time makes him start bent (he'll jump yet) and half time makes him round (he'll bump directly)

    // Things for the score keeper to work
    nextPointAt = transform.position.z + mapStepSize; // Sets next point one step ahead so the counter works every step he gives, revives included

    // Velocity check
    fingerSmoothValue = 0.015f; // We'll work both for phones and tablets with a finger movement speed of ~ 0.015

    // Ground Check
    isAboveGround = true; // Our ball is starting above ground if he's just respawned
    isAboveCube = false; // Inst above a cube when respawning
    isDead = false;

    // Camera movement is turned off in PlayerDeath, so it is turned back on here.
    cam.GetComponentInParent<CamMover>().enabled = true; // Enable Camera Movement in case the player got revived

  }

  public void Update()
  {

    // Each time z passes the next multiple of mapStepSize one point is flagged; a level 3 jump of
    // 18 units flags up to three points, one per frame.
    if (transform.position.z > nextPointAt)
    {
      // Register that we've increased the score and set the next point in a higher place
      GameManager.mustIncreaseScore = true;
      nextPointAt += mapStepSize;
    }

  }

  // ====================================================================================================
  // ================================== RAYCAST CHECKS ==================================================
  // ====================================================================================================

  void FixedUpdate()
  {

    if (paused)
    {
      return;
    }

    RaycastHit hit;
    // The ray starts one unit above the ball and reaches 5 units down, so only surfaces within
    // about 4 units below count as footing.
    if (Physics.Raycast(ball.transform.position + Vector3.up, Vector3.down, out hit, 5f))
    {
      if (hit.collider != null)
      {
        // A hit on an object with any other tag leaves isAboveGround unchanged from the previous
        // step.
        if (hit.collider.gameObject.tag == "Ground")
        {
          isAboveGround = true;
        }
        else if (hit.collider.gameObject.tag == "Cube")
        {
          isAboveGround = true;
        }
        else
        {
        }
      }
      else
      {
        isAboveGround = false;
      }
    }
    else
    {
      isAboveGround = false;
    }
  }

  // ====================================================================================================
  // ==================================== PLAYER LATE UPDATE ============================================
  // ====================================================================================================

  void LateUpdate()
  {
    if (paused)
    {
      return;
    }

    // The next lines capture anim info to be used in hte jump coroutine
    // Using NormalizedTime we can know where we are in the animation
    //
    // We are commanding our animation to straight play at a numeric time, but responsive to the time
    // length on the middle.
    previousAnimTime = animTime; // Stores last normalized time of the animation
    // Layer 0 is the only layer read for jump timing.
    animStateInfo = animator.GetCurrentAnimatorStateInfo(0); // Gets current animation after the AnimatorController has been updated.
    // The fraction of normalizedTime keeps the value in [0, 1) across looping cycles.
    animTime = animStateInfo.normalizedTime % 1; // Used modulos becausee we're working with normalized time, so spanning from [0, 1] interval
    // A drop in normalized time means the animation wrapped, which is treated as a landing; isDead
    // keeps a death from firing twice.
    if (animTime - previousAnimTime < 0.00f && !isDead)
    { // Tried to use 0.99 as threshold but still sometimes he'd jump really close from the end to beggining, glitching the animation logic


      // If our ball isn't above ground
      if (!isAboveGround)
      {
        // isDead is set before starting the coroutine so following frames skip both this block and
        // the z update.
        isDead = true;
        StartCoroutine("PlayerDeath");
      }
      else
      {              
        if (GameManager.settingsVibOn)
        {
          MMVibrationManager.AndroidVibrate(35, 128); // Activates player landing vibration
        }
        particleInstance = Instantiate(particleSquash, transform.position, Quaternion.identity); // Particle on player landing if it's above ground
        particleInstance.transform.localScale = Vector3.one * 1f;
        particleInstance.SetActive(true);
      }

      // touchedCube raises the level by one; any landing without it drops back to level 1.
      if (touchedCube)
      {
        JumpHigh();
      }
      else
      {
        JumpReset();
      }

      // Must run after the level change so the new jump length and speed are used for the jump set
      // up just below.
      RefreshBallSpeed();

      // Reset jump on every cycle
      jumpStartZ = jumpLandZ;
      jumpLandZ = jumpStartZ + jumpLength;
    }

    // ===============================================================================================================================================
    // ================================================== VERTICAL MOVEMENT ==========================================================================
    // ===============================================================================================================================================

    // Vertical Movement - More Optimized
    if (!isDead)
    {

      lerpZCursor = animTime;
      // At animTime 0.5 on an 18 unit jump the ball is 9 units past the jump start.
      playerZ = Mathf.Lerp(jumpStartZ, jumpLandZ, lerpZCursor);

    }

    // ===============================================================================================================================================
    // ================================================== HORIZONTAL MOVEMENT ========================================================================
    // ===============================================================================================================================================

    if (GameManager.arrivedAtEnd)
    {
      // Moving the dummy far away stops drag input; x still chases the dummy's x of 0.
      playerDummy.transform.position = new Vector3(0f, 100f, 0f); // Kills the player input
    }

    // For Finger Movements call in update, for computer handling no need for calling in update
    else if (Input.GetMouseButton(0))
    {

      // Obtains the viewport position from our finger
      fingerCurPos = cam.ScreenToViewportPoint(Input.mousePosition);

      // For when we touch for the first time
      if (fingerWasReleased)
      {
        fingerPrevPos = fingerCurPos;
        fingerWasReleased = false;
      }

      // Converting finger distance to ball distance
      float unconstrainedXPos = (fingerCurPos.x - fingerPrevPos.x) * movMultiplier;
      float constrainedXPos = playerDummy.transform.position.x + unconstrainedXPos;
      float finalXPos = Mathf.Clamp(constrainedXPos, borderLeft, borderRight);
      // The dummy only carries the target x; its y and z are fixed.
      playerDummy.transform.position = new Vector3(finalXPos, 100f, 0f);

      fingerPrevPos = fingerCurPos;
    }

    // ===============================================================================================================================================
    // ============================================= SMOOTH CHASE SYSTEM =============================================================================
    // ===============================================================================================================================================

    // Smooth Chase System - Avoids ball snapping whenevwer animTime resets
    if (animTime > 0.03f)
    { // 0.03f was calculated because there's the phase of the player upon landing
      // x is held during the first 3 percent of each jump so the ball does not snap sideways right
      // at landing.
      playerX = Mathf.SmoothDamp(transform.position.x, playerDummy.transform.position.x, ref xVelocity, fingerSmoothValue);
    }

    // ===============================================================================================================================================
    // ============================================= FINAL POSITIONING ===============================================================================
    // ===============================================================================================================================================

    transform.position = new Vector3(playerX, 0f, playerZ);


    // ===============================================================================================================================================
    // ======================================================= EVENTS ================================================================================
    // ===============================================================================================================================================

    // We need to check for the fingerRelease event at the end so our ball still sees the finger from one last update
    if (Input.GetMouseButtonUp(0))
    { // Check for when the finger gets released
      fingerWasReleased = true;
    }


    // ===============================================================================================================================================    

    // ===========================
    // ===========================
    // =========WINDOWS============
    // ===========================
    // ===========================


    if (Input.GetKeyDown(KeyCode.UpArrow) && ballJumpLevel < 10)
    {
      JumpHigh();
    }

    if (Input.GetKeyDown(KeyCode.DownArrow) && ballJumpLevel > 1)
    {
      JumpReset();
    }



    // Toggles between normal speed and a tenth of it; any other time scale is reset to 1.
    if (Input.GetKeyDown(KeyCode.S))
    { // Enable/Disable Dev Slow Motion
      if (Time.timeScale == 1f)
      {
        Time.timeScale = 0.1f;
      }
      else
      {
        Time.timeScale = 1f;
      }

    }

    if (Input.GetKeyDown(KeyCode.P))
    { // Enable/Disable Dev Pause
      if (Time.timeScale != 0f)
      {
        Time.timeScale = 0f;
      }
      else
      {
        Time.timeScale = 1f;
      }

    }

  }

  /// <summary>
  /// Each level adds 0.1 to the Blend parameter, so level 4 sets it to 0.3.
  /// </summary>
  public void JumpHigh()
  {
    ballJumpLevel += 1;
    float blendTargetValue = ballLvUpAnimIncrement * (ballJumpLevel - 1); // Here we use the ball's level so he has an idle jump higher every
                                                                          // level
    animator.SetFloat("Blend", blendTargetValue);

    CamMover.mustRotCamAxisUp = true;
    // Clearing the flag here makes one cube touch raise the level only once.
    touchedCube = false;

    Debug.Log("PLAYER >> BALL JUMP HIGH !! Jump Level = " + ballJumpLevel );
  }

  /// <summary>
  /// Resets level and blend only; speed and length change at the next RefreshBallSpeed call.
  /// </summary>
  public void JumpReset()
  {
    ballJumpLevel = 1;
    animator.SetFloat("Blend", 0f);

    CamMover.mustResetCamAxis = true;
  }


  // ================================================================================================================
  // ================================================================================================================
  // ================================================================================================================
  // ============================== PLAYER FUNCTIONS ================================================================
  // ================================================================================================================
  // ================================================================================================================
  // ================================================================================================================

  // Refresh ball's speed
  public void RefreshBallSpeed()
  {

    jumpDuration = jumpBaseDuration * ballJumpLevel;
    animator.speed = 1 / jumpDuration;
    animSpeedForCD = animator.speed;
    jumpLength = mapStepSize * ballJumpLevel;

  }

  // ================================================================================================================
  // ================================================================================================================
  // ================================================================================================================
  // ============================== PLAYER DEATH ====================================================================
  // ================================================================================================================
  // ================================================================================================================
  // ================================================================================================================  

  public IEnumerator PlayerDeath()
  {

    if (GameManager.settingsVibOn)
    {
      MMVibrationManager.AndroidVibrate(new long[] { 0L, 50L, 70L, 50L, 70L, 50L }, -1); // Activates player death vibration
    }    

    animator.Play("Fall", -1, 0f);
    Debug.Log((Time.time) + " - PLAYER >> Player Died and Disabled here");    

    // Move respawn finder position to the death position
    respawnPosFinder.transform.position = new Vector3(0f, 0f, transform.position.z);
    respawnPosFinder.SetActive(true);

    Debug.Log((Time.time) + " - PLAYER >> Enabling Respawn Pos Finder at: " + respawnPosFinder.transform.position);

    cam
    .GetComponentInParent<CamMover>().enabled = false; // Disable Camera Movement

    // The wait is scaled by Time.timeScale, so the dev slow motion and pause stretch it.
    yield return new WaitForSeconds(0.5f);

    GameManager.isGameOver = true;

    animator.speed = 0f;
    animator.Play("Hidden", -1, 0f);

    // Disabling stops Update and LateUpdate; OnEnable rebuilds state when it is enabled again.
    this.enabled = false;
  }


  // ================================================================================================================
  // ================================================================================================================
  // ================================================================================================================
  // ============================== TRIGGER COLLIDERS ===============================================================
  // ================================================================================================================
  // ================================================================================================================
  // ================================================================================================================

  // ================================================== DIAMONDS
  public void OnTriggerEnter(Collider other)
  {

    if (other.gameObject.tag == "Diamond")
    {

      GameManager.diamonds += 1;
      GameObject particleDiamond = Instantiate(particleDiamondCollect, other.transform.position, Quaternion.identity);
      particleDiamond.SetActive(true);
      Destroy(other.gameObject);
    }

  }

}
