using UnityEngine;
using MoreMountains.NiceVibrations;

/// <summary>
/// Scores one ring pass, raises the combo, picks a particle by combo size and disables the ring so
/// it cannot score again.
/// </summary>
public class Ring_Perfect : MonoBehaviour
{

  // Feedback from being touched
  GameObject comboFeedback;

  // Particle system on Awake
  GameObject ringParticle1;
  GameObject ringParticle2;
  GameObject ringParticle3;
  GameObject ringParticle4;
  GameObject particleShine;

  Animator animator;
  [System.NonSerialized]
  public bool hasBeenTouched; // We're using this var to check if the ring didn't passed trough both the ring raycasts because
  // If it passes trough features 1 and 2, the player will get points (or lose yet) twice, once passing feature 1, another one 
  // by passing feature 2
  GameObject soundPlayer;

  // Ring randomized color
  Color mycolor;

  // Feedback position offset
  Vector3 comboFbOffsetPos;

  // Use this for initialization
  void Start()
  {
    // Particle templates are found by tag and cloned; the tagged scene objects themselves are
    // never played.
    ringParticle1 = GameObject.FindWithTag("RingParticle1");
    ringParticle2 = GameObject.FindWithTag("RingParticle2");
    ringParticle3 = GameObject.FindWithTag("RingParticle3");
    ringParticle4 = GameObject.FindWithTag("RingParticle4");
    particleShine = GameObject.FindWithTag("ParticleShine");

    comboFeedback = GameObject.FindWithTag("ComboFeedback");

    animator = GetComponent<Animator>();
    soundPlayer = GameObject.FindWithTag("SoundPlayer");

    hasBeenTouched = false;

    // Takes the cube colour current at the time this ring starts.
    mycolor = MapBuilder.currentCubeColor;
    GetComponent<MeshRenderer>().material.color = mycolor;

    comboFbOffsetPos = Vector3.zero;

  }

  void OnTriggerEnter(Collider other)
  {
    if (other.gameObject.tag == "Player" && !hasBeenTouched)
    {

      GameManager.combo += 1;
      soundPlayer.GetComponent<SoundPlayer>().PlayComboSound();
      GameManager.gotRing = true;
      GameManager.mustIncreaseScore = true;

      if (GameManager.settingsVibOn)
      {
        MMVibrationManager.AndroidVibrate(new long[] { 0L, 30L, 30L, 30L, 30L, 30L }, -1); // Activates ring vibration
      }

      // Show Combo Messages
      comboFeedback.transform.position = transform.position + comboFbOffsetPos;
      comboFeedback.GetComponent<ComboFeedback>().PlayFeedback(); // Call Feedback

      // Instantiate correct Ring Particle
      GameObject ringParticleToInst;
      // Combos 1 to 3 use particle 1, 4 to 6 particle 2, 7 to 9 particle 3, and 10 or more
      // particle 4.
      if (GameManager.combo > 9)
      {
        ringParticleToInst = ringParticle4;
        GameObject particleObj = Instantiate(ringParticleToInst, transform.position, Quaternion.identity);
        particleObj.GetComponent<ParticleSystem>().Play();
      }
      else if (GameManager.combo > 6)
      {
        ringParticleToInst = ringParticle3;
        GameObject particleObj = Instantiate(ringParticleToInst, transform.position, Quaternion.identity);
        particleObj.GetComponent<ParticleSystem>().Play();
      }
      else if (GameManager.combo > 3)
      {
        ringParticleToInst = ringParticle2;
        GameObject particleObj = Instantiate(ringParticleToInst, transform.position, Quaternion.identity);
        particleObj.GetComponent<ParticleSystem>().Play();
      }
      else
      {
        ringParticleToInst = ringParticle1;
        GameObject particleObj = Instantiate(ringParticleToInst, transform.position, Quaternion.identity);
        particleObj.GetComponent<ParticleSystem>().Play();
      }

      // Turning off the parent collider stops further trigger and bump events from this ring.
      GetComponentInParent<MeshCollider>().enabled = false;
      GetComponentInParent<Ring_MoveRotate>().enabled = false;
      animator.Play("Idle", -1, 0f); // Plays the idle ring animation to don't break game symmetry
      animator.speed = 0f; // Kills the ring's animator
    }

  }

}
