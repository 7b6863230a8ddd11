/*
 * Sets session-wide static ad timing values in Awake, keeps the object across scenes, and loads a
 * saved flag that records whether the player has made a purchase. The flag is stored with
 * BinaryFormatter in a file under the persistent data path. PlayerIAPSave writes the current
 * static value, and PlayerIAPLoad reads it back through a binder that accepts only the save type.
 */
using UnityEngine;

// For save & load
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class Telbetor_Init : MonoBehaviour {
    /*                              VARIABLES
     * ************************************************************************** */
    // For ADS calculations
    public static float defaultInterstitialTimer;
    public static float timerToNextInter;
    public static bool alreadyShowedSquare;
    public static int gamesPlayedInThisSession;

    // Player has MADE at least one in-app purchase
    public static bool playerIAP;


    /*                              METHODS
     * ************************************************************************** */
	void Awake () 
    {
        Debug.Log(Time.time + " - INITIALIZING TELBETOR, REQUESTING CROSS PROMO");
        
        defaultInterstitialTimer = 30;
        timerToNextInter = defaultInterstitialTimer;

        alreadyShowedSquare = false;

        gamesPlayedInThisSession = 0;

        DontDestroyOnLoad(gameObject);

        // Initial config
        playerIAP = false;

        // Load save for player IAP status
        PlayerIAPLoad();
        
        // Request cross promotion from telbetor if the player has NOT made any in-app purchase
        if (!playerIAP)
        {
            // This runs after the load, so a saved purchase suppresses the promotion. With no save
            // file, playerIAP stays false and the promotion is requested.
            TelbetorPromo.RequestTelbetorPromo();
        }
    }

    /*                              SAVE/LOAD METHODS
     * ************************************************************************** */
    public void PlayerIAPSave()
    {
        Debug.Log("TELBETOR INIT >> Saving IAP status");

        SavedIAP saveStatus = new SavedIAP ();
        saveStatus.savedPlayerIAP=playerIAP;

        BinaryFormatter binaryFormatter = new BinaryFormatter();
        // File.Create overwrites any earlier save, so the file holds only the latest flag.
        FileStream file = File.Create(Application.persistentDataPath + "/playerIAP.dat");
        
        binaryFormatter.Serialize(file, saveStatus);
        file.Close();
        
        Debug.Log("Player IAP Saved");
    }
    
    public void PlayerIAPLoad()
    {
        // If there is no save file, nothing is read and playerIAP keeps its current value.
        if (File.Exists(Application.persistentDataPath + "/playerIAP.dat"))
        {
            Debug.Log("TELBETOR INIT >> Loading IAP status");

            BinaryFormatter binaryFormatter = new BinaryFormatter();
            // The binder limits deserialization to the save type, so a file that holds any other
            // type throws.
            binaryFormatter.Binder = new SavedIAPBinder();
            FileStream file = File.Open(Application.persistentDataPath + "/playerIAP.dat", FileMode.Open);
            SavedIAP loadedStatus = (SavedIAP) binaryFormatter.Deserialize(file);
            file.Close();
            
            playerIAP = loadedStatus.savedPlayerIAP;
            
            Debug.Log("Player IAP Loaded - IAP status is = " + playerIAP);
        }
    }
    
    
    [System.Serializable]
    class SavedIAP
    {
        public bool savedPlayerIAP;
    }

    // Only allows the save data type to be read back from the file
    sealed class SavedIAPBinder : SerializationBinder
    {
        public override System.Type BindToType(string assemblyName, string typeName)
        {
            // This matches on the full type name only and ignores the assembly name.
            if (typeName == typeof(SavedIAP).FullName)
                return typeof(SavedIAP);

            // Any other type name throws here. PlayerIAPLoad does not catch the exception, so it
            // propagates to Awake.
            throw new SerializationException("Unexpected type in IAP save: " + typeName);
        }
    }
}
