/*
 * Keeps the costume list, tracks which costumes are unlocked, and swaps the character object to
 * the costume being worn. Start snapshots the inspector values, loads saved progress, restores
 * card requirements from the snapshot, wears the saved costume and listens for stamp pop-ups.
 * Progress is saved on pause, on quit and at each card or unlock. Stamps fill cards of ten, and
 * cards unlock the first locked Stamps costume. Wearing a costume replaces the character and
 * refreshes the five carousel buttons. Awake keeps a single instance for GetInstance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CostumeController : MonoBehaviour
{
    /// <summary>
    /// getCostumeInfoSubSet reads UNLOCKED as "every unlocked costume" instead of matching
    /// costumeMode.
    /// </summary>
    public enum CostumeMode
    {
        Stamps,
        Missions,
        UNLOCKED
    }

    [Serializable]
    public class CostumeInfo
    {
        public bool unlocked;
        public int stampCardsRequired;
        public int stampCardsGot;
        public int stampsGot;
        public CostumeMode costumeMode;
        public int spriteIndex;
    }

    public GameController gameController;
    public GameObject ui_costumes;
    public List<GameObject> costumePrefabs;
    public List<CostumeInfo> costumeInfo;
    /// <summary>
    /// Copy of the inspector values, taken before saved data is loaded.
    /// </summary>
    private List<CostumeInfo> orgCostumeInfo;
    /// <summary>
    /// Index into costumeInfo of the costume being worn; costumePrefabs is indexed by spriteIndex
    /// instead.
    /// </summary>
    public int costumeIndex;
    public CostumeButtonController cbMAIN;
    public CostumeButtonController cbL1;
    public CostumeButtonController cbL2;
    public CostumeButtonController cbR1;
    public CostumeButtonController cbR2;
    private int _dirtyHack = 0;

    void Awake()
    {
        // The count includes this instance; when more than one exists, this component destroys
        // itself and never sets _Instance.
        if (GameObject.FindObjectsOfType(typeof(CostumeController)).Length > 1)
        {
            DestroyImmediate(this);
            Debug.Log("Duplicated Costume Controller");
            return;
        }

        _Instance = this;
    }

    private static CostumeController _Instance;
    public static CostumeController GetInstance()
    {
        return _Instance;
    }


    // Use this for initialization
    void Start()
    {
        // The snapshot has to come before the load, so updateRequirement can compare loaded
        // requirements against the inspector ones.
        copyCostumeInfo();
        PlayerData.loadCostumeData(this);
        costumeIndex = PlayerData.currentCostumeIndex;
        updateRequirement();
        wearCostume(costumeIndex);
        addListener();
    }

    void OnDestroy()
    {
        removeListener();
    }

    void addListener()
    {
        EventPopUpController.OnFinishShowGetStamp += onFinishShowGetStamp;
    }

    void removeListener()
    {
        EventPopUpController.OnFinishShowGetStamp -= onFinishShowGetStamp;
    }


    private void copyCostumeInfo()
    {
        orgCostumeInfo = new List<CostumeInfo>();

        for (int i = 0; i < costumeInfo.Count; i++)
        {
            CostumeInfo srcCostumeInfo = costumeInfo[i];

            CostumeInfo cI = new CostumeInfo();
            cI.costumeMode = srcCostumeInfo.costumeMode;
            cI.spriteIndex = srcCostumeInfo.spriteIndex;
            cI.unlocked = srcCostumeInfo.unlocked;
            cI.stampCardsGot = srcCostumeInfo.stampCardsGot;
            cI.stampCardsRequired = srcCostumeInfo.stampCardsRequired;
            cI.stampsGot = srcCostumeInfo.stampsGot;

            orgCostumeInfo.Add(cI);
        }
       

    }
    
    private void updateRequirement()
    {
        int changedCount = 0;

        for (int i = 0; i < costumeInfo.Count; i++)
        {
            
            // Loaded requirements give way to the snapshot: a loaded 5 with an inspector value of
            // 3 becomes 3. Both lists need the same number of entries.
            if (costumeInfo[i].stampCardsRequired != orgCostumeInfo[i].stampCardsRequired)
            {
                costumeInfo[i].stampCardsRequired = orgCostumeInfo[i].stampCardsRequired;
                changedCount++;
            }
           
           

        }

        // Saves only when at least one requirement changed.
        if (changedCount < 1) return;

        Debug.Log("have update " + changedCount);

        PlayerData.saveCostumeData(this);   
    }

    void onFinishShowGetStamp(int ownedStamp)
    {
        // Gives 10 coins plus 5 for each stamp beyond the first: ownedStamp 1 gives 10 and
        // ownedStamp 4 gives 25.
        gameController.coinsAvailable += 10 + ((ownedStamp - 1) * 5);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            PlayerData.saveCostumeData(this);
        }
    }

    public void OnApplicationQuit()
    {
        PlayerData.saveCostumeData(this);
    }

    public List<CostumeInfo> getCostumeInfoSubSet(CostumeMode cM)
    {
        if (cM == CostumeMode.UNLOCKED)
        {
            return costumeInfo.FindAll(delegate(CostumeInfo cI) { return cI.unlocked; });
        }
        else
        {
            return costumeInfo.FindAll(delegate(CostumeInfo cI) { return cI.costumeMode == cM; });
        }
    }

    public void awardStamp()
    {
        // Returns -1 when every stamp costume is unlocked; the stamp then counts for nothing.
        int index = currentObjectiveIndex(CostumeMode.Stamps);
        if (index < 0) return;

        // The stamp goes to the first locked Stamps costume in list order.
        costumeInfo[index].stampsGot++;


        EventPopUpController.ShowEventPopUp(new EventPopUpClass(EventPopUpType.GetOneStamp, costumeInfo[index].stampsGot));

        // Ten stamps make a card: stampsGot goes back to 0 and the card count rises by one.
        if (costumeInfo[index].stampsGot == 10)
        {
            FlurryController.LogEvent("Stamp - Collection Completed", "type", index.ToString());
            costumeInfo[index].stampsGot = 0;
            costumeInfo[index].stampCardsGot++;


            EventPopUpController.ShowEventPopUp(new EventPopUpClass(EventPopUpType.GetStampCard));

            // The unlock happens exactly when the card count reaches the requirement; later stamps
            // then go to the next locked Stamps costume.
            if (costumeInfo[index].stampCardsGot == costumeInfo[index].stampCardsRequired)
            {
                costumeInfo[index].unlocked = true;
                EventPopUpController.ShowEventPopUp(new EventPopUpClass(EventPopUpType.GetCostume, "UI_Costume_" + costumeInfo[index].spriteIndex));
            }

            // Saves only when a card completes; a single stamp persists through the pause and quit
            // saves.
            PlayerData.saveCostumeData(this);
        }
    }

    public void awardCostume(CostumeMode costumeMode)
    {
        // Callers must make sure a locked costume of this mode remains, because the index is used
        // directly.
        int index = currentObjectiveIndex(costumeMode);

        FlurryController.LogEvent("Costume - Award", "type", currentObjectiveIndex(costumeMode).ToString());

        

        EventPopUpController.ShowEventPopUp(new EventPopUpClass(EventPopUpType.GetCostume, "UI_Costume_" + costumeInfo[index].spriteIndex));

        // Jumps straight to the finished state: cards are set to the requirement and stamps are
        // cleared.
        costumeInfo[index].stampsGot = 0;
        costumeInfo[index].stampCardsGot = costumeInfo[index].stampCardsRequired;
        costumeInfo[index].unlocked = true;

        PlayerData.saveCostumeData(this);

    }

    public void wearCostume(int index)
    {
        
        FlurryController.LogEvent("Costume - Wear", "type", index.ToString());
        
        // The old character is unhooked and destroyed before the new one is made from the prefab
        // at spriteIndex, not at the list index.
        gameController.characterController.unHook();
        Destroy(gameController.characterController.gameObject);

        GameObject controllerObj = (GameObject)Instantiate(costumePrefabs[costumeInfo[index].spriteIndex]);

        gameController.characterController = (CharController)controllerObj.GetComponent(typeof(CharController));
        gameController.characterController.gameController = gameController;


        // Setting the current state again applies it to the new character.
        gameController.setGameState(gameController.gameState);

        PlayerData.currentCostumeIndex = index;

        updateButtons();
    }


    public void ScrollRight()
    {
        // Steps forward, wrapping at costumePrefabs.Count, until it reaches an unlocked costume.
        // With unlocked {0, 2, 4} and index 4, it wraps to 0. At least one costume must be
        // unlocked for the loop to end.
        costumeIndex++;

        if (costumeIndex >= costumePrefabs.Count)
        {
            costumeIndex = 0;
        }

        while (!costumeInfo[costumeIndex].unlocked)
        {
            costumeIndex++;

            if (costumeIndex >= costumePrefabs.Count)
            {
                costumeIndex = 0;
            }
        }

        wearCostume(costumeIndex);
        gameController.characterController.playRandomAnimation(gameController.characterController.clipsHappy, true);
        _dirtyHack = 0;
    }

    public void ScrollLeft()
    {
        // This is the mirror of ScrollRight, stepping backward and wrapping to the last prefab.
        costumeIndex--;

        if (costumeIndex < 0)
        {
            costumeIndex = costumePrefabs.Count - 1;
        }

        while (!costumeInfo[costumeIndex].unlocked)
        {
            costumeIndex--;

            if (costumeIndex < 0)
            {
                costumeIndex = costumePrefabs.Count - 1;
            }
        }
        wearCostume(costumeIndex);
        gameController.characterController.playRandomAnimation(gameController.characterController.clipsHappy, true);

        _dirtyHack = 0;
    }

    /// <summary>
    /// Returns true only when index is the first locked costume of the mode, and index 0 is never
    /// next. With Stamps costumes at 1, 3 and 5 and only 1 unlocked, isNext(3) is true and
    /// isNext(5) is false.
    /// </summary>
    public bool isNext(int index, CostumeMode costumeMode)
    {
        if (index == 0) return false;
        for (int i = 0; i < costumeInfo.Count; i++)
        {

            if (costumeInfo[i].costumeMode == costumeMode)
            {
                if (!costumeInfo[i].unlocked)
                {
                    if (i == index)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
        }

        return false;
    }


    /// <summary>
    /// Returns the first locked costume of the mode in list order, or null when none is left.
    /// </summary>
    public CostumeInfo currentObjective(CostumeMode costumeMode)
    {
        for (int i = 0; i < costumeInfo.Count; i++)
        {
            if (!costumeInfo[i].unlocked)
            {
                if (costumeInfo[i].costumeMode == costumeMode)
                {
                    return costumeInfo[i];
                }
            }
        }
        return null;
    }
    public int currentObjectiveIndex(CostumeMode costumeMode)
    {

        for (int i = 0; i < costumeInfo.Count; i++)
        {
            if (!costumeInfo[i].unlocked)
            {
                if (costumeInfo[i].costumeMode == costumeMode)
                {                    
                    return i;
                }
            }
        }

        // -1 means every costume of this mode is unlocked.
        return -1;
    }

    public void updateButtons()
    {
        // Does nothing while the costume UI is hidden, so the buttons show old values until the
        // next call.
        if (!ui_costumes.activeInHierarchy) return;
        cbMAIN.costumeInfo = costumeInfo[costumeIndex];
        cbMAIN.gameStateChange();

        List<CostumeInfo> subsetCostume = getCostumeInfoSubSet(CostumeMode.UNLOCKED);
        // Position of the worn costume among the unlocked ones; the side buttons show up to two
        // neighbours each way. With 4 unlocked and the worn one at 1: L1 shows 0, L2 is hidden, R1
        // shows 2 and R2 shows 3.
        int currentIndex = subsetCostume.IndexOf(costumeInfo[costumeIndex]);

        if (currentIndex > 0)
        {
            cbL1.transform.gameObject.SetActiveRecursively(true);
            cbL1.costumeInfo = subsetCostume[currentIndex - 1];
            cbL1.gameStateChange();
        }
        else
        {
            cbL1.transform.gameObject.SetActiveRecursively(false);
        }

        if (currentIndex > 1)
        {
            cbL2.transform.gameObject.SetActiveRecursively(true);
            cbL2.costumeInfo = subsetCostume[currentIndex - 2];
            cbL2.gameStateChange();
        }
        else
        {
            cbL2.transform.gameObject.SetActiveRecursively(false);
        }

        if (currentIndex < subsetCostume.Count - 1)
        {
            cbR1.transform.gameObject.SetActiveRecursively(true);
            cbR1.costumeInfo = subsetCostume[currentIndex + 1];
            cbR1.gameStateChange();
        }
        else
        {
            cbR1.transform.gameObject.SetActiveRecursively(false);
        }

        if (currentIndex < subsetCostume.Count - 2)
        {
            cbR2.transform.gameObject.SetActiveRecursively(true);
            cbR2.costumeInfo = subsetCostume[currentIndex + 2];
            cbR2.gameStateChange();
        }
        else
        {
            cbR2.transform.gameObject.SetActiveRecursively(false);
        }

    }
}
