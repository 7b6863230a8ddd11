/*
 * Initializes the GameAnalytics SDK in Awake, before any Start runs.
 */
using UnityEngine;

public class GAInit : MonoBehaviour
{
    private void Awake()
    {
        GameAnalyticsSDK.GameAnalytics.Initialize();
    }
}
