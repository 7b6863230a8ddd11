/*
 * Lays the endless track ahead of the player by instantiating prefab pieces end to end. Awake
 * picks colours and a ground texture from the current level. Start places three easy pieces, and
 * Update adds one piece per frame while the shared static count is below three. PlacePiece raises
 * that count and the destroyer behind the player lowers it, so new pieces appear as old ones are
 * removed. PlaceLastPiece stops any further placement.
 */
using UnityEngine;
using System.Collections;

public class MapBuilder : MonoBehaviour 
{
    // In-Editor Variables
    public GameObject gameManager;
    public GameObject difficultySwitch;
    public GameObject endMapPiece;
    public ParticleSystem vortexPart;
    public GameObject[] piecesEasy;
    public GameObject[] piecesNormal;
    public GameObject[] piecesHard;
    
    // Private Variables
    float chanceForEasyPieces;
    int pieceIndexInSeq;
    int maxIndexInSeq;
    int pieceIndexInEasy;
    int maxIndexInEasy;
    Vector3 nextPosition;
    Vector3 piecesOffset;
    int maxPiecesOnMap;
    public static int piecesOnMap;
    GameObject pieceToPlace;
    GameObject pieceInstance;

    public static bool mustPlaceNextPiece;

    public Color[] groundColors;
    public static Color currentGroundColor;
    
    public Color[] playerColors;
    public static Color currentPlayerColor;  

    public Color[] cubeColors;
    public static Color currentCubeColor;

    public static Color currentDiamondColor;
    public static Color currentRingParticleColor;

    public Material groundMaterial;
    public Texture[] groundTextures;

    void Awake () 
    {
        nextPosition = new Vector3(0.0f, 0.0f, 11.0f);
        pieceIndexInSeq = 0;
        
        // The count starts at one, so it is four after Start's three placements, and Update places
        // nothing until two pieces have been destroyed.
        piecesOnMap = 1;
        maxPiecesOnMap = 3;
        
        pieceToPlace = null;
        
        mustPlaceNextPiece = false;
        
        maxIndexInSeq = piecesNormal.Length-1;
        maxIndexInEasy = piecesEasy.Length-1;


        // Background get color and texture depending on level played
        int level = GameManager.currentLevel;
        int numColorArrays = groundColors.Length;
        // The level cycles through the colour arrays; for example, level 7 with 3 colours uses
        // index 1. playerColors and cubeColors must be at least as long as groundColors.
        int levelColorMod = level % numColorArrays;
        
        currentGroundColor = groundColors[levelColorMod];
        currentPlayerColor = playerColors[levelColorMod];
        currentCubeColor = cubeColors[levelColorMod];
        currentRingParticleColor = currentPlayerColor;
        currentDiamondColor = currentPlayerColor;
        
        groundMaterial.color = currentGroundColor;

        // The texture changes every ten levels and wraps around. For example, level 25 gives 2,
        // and with 2 textures that becomes index 0.
        int floor = Mathf.FloorToInt(GameManager.currentLevel * 0.1f);
        floor %= groundTextures.Length;
        groundMaterial.mainTexture = groundTextures[floor];
    }

    // Use this for initialization
    void Start () 
    {
        // The chance of an easy piece starts at 0.4 and drops by 0.04 per level, with a floor of
        // 0.1. Level 0 gives 0.4, level 5 gives 0.2, and level 8 and above give 0.1.
        chanceForEasyPieces = Mathf.Clamp(0.4f - GameManager.currentLevel * 0.04f, 0.1f, 0.4f);

        // Integer Random.Range excludes the upper bound, so the starting index is below the
        // maximum. With one piece the range is (0,0), which returns 0.
        pieceIndexInEasy = Random.Range(0, maxIndexInEasy);
        pieceIndexInSeq = Random.Range(0, maxIndexInSeq);
        
        for (int i = 0; i < maxPiecesOnMap; i++)
        {
            PickEasyPiece();
        }
    }

    // Update is called once per frame
    void Update () 
    {
        if (piecesOnMap < maxPiecesOnMap)
        {
            float chance = Random.value;

            if (chance < chanceForEasyPieces)
            {
                PickEasyPiece();
            }else{
                PickNormalPiece();
            }
        }
    }
    
    public void PickEasyPiece()
    {
        pieceToPlace = piecesEasy[pieceIndexInEasy];
        
        if (pieceIndexInEasy >= maxIndexInEasy)
        {
            pieceIndexInEasy = 0;
        }else
        {
            pieceIndexInEasy = pieceIndexInEasy + 1;
        }

        // Call the method
        PlacePiece();
    }
    
    public void PickNormalPiece()
    {
        pieceToPlace = piecesNormal[pieceIndexInSeq];
        
        if (pieceIndexInSeq >= maxIndexInSeq)
        {
            pieceIndexInSeq = 0;
        }else
        {
            pieceIndexInSeq = pieceIndexInSeq + 1;
        }

        // Call the method
        PlacePiece();
    }
    
    public void PlacePiece()
    {
        pieceInstance = Instantiate(pieceToPlace, nextPosition, Quaternion.identity);
        
        pieceInstance.GetComponent<MapElement>().enabled = true;
        Ring_MoveRotate[] ringScript = pieceInstance.gameObject.GetComponentsInChildren<Ring_MoveRotate>();
        
        if(ringScript != null)
        {
            foreach(Ring_MoveRotate childScript in ringScript)
            {
                childScript.enabled = true;
            }
        }
        
        Diamond[] diaScript = pieceInstance.gameObject.GetComponentsInChildren<Diamond>();

        if(diaScript != null)
        {
            foreach(Diamond childScript in diaScript)
            {
                childScript.enabled = true;
            }
        }

        // Each prefab's endOffset moves the spawn point, so the next piece starts where this one
        // ends. For example, a start at z 11 plus an offset of (0,0,20) gives z 31.
        nextPosition = nextPosition + pieceInstance.GetComponent<MapElement>().endOffset;
        
        // When a new piece starts at or past the zone threshold, the zone changes and a difficulty
        // switch is placed at the piece's end.
        if (pieceInstance.transform.position.z >= GameManager.nextZoneAt)
        {
            GameManager.ChangeZone();
            Instantiate(difficultySwitch, nextPosition, Quaternion.identity);
        }
        
        piecesOnMap++;
    }
    
    public void PlaceLastPiece()
    {
        endMapPiece.transform.position = pieceInstance.transform.position;
        StartCoroutine("DelayedDisableLastPiece");
    }
    
    public IEnumerator DelayedDisableLastPiece()
    {
        // Adding ten keeps the count well above three, so Update stops adding pieces after the
        // last one.
        piecesOnMap = piecesOnMap + 10;
        yield return new WaitForSeconds(0.1f);
        vortexPart.Play();
        yield return new WaitForSeconds(0.1f);
        Destroy(pieceInstance);
    }
}
