/*
 * Holds an integer score on an object that survives scene loads.
 */
using UnityEngine;

public class ScoreKeeper : MonoBehaviour {

    public int scoreToKeep;

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }
}
