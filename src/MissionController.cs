/*
 * Draws four missions of rising difficulty and counts collected coins toward them. loadMissions
 * restores the saved set from PlayerData, or draws a new one when the saved end time has passed.
 * Update also draws a new set whenever the end time passes, and because an unset end time counts
 * as passed, a set drawn on the first frame replaces the saved one if loadMissions has not run by
 * then. The CoinKilled event feeds CoinDestroyedEvent, and each mission whose coin type matches
 * counts up. When a mission reaches its goal, payReward hands out the reward through the inventory
 * or a game system and the missions are saved. Labels are redrawn after each change and each
 * game-state change.
 */
using UnityEngine;
using System;

/// <summary>
/// Four missions, easy to extreme, each asking for a number of one kind of item collected. They
/// all run until one end time; then a new set is drawn.
/// </summary>
public class MissionController : MonoBehaviour {
    /// <summary>
    /// Gives access to the inventory, bonus dropper, pusher, wall, costumes and notifications that
    /// rewards go to.
    /// </summary>
    public GameController gameController;

    /// <summary>
    /// These stay null until loadMissions or renewMissions fills them. countItem and showMission
    /// skip a null mission.
    /// </summary>
    public MissionInfo missionEasy;
    public MissionInfo missionNormal;
    public MissionInfo missionHard;
    public MissionInfo missionExtreme;

    /// <summary>
    /// Added with AddHours, so a fractional value such as 1.5 gives 90 minutes.
    /// </summary>
    public float missionDurationHours = 24;

    public UILabel label_easyText;
    public UILabel label_easyProgress;
    public UILabel label_normalText;
    public UILabel label_normalProgress;
    public UILabel label_hardText;
    public UILabel label_hardProgress;
    public UILabel label_extremeText;
    public UILabel label_extremeProgress;

    // Kept here so the main screen timer does not decrypt PlayerData every frame.
    private DateTime _missionEndTime;

    /// <summary>
    /// Easy rewards act on the running game at once and are never stored in the inventory.
    /// </summary>
    private static GameNotificationController.notificationType[] _rewardsEasy = {
        GameNotificationController.notificationType.mission_Instant_Extend,
        GameNotificationController.notificationType.mission_Instant_Speed,
        GameNotificationController.notificationType.mission_Instant_Giant,
        GameNotificationController.notificationType.mission_Instant_Wall,
        GameNotificationController.notificationType.mission_Instant_Shower
    };
    /// <summary>
    /// Normal rewards are one-size items: 1-minute wall, 1-minute spare, 5-minute puzzle, or a
    /// dropped egg or mystery box.
    /// </summary>
    private static GameNotificationController.notificationType[] _rewardsNormal = {
        GameNotificationController.notificationType.mission_wall1,
        GameNotificationController.notificationType.mission_spare1,
        GameNotificationController.notificationType.mission_puzzle5,
        GameNotificationController.notificationType.mission_Egg,
        GameNotificationController.notificationType.mission_Mystery
    };
    /// <summary>
    /// Hard rewards are the larger inventory items, or one of three plush drops.
    /// </summary>
    private static GameNotificationController.notificationType[] _rewardsHard = {
        GameNotificationController.notificationType.mission_wall3,
        GameNotificationController.notificationType.mission_spare3,
        GameNotificationController.notificationType.mission_puzzle15,
        GameNotificationController.notificationType.mission_plushOdie,
        GameNotificationController.notificationType.mission_plushArlene,
        GameNotificationController.notificationType.mission_plushOrson
    };

    /// <summary>
    /// Both handlers are static events, so OnDestroy takes them off again.
    /// </summary>
    void Start () {
        GameController.GameStateChanged += gameStateChange;
        DropPoolProfile.CoinKilled += CoinDestroyedEvent;
    }

    void OnDestroy () {
        GameController.GameStateChanged -= gameStateChange;
        DropPoolProfile.CoinKilled -= CoinDestroyedEvent;
    }

    void Update () {
        if (DateTime.Now >= _missionEndTime) {
            renewMissions();
        }
    }

    /// <summary>
    /// Saves only on the pause itself, not on resume.
    /// </summary>
    void OnApplicationPause (bool pause) {
        if (pause) {
            PlayerData.saveMissionData(this);
        }
    }

    public void OnApplicationQuit () {
        PlayerData.saveMissionData(this);
    }

    /// <summary>
    /// Loads the saved missions. Past the end time all four are drawn anew; otherwise only the
    /// missing ones are (all of them on a fresh install).
    /// </summary>
    public void loadMissions () {
        PlayerData.loadMissionData(this);
        _missionEndTime = PlayerData.missionEndTime;

        // A saved set that has run out is replaced entirely, and nothing saved is kept.
        if (DateTime.Now >= _missionEndTime) {
            renewMissions();
            return;
        }

        // Missions missing from the saved data are drawn, and the end time starts over for the
        // whole set.
        if (missionEasy == null || missionNormal == null || missionHard == null || missionExtreme == null) {
            if (missionEasy == null) missionEasy = createMission(0);
            if (missionNormal == null) missionNormal = createMission(1);
            if (missionHard == null) missionHard = createMission(2);
            if (missionExtreme == null) missionExtreme = createMission(3);
            startMissionTime();
            PlayerData.saveMissionData(this);
        }

        refreshUI();
    }

