/*
 * Drives a player's spark particle system and trail from the global combo value. Start tints the
 * sparks and trail with the current player color and sets fixed ranges. Update reads the combo
 * every frame, switches the trail at a threshold of 4, and scales spark size, emission rate and
 * trail time across those ranges. The boostParticle coroutine briefly flashes the sparks large and
 * white, then eases them back to the latest size and the starting color.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FireParticle : MonoBehaviour
{
    Color myColor;

    ParticleSystem sparksPartSys;
    float partSize;
    float minSize;
    float maxSize;

    float minRate;
    float maxRate;

    public TrailRenderer trail;
    float minTrailTime;
    float maxTrailTime;

    float combo;

    float currentSize;
    Color currentColor;
    

    // Start is called before the first frame update
    void Start()
    {
        myColor = MapBuilder.currentPlayerColor;
        currentColor = myColor;

        sparksPartSys = GetComponent<ParticleSystem>();
        var main = sparksPartSys.main;
        main.startColor = myColor;

        Color trailColor = myColor;
        // The trail fades from 0.2 alpha at its head to fully transparent at its end.
        trailColor.a = 0.2f;
        trail.startColor = trailColor;

        Color trailEnd = myColor;
        trailEnd.a = 0.0f;
        trail.endColor = trailEnd;


        minSize = 0.05f;
        maxSize = 0.2f;

        minRate = 0.0f;
        maxRate = 80f;

        minTrailTime = 0.0f;
        maxTrailTime = 0.35f;

        sparksPartSys.Play();
    }

    // Update is called once per frame
    void Update()
    {
        combo = GameManager.combo;

        // Checking enabled first means each log line prints only when the trail changes state.
        if (combo < 4f) // heated value
        {
            if (trail.enabled == true)
            {
                Debug.Log("Player Trail Disabled because combo is low, combo = " + combo);
                trail.enabled = false;
            }
        }
        else
        {
            if (trail.enabled == false)
            {
                trail.enabled = true;
                Debug.Log("Player Trail Enabled, combo = " + combo);
            }
        }

        // size STARTSIZE
        var main = sparksPartSys.main;
        // Lerp clamps combo * 0.1 to 0..1, so combo 0 to 10 maps linearly; combo 5 gives size
        // 0.125, rate 40 and trail time 0.175, and anything above 10 stays at the maxima.
        currentSize = Mathf.Lerp(minSize, maxSize, combo * 0.1f);
        main.startSize = currentSize;

        // amount of sparks shooting
        float partRate = Mathf.Lerp(minRate, maxRate, combo * 0.1f);
        var emission = sparksPartSys.emission;
        emission.rateOverTime = partRate;

        // Trail time
        float trailTime = Mathf.Lerp(minTrailTime, maxTrailTime, combo * 0.1f);
        trail.time = trailTime;
    }

    public IEnumerator boostParticle()
    {
        Debug.Log("DOING BOOST PARTICLE");
        float completeTime = 0.2f;
        float currentTime = 0.0f;
        bool done = false;

        var main = sparksPartSys.main;
        while (!done)
        {
            // Percent climbs from 0 to 1 over 0.2 seconds of frame time, and the clamp makes the
            // last pass land exactly on currentSize and currentColor.
            float percent = Mathf.Abs(currentTime / completeTime);

            if (percent >= 1.0f)
            {
                percent = 1.0f;
                done = true;
            }
            // size
            main.startSize = Mathf.Lerp(maxSize, currentSize, percent);

            // color
            main.startColor = Color.Lerp(Color.white, currentColor, percent);

            Debug.Log(Time.time + "LOOPING BOOST PARTICLE - size= "  + currentSize);

            // increment timer
            currentTime += Time.deltaTime;

            yield return new WaitForEndOfFrame();
        }
    }
}
