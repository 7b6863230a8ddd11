/*
 * An enemy cube tinted with the map's current player color that idles from a random point in its
 * animation. A Player-tagged collider entering while Player.animTime exceeds 0.6 squashes it,
 * flags the hit, and destroys it 1.5 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyCube : MonoBehaviour
{
    Material mat;
    public Animator animator;

    Color mycolor;

    void Start()
    {
        mycolor = MapBuilder.currentPlayerColor;
        GetComponentInChildren<MeshRenderer>().material.color = mycolor;
        animator.Play("Idle", -1, Random.value);
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player" && Player.animTime > 0.6f)
        {
            Debug.Log(Time.time + "CUBE >> Detected PLAYER!!!");
            animator.Play("Squashed", -1, 0);
            StartCoroutine("AutoDestroy");
            Player.touchedCube = true;
        }
    }

    public IEnumerator AutoDestroy()
    {
        yield return new WaitForSeconds(1.5f);
        Destroy(gameObject);
    }
}