    /// <summary>
    /// Draws all four missions, starts a new period and saves before redrawing the labels.
    /// </summary>
    private void renewMissions () {
        missionEasy = createMission(0);
        missionNormal = createMission(1);
        missionHard = createMission(2);
        missionExtreme = createMission(3);
        startMissionTime();
        PlayerData.saveMissionData(this);

        refreshUI();
    }

    /// <summary>
    /// The end time is kept in the field for the timer and in PlayerData for the next load.
    /// </summary>
    private void startMissionTime () {
        _missionEndTime = DateTime.Now.AddHours(missionDurationHours);
        PlayerData.missionEndTime = _missionEndTime;
    }

    /// <summary>
    /// Difficulty 0 (easy) to 3 (extreme): the goal is the easy goal times 1 to 4, and the reward
    /// gets better.
    /// </summary>
    private MissionInfo createMission (int difficulty) {
        MissionInfo mission = new MissionInfo();
        // Every CoinType can be asked for.
        mission.coinType = (CoinController.CoinType)UnityEngine.Random.Range(0, (int)CoinController.CoinType.Egg + 1);
        // Example: Coin_1 has an easy goal of 50, so difficulty 3 gives 50 × 4 = 200.
        mission.goal = easyGoal(mission.coinType) * (difficulty + 1);
        mission.progress = 0;
        mission.completed = false;

        switch (difficulty) {
            case 0:
                mission.reward = _rewardsEasy[UnityEngine.Random.Range(0, _rewardsEasy.Length)];
                break;
            case 1:
                mission.reward = _rewardsNormal[UnityEngine.Random.Range(0, _rewardsNormal.Length)];
                break;
            case 2:
                mission.reward = _rewardsHard[UnityEngine.Random.Range(0, _rewardsHard.Length)];
                break;
            // Extreme missions pay a jelly bean, or the mission costume the first time one is
            // drawn while a costume objective remains.
            default:
                // The costume is offered once, while a mission costume is still locked.
                if (!PlayerData.hasGeneratedCostumeMissionOnce &&
                    gameController.costumes.currentObjectiveIndex(CostumeController.CostumeMode.Missions) >= 0) {
                    mission.reward = GameNotificationController.notificationType.mission_Costume;
                    PlayerData.hasGeneratedCostumeMissionOnce = true;
                } else {
                    mission.reward = GameNotificationController.notificationType.mission_JPN;
                }
                break;
        }
        return mission;
    }

    /// <summary>
    /// The goal of an easy mission: many of the plain coins, few of the rare items.
    /// </summary>
    private int easyGoal (CoinController.CoinType coinType) {
        // Example: Coin_2 needs 20. Any type not listed here, the plushes and Egg among them,
        // needs 2.
        switch (coinType) {
            case CoinController.CoinType.Coin_1:
                return 50;
            case CoinController.CoinType.Coin_2:
                return 20;
            case CoinController.CoinType.Coin_3:
                return 10;
            case CoinController.CoinType.XP_50:
            case CoinController.CoinType.MysteryBox:
                return 1;
            default:
                return 2;
        }
    }

    /// <summary>
    /// Formats the time left as hours:minutes:seconds, with hours allowed past 24. Example: 30 h 5
    /// min 9 s gives "30:05:09", and a passed end time gives "00:00:00".
    /// </summary>
    public string getMissionTimeLeftText () {
        TimeSpan timeLeft = _missionEndTime - DateTime.Now;
        if (timeLeft.TotalSeconds < 0) {
            timeLeft = TimeSpan.Zero;
        }
        return ((int)timeLeft.TotalHours).ToString("D2") + ":" + timeLeft.Minutes.ToString("D2") + ":" + timeLeft.Seconds.ToString("D2");
    }

    /// <summary>
    /// Only coins collected with KillerMode.CollectCoin count. One coin counts toward every mission
    /// that asks for its type.
    /// </summary>
    public void CoinDestroyedEvent (KillerMode killerMode, CoinController cC) {
        if (killerMode == KillerMode.CollectCoin) {
            countItem(missionEasy, cC.coinType);
            countItem(missionNormal, cC.coinType);
            countItem(missionHard, cC.coinType);
            countItem(missionExtreme, cC.coinType);
        }
    }

    /// <summary>
    /// A completed mission no longer counts, so its progress stops at its goal.
    /// </summary>
    private void countItem (MissionInfo mission, CoinController.CoinType coinType) {
        if (mission == null || mission.completed || mission.coinType != coinType) {
            return;
        }

        mission.progress++;
        // The reward is paid and the missions saved at once, so a completion is kept even if the
        // game closes before the next pause.
        if (mission.progress >= mission.goal) {
            mission.completed = true;
            payReward(mission.reward);
            // The reward value is also the notification type.
            gameController.gameNotifications.addNotification(mission.reward);
            PlayerData.saveMissionData(this);
        }

        refreshUI();
    }

    /// <summary>
    /// Inventory rewards call saveAll so PlayerData holds the new count. The other rewards change
    /// running systems and are not saved here. A reward with no case does nothing.
    /// </summary>
    private void payReward (GameNotificationController.notificationType reward) {
        InventoryController inventory = gameController.inventoryController;

        switch (reward) {
            case GameNotificationController.notificationType.mission_wall1:
                inventory.powerUpCount_Wall_1Min++;
                inventory.saveAll();
                break;
            case GameNotificationController.notificationType.mission_wall3:
                inventory.powerUpCount_Wall_3Min++;
                inventory.saveAll();
                break;
            case GameNotificationController.notificationType.mission_spare1:
                inventory.powerUpCount_Spare_1Min++;
                inventory.saveAll();
                break;
            case GameNotificationController.notificationType.mission_spare3:
                inventory.powerUpCount_Spare_3Min++;
                inventory.saveAll();
                break;
            case GameNotificationController.notificationType.mission_puzzle5:
                inventory.powerUpCount_Puzzles_05Min++;
                inventory.saveAll();
                break;
            case GameNotificationController.notificationType.mission_puzzle15:
                inventory.powerUpCount_Puzzles_15Min++;
                inventory.saveAll();
                break;
            case GameNotificationController.notificationType.mission_JPN:
                inventory.powerUpCount_JackPotNumber++;
                inventory.saveAll();
                break;
            case GameNotificationController.notificationType.mission_plushOdie:
                gameController.bonusDropper.Spawn(CoinController.CoinType.Plush_Odie);
                break;
            case GameNotificationController.notificationType.mission_plushArlene:
                gameController.bonusDropper.Spawn(CoinController.CoinType.Plush_Arlene);
                break;
            case GameNotificationController.notificationType.mission_plushOrson:
                gameController.bonusDropper.Spawn(CoinController.CoinType.Plush_Orson);
                break;
            case GameNotificationController.notificationType.mission_Egg:
                gameController.bonusDropper.Spawn(CoinController.CoinType.Egg);
                break;
            case GameNotificationController.notificationType.mission_Costume:
                gameController.costumes.awardCostume(CostumeController.CostumeMode.Missions);
                break;
            case GameNotificationController.notificationType.mission_Instant_Extend:
                // PusherController uses up one extend per stroke, so each extend gives one stroke
                // of extendedStrokeLength.
                gameController.pusherController.extendCount++;
                break;
            case GameNotificationController.notificationType.mission_Instant_Speed:
                // Adds 10 seconds of fast pusher speed, counted in real time by PusherController.
                gameController.pusherController.speedTime += 10;
                break;
            case GameNotificationController.notificationType.mission_Instant_Giant:
                gameController.bonusDropper.Spawn(CoinController.CoinType.Coin_Giant);
                break;
            case GameNotificationController.notificationType.mission_Instant_Wall:
                // Adds 15 seconds of wall time.
                gameController.wallController.addSeconds(15);
                break;
            case GameNotificationController.notificationType.mission_Instant_Shower:
                // Passes 20 to the bonus dropper's shower.
                gameController.bonusDropper.Shower(20);
                break;
            case GameNotificationController.notificationType.mission_Mystery:
                gameController.bonusDropper.Spawn(CoinController.CoinType.MysteryBox);
                break;
        }
    }

    public void gameStateChange () {
        refreshUI();
    }

    /// <summary>
    /// Called after every count, renewal and game-state change, so the labels follow the latest
    /// state.
    /// </summary>
    private void refreshUI () {
        showMission(missionEasy, label_easyText, label_easyProgress);
        showMission(missionNormal, label_normalText, label_normalProgress);
        showMission(missionHard, label_hardText, label_hardProgress);
        showMission(missionExtreme, label_extremeText, label_extremeProgress);
    }

    /// <summary>
    /// A null mission keeps its labels as they were.
    /// </summary>
    private void showMission (MissionInfo mission, UILabel textLabel, UILabel progressLabel) {
        if (mission == null) {
            return;
        }

        Localization localization = Localization.instance;
        // e.g. "collect 50 Coin_1", each word through the localization table.
        textLabel.text = localization.Get("mission_collect") + " " + mission.goal + " " + localization.Get(mission.coinType.ToString());
        if (mission.completed) {
            progressLabel.text = localization.Get("completed");
        } else {
            // Example: 12 of 50 collected shows "12/50".
            progressLabel.text = mission.progress + "/" + mission.goal;
        }
    }
}

/// <summary>
/// One mission, saved by PlayerData with XmlSerializer, so it has public fields only.
/// </summary>
[Serializable]
public class MissionInfo {
    /// <summary>
    /// The item type this mission counts, set once when the mission is drawn.
    /// </summary>
    public CoinController.CoinType coinType;
    public int goal;
    /// <summary>
    /// Counts up from 0 and stops at goal, once completed is set.
    /// </summary>
    public int progress;
    public GameNotificationController.notificationType reward;
    public bool completed;
}
