/*
 * Central MonoBehaviour of a coin-pusher game. In Start it loads the player's saved progress from
 * PlayerData. Each frame it counts down real-time timers for coin regeneration, combo decay,
 * side-character themes and puzzle bonus time, and it refreshes the level, coin and jackpot
 * labels. Coins and items removed from the table arrive through DropPoolProfile.CoinKilled and
 * become coins, XP, power-ups, bonus spawns and analytics events. Screen changes go through
 * setGameState, which stores a pending state and either applies it at once or waits for a scene
 * transition to black out; usePendingGameState then swaps the camera, character, music and UI
 * roots. Progress is written back to PlayerData every five seconds and in full on pause and quit,
 * and static callbacks reach the live controller through SharedInstance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Most public fields are scene references and tuning values assigned in the Inspector. Start
/// replaces several of the tuning values with saved ones, so editing them in the Inspector only
/// affects players with no save.
/// </summary>
public class GameController : MonoBehaviour {
    /// <summary>
    /// Parameterless callback signature, used only by GameStateChanged.
    /// </summary>
    public delegate void GameStateEvent();

    /// <summary>
    /// Raised at the end of usePendingGameState, after camera, music and UI have switched, so
    /// listeners already see the new gameState. A request that is still waiting for a transition
    /// does not raise it.
    /// </summary>
    public static event GameStateEvent GameStateChanged;

    /// <summary>
    /// setGameState enters JackPotSlot, JackPotBox and DressUp through a scene transition and
    /// leaves them, like JackPotWheel, the same way. The other states switch at once.
    /// </summary>
    public enum GameState {
        MainScreen,
        JackPotWheel,
        JackPotBox,
        JackPotSlot,
        Missions,
        Dolls,
        Store,
        Collections,
        DressUp,
        Stamps,
        Title,
        Options
    }

    /// <summary>
    /// Assigned in Awake and never cleared. If several instances exist, static callers reach
    /// whichever one woke last.
    /// </summary>
    private static GameController _SharedInstance;

    /// <summary>
    /// The state currently applied. Only usePendingGameState changes it, so while a transition is
    /// running it still holds the previous screen.
    /// </summary>
    public GameState gameState;

    public Camera mainCam;
    public BonusDropper bonusDropper;
    public SlotMachine slotMachine;
    public WallController wallController;
    public PusherController pusherController;
    public InventoryController inventoryController;
    public CharController characterController;
    public MusicController musicController;
    public JackPotWheelController jackPotController;
    public SlotHandleController slotHandleController;
    public BoxesController boxesController;

    public MissionController missions;
    public CostumeController costumes;
    public StampController stamps;
    public FlagsController flags;
    public TableState tableState; 
    public CostumeController costumeController;
    public GameNotificationController gameNotifications;
    public PuzzleController puzzleController;
    public GetCoinNotificationViewController getCoinNotificationViewController;

    public GameObject uiMain;
    public GameObject uiCollections;
    public GameObject uiMissions;
    public GameObject uiDolls;
    public GameObject uiShop;
    public GameObject uiDressup;
    public GameObject uiStamps;
    public GameObject uiTitle;
    public GameObject uiJackpotWheel;
    public GameObject uiOptions;

    /// <summary>
    /// Camera anchors. usePendingGameState copies position and rotation from one of these for each
    /// state and sets the field of view separately, 75 for the table views and 60 for the jackpot
    /// and dressing views.
    /// </summary>
    public Transform camT_game;
    public Transform camT_wheel;
    public Transform camT_slot;
    public Transform camT_boxes;
    public Transform camT_dressing;
    public Transform camT_title;

    /// <summary>
    /// Character anchors. Only MainScreen, JackPotWheel, JackPotSlot and DressUp move the
    /// character; every other state leaves it where the last of these put it.
    /// </summary>
    public Transform chaT_game;
    public Transform chaT_wheel;
    public Transform chaT_slot;
    public Transform chaT_boxes;
    public Transform chaT_dressing;

    /// <summary>
    /// Theme roots. switchTheme keeps exactly one table active, and when MainScreen is applied its
    /// music mode is taken from whichever table is active.
    /// </summary>
    public GameObject table_Main;
    public GameObject table_Odie;
    public GameObject table_Arlene;
    public GameObject table_Orson;

    /// <summary>
    /// switchTheme assigns one of these to the pusher's renderer, one per theme.
    /// </summary>
    public Material mat_pusherMain;
    public Material mat_pusherOdie;
    public Material mat_pusherArlene;
    public Material mat_pusherOrson;

    public GameObject character_Odie;
    public GameObject character_Arlene;
    public GameObject character_Orson;

    /// <summary>
    /// solidizeCoinCollectors flips isTrigger on every collider in this array: solid turns triggers
    /// off, not solid turns them back on.
    /// </summary>
    public Collider[] coinCollectors;

    public GameObject prefab_LevelUpEffect;
    public UILabel label_level;
    public UILabel label_coins;
    public UILabel label_accumulatedJackpot;
    public UISlider slider_levelProgress;
    public UISlider coinRegenSlider;
    public UILabel labelMissionTimeLeft;

    public UISlicedSprite uiss_BGM1;
    public UISlicedSprite uiss_BGM2;
    public UISlicedSprite uiss_SFX1;
    public UISlicedSprite uiss_SFX2;
    public UISlicedSprite uiss_Notice1;
    public UISlicedSprite uiss_Notice2;
    /// <summary>
    /// Sprite names, not colours. Every option button pair is set to one of these two names by the
    /// update*Btn methods.
    /// </summary>
    public string btnOffColor = "UI_Shop_c1";
    public string btnOnColor = "UI_Shop_c2";

    public UILabel uiL_BGMState;
    public UILabel uiL_SFXState;
    public UILabel uiL_NotificationState;
    public UILabel uiL_Version;

    public GameObject go_startWheel;
    /// <summary>
    /// Scales the real-time decay of the combo timer. The timer restarts at 1 on each collected
    /// coin, so at the default of 1 a combo breaks after one second with no collected coin; at 2 it
    /// breaks after half a second.
    /// </summary>
    public float coinsDroppedTogetherTimeOutSpeed = 1f;
    /// <summary>
    /// Seconds per coin of in-game regeneration. handleCoins halves it once the reduce-time
    /// purchase is owned. Start overwrites this value from PlayerData and saveAll writes it back.
    /// </summary>
    public float coinRegenerationSeconds = 30f;
    /// <summary>
    /// Seconds per coin of offline regeneration, halved after the purchase in
    /// handleOfflineCoinRegen. This value is also the per-coin delay used for the "coins full"
    /// reminder.
    /// </summary>
    public float coinsRegenerationSeconds_offline = 660f;
    /// <summary>
    /// Caps regeneration only. Collected coins and vendor points can push coinsAvailable far above
    /// it, and in that case regeneration simply stops.
    /// </summary>
    public int coinsMax = 10;
    public float jackPotIncreaseSeconds = 5f;
    /// <summary>
    /// The number of collected coin pieces before a plush drops. It counts pieces, not value, so a
    /// Giant coin worth 5 counts as one.
    /// </summary>
    public int coinsForPlush = 25;
    /// <summary>
    /// XP for the next level is current level times this value: at level 4 that is 4 × 25 = 100.
    /// </summary>
    public int xpMultiplier = 25;
    
    /// <summary>
    /// Each collected coin piece adds one. It is shown zero-padded to six digits, so 500 reads
    /// "000500", and finishJackpotAndUpdateCounter resets it to 500.
    /// </summary>
    public int accumulatedJackPot = 500;
    /// <summary>
    /// Minimum gap between two showings of the same promotion: 28800 seconds is eight hours.
    /// </summary>
    public int secForShowPromotionOnce = 28800;

    /// <summary>
    /// Spendable coin balance, shown as eight digits by refreshUI. Only regeneration is capped by
    /// coinsMax.
    /// </summary>
    public int coinsAvailable = 10;
    public bool finishedAllCoinsOnce = false;

    public AudioClip audio_levelUp;
    public AudioClip audio_WinJackpot;

    /// <summary>
    /// Real seconds left in which each level-up outside a jackpot drops a second egg. Theme 1 in
    /// switchTheme adds 60, and Update counts it down.
    /// </summary>
    public float _ExtraPuzzleTime = 0;

    /// <summary>
    /// Editor-only switch that makes Start delete all PlayerPrefs keys before reading saved values.
    /// </summary>
    public bool resetOnPlay = false;

    /// <summary>
    /// Set by getJackpotAndStartCountDown and cleared by finishJackpotAndUpdateCounter. While it is
    /// set, combo and plush bonus spawns are skipped, level-up eggs are deferred and the jackpot
    /// label stops following the counter.
    /// </summary>
    private bool _isJackpot = false;
    /// <summary>
    /// Holds a theme switch that arrived while a jackpot screen was up. updateSideCharacters
    /// applies it once gameState is back to MainScreen.
    /// </summary>
    private bool _isPendingChangeTheme = false;
    /// <summary>
    /// Theme index in switchTheme's numbering: 0 main table, 1 Orson, 2 Arlene, 3 Odie.
    /// </summary>
    private int _pendingTheme = 0;
    public GameObject go_leftHole;
    public GameObject go_rightHole;

    private int gameUsedCoin = 0;
    /// <summary>
    /// Coin pieces collected since Start. It is never saved or reset during a session, so from the
    /// 40th piece on, every collected coin starts the missions tutorial coroutine again.
    /// </summary>
    private int getCoinPerGame = 0;

    /// <summary>
    /// Set on a level-up that is a multiple of five, while the current version has not been rated.
    /// Update consumes it once the table is quiet.
    /// </summary>
    private bool _isPendingToAskForReview = false;

    /// <summary>
    /// Starts at level 1 and is replaced by the saved level in Start. increaseXP writes it straight
    /// to PlayerData on each level-up.
    /// </summary>
    private int _LEVEL = 1;
    /// <summary>
    /// Lets the back key close the collection sub-panel before anything else; enableSubPanel sets
    /// it.
    /// </summary>
    private bool _isInCollectionSubPanel = false;
    private int _XP = 0;
    /// <summary>
    /// Collected coin pieces toward the next plush. It is saved by saveAll and reset to zero once
    /// it reaches coinsForPlush.
    /// </summary>
    private int _coinsDroppedTotal = 0;
    /// <summary>
    /// Combo count of coins collected within the decay window. At 5 it spawns a Coin_2, and at 10
    /// it spawns a Coin_3 and starts over.
    /// </summary>
    private int _coinsDroppedTogether = 0;
    private bool _boughtReduceGenCoinTime = false;
    /// <summary>
    /// Combo window. It is set to 1 on each collected coin and counted down by handleCoins;
    /// reaching zero clears the combo.
    /// </summary>
    private float _coinsDroppedTogetherTimeOut = 0;
    /// <summary>
    /// Countdown to the next regenerated coin. Because it starts at 0, the first handleCoins call
    /// grants a coin at once if the balance is below coinsMax.
    /// </summary>
    private float _coinsRegenTimeOut = 0;
    /// <summary>
    /// Plush counts are read-only from outside. Each collected plush adds one, four of a kind are
    /// consumed to start a 60-second theme, and every change is written through to PlayerData.
    /// </summary>
    private int _plushCount_Odie = 0;
    public int plushCount_Odie {
        get { return _plushCount_Odie;}
    }

    private int _plushCount_Arlene = 0;
    public int plushCount_Arlene {
        get { return _plushCount_Arlene; }
    }

    private int _plushCount_Orson = 0;
    public int plushCount_Orson {
        get { return _plushCount_Orson; }
    }

    /// <summary>
    /// Loaded in Start and written by saveAll; no other code in this class reads it.
    /// </summary>
    private bool _dSaveState = false;
    public bool dSaveState {
        get { return _dSaveState; }
        set { _dSaveState = value; }
    }

    /// <summary>
    /// Saved coin-drop counter. It only grows, so each milestone that onCoinDropped checks with
    /// equality is reported once per save.
    /// </summary>
    private int _numCoinsPushed = 0;
    /// <summary>
    /// Eggs owed from level-ups reached during a jackpot. They are spawned on the next increaseXP
    /// call made outside a jackpot.
    /// </summary>
    private int _numOfPuzzleDrop = 0;
    /// <summary>
    /// Real seconds left in the current side-character theme. Zero means the main table is in use
    /// and a new theme may start.
    /// </summary>
    private float _SideCharacterTime = 0;

    /// <summary>
    /// The state requested by setGameState and not yet applied. usePendingGameState resets it to
    /// MainScreen after use, so a later blackout with no new request leads back to the main screen.
    /// </summary>
    private GameState _pendingGameState = GameState.MainScreen;

    /// <summary>
    /// Null until Awake runs, so the static entry points below only work once the scene has loaded
    /// this object.
    /// </summary>
    public static GameController SharedInstance {
        get {
            return _SharedInstance;
        }
    }

    /// <summary>
    /// Credits coins granted from outside and announces them. The amount is added directly to
    /// coinsAvailable with no coinsMax cap, the labels are refreshed, a localized popup appears and
    /// everything is saved. A negative amount would subtract.
    /// </summary>
    public static void GetVenderPoints(int amount,string msg){
        Debug.Log("- Collected Vendor Points: "+ amount);
        SharedInstance.coinsAvailable += amount;
        SharedInstance.refreshUI();

        Localization localization = Localization.instance;
        // A zero amount shows only the message (or an empty body) without a coin line. Otherwise
        // the body reads "You have received", a new line, the amount and "Coins!", followed by the
        // message after a blank line when one is given.
        if(amount == 0){
            NoticePopUpController.ShowNoticePopUp(new NoticePopUpInfo(
                localization.Get("Hurray"),
                string.IsNullOrEmpty( msg )? string.Empty : msg
            ));
        }else{
            NoticePopUpController.ShowNoticePopUp(new NoticePopUpInfo(
                            localization.Get("Hurray"),
                           localization.Get("You have received")+"\n"+amount+" "+localization.Get("Coins")+"!"+
                            (string.IsNullOrEmpty( msg )? string.Empty : "\n\n"+ msg) 
            ));
        }
        // Saved at once so the credited coins persist even if the app is closed right after the
        // popup.
        SharedInstance.saveAll();
    }
    /// <summary>
    /// Shows an externally supplied title and message unchanged, then saves all progress.
    /// </summary>
    public static void ShowMunerisMSG(string title,string msg){ 
        Debug.Log("- Show Muneris msg");
        Localization localization = Localization.instance;
        NoticePopUpController.ShowNoticePopUp(new NoticePopUpInfo(
            title, msg
            ));
        SharedInstance.saveAll();
    }

    // ----------------msg---------------
    public static void IntrepretMunerisAlertOption(string option){
        Debug.Log("- Alert Option Clicked: "+option);
        // Only an option equal to the configured quit-confirm text counts, and it quits only while
        // MainScreen is applied. Every other option or screen does nothing.
        if(option == AppConfigController.GetCurrentAppConfig().quitAppConfirmText){
            switch(_SharedInstance.gameState){
                case GameState.MainScreen:
                    Application.Quit();
                    break;
                default:
                    break;
            }
        }
    }
    // ----------------msg---------------------

    private void Awake(){
        // InitSaves runs before anything reads PlayerData. Setting the instance here, ahead of
        // every Start, lets other objects and static callbacks use SharedInstance from their own
        // Start on.
        PlayerData.InitSaves();
        _SharedInstance = this;
        // These subscriptions are made once per object lifetime here and dropped in OnDisable.
        addListeners();

        FlurryController.StartLogEvent();
    }

    /// <summary>
    /// Copies saved values into fields first. The slot machine, missions, offline regeneration and
    /// the first label refresh all read those fields, so the loads must stay ahead of the calls
    /// that follow.
    /// </summary>
    void Start () {

        // In the editor with resetOnPlay set, every PlayerPrefs key is deleted before the saved
        // values are read below.
        if(Application.isEditor && resetOnPlay){
            PlayerPrefs.DeleteAll();
        }

        _LEVEL = PlayerData.playerLevel;
        _XP = PlayerData.playerXP;
        _coinsDroppedTotal = PlayerData.coinsDroppedTotal;
        _coinsDroppedTogether = PlayerData.coinsDroppedTogether;
        _boughtReduceGenCoinTime = PlayerData.hasBoughtReduceGenCoinTime;
        // These two overwrite the Inspector values of the same fields with the saved ones.
        coinRegenerationSeconds = PlayerData.coinRegenerationSeconds;
        coinsRegenerationSeconds_offline = PlayerData.coinsRegenerationSeconds_offline;
        coinsAvailable = PlayerData.coinsAvailable;
        accumulatedJackPot = PlayerData.accumulatedJackPot;
        finishedAllCoinsOnce = PlayerData.finishedAllCoinsOnce;
        _plushCount_Odie = PlayerData._plushCount_Odie;
        _plushCount_Arlene = PlayerData._plushCount_Arlene;
        _plushCount_Orson = PlayerData._plushCount_Orson;
        _dSaveState = PlayerData.dSaveState;
        _numCoinsPushed = PlayerData.numCoinsPushed;

        // The per-session count behind the missions tutorial restarts at zero on every launch.
        getCoinPerGame = 0;

        slotMachine.loadSettings();

        missions.loadMissions();

        // Applies MainScreen at once, unless the serialized gameState is a jackpot or DressUp
        // state. In that case the request waits for a transition blackout.
        setGameState(GameState.MainScreen);

        // Subscribed here and released in OnDestroy, unlike the listeners handled in addListeners
        // and removeListeners.
        DropPoolProfile.CoinKilled += CoinDestroyedEvent;

        // Needs coinsAvailable and the saved lastDateTimePlayed already loaded above, because it
        // tops up the balance by elapsed time.
        handleOfflineCoinRegen();
        checkBGM();
        checkSFX();
        checkInit();
        checkSecondDayLogin();

        showWarningMsg();
        updateXPBar();

        go_leftHole.SetActive(false);
        go_rightHole.SetActive(false);

        // Runs for this behaviour's whole life, saving XP, coins and the jackpot counter every
        // five seconds.
        StartCoroutine(saveGameRegularly());

        Muneris.AppEvent.AppEvents.Report("title");

        LogStartCoinEvent();
    }

    /// <summary>
    /// Shows the localized start warning once. The PlayerPrefs flag is stored after showing, so it
    /// appears again only if the prefs are cleared.
    /// </summary>
    private void showWarningMsg(){
        if(PlayerPrefs.GetInt("ShowWarningMsg",0) == 0){
            Localization localization = Localization.instance;
            NoticePopUpController.ShowNoticePopUp(new NoticePopUpInfo(
                localization.Get("Notice"), localization.Get("game_start_warning")
            ));
            PlayerPrefs.SetInt("ShowWarningMsg",1);
        }
    }


    /// <summary>
    /// Hooks this controller to quit, transition, slot-reward, coin-drop, language, rating and
    /// native alert events. removeListeners must mirror every line here.
    /// </summary>
    private void addListeners(){

        QuitGameDialogController.OnClickedQuitApp += onClickedQuitGame;
        EventPopUpController.OnTransitionShow += onTransitionShow;

        SlotMachine.OnGetSlotMachineReward += onGetSlotMachineReward;
        CoinDropper.CoinDropped += onCoinDropped;
        LocalizationBtn.OnSwitchLanguage += onSwitchLanguage;
        RatingViewController.OnClickedRating += onClickedRating;

        EtceteraAndroidManager.alertButtonClickedEvent += alertButtonClickedEvent;
        EtceteraAndroidManager.alertCancelledEvent += alertCancelledEvent;
    }

    /// <summary>
    /// Exact mirror of addListeners, so that no static event keeps calling a disabled controller.
    /// </summary>
    private void removeListeners(){

        QuitGameDialogController.OnClickedQuitApp -= onClickedQuitGame;
        EventPopUpController.OnTransitionShow -= onTransitionShow;

        SlotMachine.OnGetSlotMachineReward -= onGetSlotMachineReward;
        CoinDropper.CoinDropped -= onCoinDropped;
        LocalizationBtn.OnSwitchLanguage -= onSwitchLanguage;
        RatingViewController.OnClickedRating -= onClickedRating;


        EtceteraAndroidManager.alertButtonClickedEvent -= alertButtonClickedEvent;
        EtceteraAndroidManager.alertCancelledEvent -= alertCancelledEvent;
    }

    /// <summary>
    /// Detaches the listeners whenever the object is disabled; CoinKilled stays attached until
    /// OnDestroy.
    /// </summary>
    void OnDisable(){
        removeListeners();
    }

    /// <summary>
    /// Drops the coin-removal subscription made in Start.
    /// </summary>
    void OnDestroy(){
        DropPoolProfile.CoinKilled -= CoinDestroyedEvent;
    }

    /// <summary>
    /// On pause, saves everything, schedules the reminder and closes the analytics session. On
    /// resume, reopens the session, credits offline coins, reports login-day buckets and cancels
    /// pending status-bar notifications.
    /// </summary>
    void OnApplicationPause( bool pause ){
        if( pause ){
            saveAll();
            // Saving comes first, so offline regen on resume is measured from the last-played time
            // stored at the moment of leaving.
            createOfflineNotification();
            LogLeaveCoinEvent();
            FlurryController.FinishLogEventAndSendOut();
        }else{
            FlurryController.StartLogEvent();
            handleOfflineCoinRegen();
            checkSecondDayLogin();
            LogStartCoinEvent();

            NotificationController.StopAllStatusBarNotifications();
        }
    }
    /// <summary>
    /// Schedules one status-bar reminder for when offline regeneration would fill the balance. For
    /// example, 3 coins of 10 leave 7 to go, and at 660 seconds each that is 7 × 660 = 4620
    /// seconds. Nothing is scheduled if notifications are off or the balance is already at or above
    /// coinsMax.
    /// </summary>
    private void createOfflineNotification(){
        if( NotificationController.IsNotificationOnline() ){
            int remainingCoins = coinsMax - coinsAvailable;
            if( remainingCoins > 0 ){
                int secondsUntilFullCoins = (int)(remainingCoins*coinsRegenerationSeconds_offline);
                Debug.Log(  "Seconds left to have remaingin offline coins: "+
                            secondsUntilFullCoins);
                NotificationController.ShowStatusBarNotification(
                    string.Empty,
                    Localization.instance.Get("remind_fullOfflineCoins"),
                    secondsUntilFullCoins,
                    string.Empty
                );
            }else{
                Debug.Log("Coins exceeds offline-gen max" );
            }
        }else{
            Debug.Log("Notification is turned off");
        }
    }
    /// <summary>
    /// Same quit rule as IntrepretMunerisAlertOption: the confirm text quits only from MainScreen.
    /// The cancel text and any other button leave the app running.
    /// </summary>
    private void alertButtonClickedEvent( string buttonText ){
        if ( buttonText == AppConfigController.GetCurrentAppConfig().quitAppConfirmText)
        {
            switch(_SharedInstance.gameState){
                case GameController.GameState.MainScreen:
                    Application.Quit();
                    break;
                default:
                    break;
            }
        }
        else if ( buttonText == AppConfigController.GetCurrentAppConfig().quitAppCancelText)
        {
           // Dont quit
        }


    }

    /// <summary>
    /// Dismissing a native alert also hides any native progress dialog.
    /// </summary>
    private void alertCancelledEvent() {
        EtceteraAndroid.hideProgressDialog();
    }

    /// <summary>
    /// The ON/OFF labels are localized text, so they are rebuilt after a language switch.
    /// </summary>
    private void onSwitchLanguage(){
        updateBGMBtn();
        updateSFXBtn();
        updateNotificationBtn();
    }

	/// <summary>
	/// Runs each frame in this order: back key, labels, jackpot label, puzzle timer, side-character
	/// themes, plush drops, coin regeneration, then the jackpot-number check and the deferred
	/// review prompt.
	/// </summary>
	void Update () {
        checkBackBtnClicked();
        refreshUI ();

        if( !_isJackpot ){
            // During a jackpot the label keeps its last text while the counter keeps climbing.
            updateJackpotNum( accumulatedJackPot.ToString("D6") );
        }

        // Dividing by timeScale turns scaled frame time back into real seconds, so slow motion or
        // speed-ups do not stretch the bonus.
        if( _ExtraPuzzleTime > 0) _ExtraPuzzleTime -= Time.deltaTime/Time.timeScale;

        updateSideCharacters();
        handlePlushGeneration();
        handleCoins ();

        // check for jackpot
        if(inventoryController.hasAllJackPotNumbers()){
            // setGameState checks hasAllJackPotNumbers itself, so the numbers must still be there
            // when it is called. Clearing them first would send the request back to MainScreen.
            setGameState(GameState.JackPotWheel);
            inventoryController.clearJackPotNumbers();
        }

        // The flag is cleared before the coroutine starts so that only one prompt is queued. The
        // prompt appears five seconds after the table first becomes quiet.
        if( _isPendingToAskForReview && isMainSceneQuiet()){
            _isPendingToAskForReview = false;
            StartCoroutine( askForReview(5f) );

        }
    }

    /// <summary>
    /// True only on the applied MainScreen with no theme, pusher speed or extend, bonus drop, wall,
    /// slot spare or puzzle bonus time running.
    /// </summary>
    public bool isMainSceneQuiet(){
        return _SideCharacterTime <= 0 &&
                pusherController.speedTime <= 0 &&
                pusherController.extendCount <= 0 &&
                bonusDropper.numCoinsToDrop() <= 0 &&
                wallController.wallUpTime <= 0 &&
                slotMachine._slotSpareTime <= 0 &&
                _ExtraPuzzleTime <= 0 &&
                gameState == GameState.MainScreen;
    }

    /// <summary>
    /// The Yes button opens the configured review page and marks this app version as reviewed. That
    /// stops level-up prompts until the version string changes.
    /// </summary>
    private void onClickedRating(RatingBtnType btnType) {
        switch(btnType){
            case RatingBtnType.YesBtn:
                Application.OpenURL(AppConfigController.GetCurrentAppConfig().reviewURL);
                PlayerPrefs.SetInt("reviewed_"+AppConfigController.GetCurrentAppConfig().version, 1);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Counts every dropped coin. Reports fire only on exact hits of 50, 100, 200 and 500, so each
    /// milestone is sent once per saved count.
    /// </summary>
    private void onCoinDropped(){
        _numCoinsPushed ++;
        if(_numCoinsPushed == 50)
            Muneris.AppEvent.AppEvents.Report("4");
        if(_numCoinsPushed == 100)
            Muneris.AppEvent.AppEvents.Report("5");
        if(_numCoinsPushed == 200)
            Muneris.AppEvent.AppEvents.Report("6");
        if(_numCoinsPushed == 500)
            Muneris.AppEvent.AppEvents.Report("7");

    }

    /// <summary>
    /// Handles every coin or item removed from the table. Coin types are credited only when
    /// collected, while slot-hole and side-hole removals only log or start the slot. Non-coin items
    /// act only when collected; other removals of them are ignored.
    /// </summary>
    public void CoinDestroyedEvent(KillerMode killerMode,CoinController cC) {

        // Decided while handling the coin and acted on after all branches, so the tutorial starts
        // after the coin is credited.
        bool missionTutorial = false;

        FlurryController.LogEvent("Coin Dozer - Collect Item", "type", cC.coinType.ToString ());
        // Coin_1, Coin_2, Coin_3 and Coin_Giant form the currency branch; every other type falls
        // through to the item branch below.
        if (cC.coinType == CoinController.CoinType.Coin_1 || cC.coinType == CoinController.CoinType.Coin_2 || cC.coinType == CoinController.CoinType.Coin_3 || cC.coinType == CoinController.CoinType.Coin_Giant) {

            if (killerMode == KillerMode.CollectCoin) {

                FlurryController.LogEvent("Coin Dozer - Collect Item", "type", cC.coinType.ToString ());
                FlurryController.LogEvent("Coin Drop", "Drop Side", "Collector");

                // A collected coin extends the combo and refreshes its one-second window, adds one
                // to the plush progress and the jackpot counter, whatever the coin's value.
                _coinsDroppedTogether++;
                _coinsDroppedTogetherTimeOut = 1;
                _coinsDroppedTotal ++;
                accumulatedJackPot ++;
                if( !_isJackpot ){
                    updateJackpotNum(  accumulatedJackPot.ToString("D6") );
                }

                getCoinPerGame ++;
                // From the 40th collected piece in this session onward, this stays true on every
                // later collect.
                if( getCoinPerGame >= 40){
                    missionTutorial = true;
                }

                // Checked before the 5 test: the tenth coin spawns a Coin_3 and resets the combo
                // to 0, so that same coin cannot also trigger the Coin_2 spawn. A combo of ten
                // therefore yields one Coin_2 at five and one Coin_3 at ten.
                if (_coinsDroppedTogether == 10) {
                    _coinsDroppedTogether = 0;
                    _coinsDroppedTogetherTimeOut = 0;
                    if (!_isJackpot) {
                        bonusDropper.Spawn (CoinController.CoinType.Coin_3);
                    }
                }

                // The fifth coin in a combo adds a Coin_2, unless a jackpot is running.
                if (_coinsDroppedTogether == 5) {
                    if (!_isJackpot) {
                        bonusDropper.Spawn (CoinController.CoinType.Coin_2);
                    }
                }

                // The balance and XP grow by the same value: 1, 2 and 3 for the numbered coins and
                // 5 for the Giant coin. A matching notification is shown each time.
                switch (cC.coinType) {
                    case CoinController.CoinType.Coin_1 :
                        coinsAvailable += 1;
                        increaseXP(1);
                        refreshUI();
                        getCoinNotificationViewController.showGetCoinNotification(1);
                        break;
                    case CoinController.CoinType.Coin_2 :
                        coinsAvailable += 2;
                        increaseXP(2);
                        refreshUI();
                        getCoinNotificationViewController.showGetCoinNotification(2);
                        break;
                    case CoinController.CoinType.Coin_3 :
                        coinsAvailable += 3;
                        increaseXP(3);
                        refreshUI();
                        getCoinNotificationViewController.showGetCoinNotification(3);
                        break;
                    case CoinController.CoinType.Coin_Giant :
                        coinsAvailable += 5;
                        increaseXP(5);
                        refreshUI();
                        getCoinNotificationViewController.showGetCoinNotification(5);
                        break;
                }
            }

            // A currency coin falling into either slot hole starts the slot machine. The argument
            // is the coin type's enum value plus one.
            if (killerMode == KillerMode.StartSlotMachineR || killerMode == KillerMode.StartSlotMachineL) {

                if (killerMode == KillerMode.StartSlotMachineL) {
                    FlurryController.LogEvent("Coin Drop", "Slot Hole", "Left");
                } else if (killerMode == KillerMode.StartSlotMachineR) {
                    FlurryController.LogEvent("Coin Drop", "Slot Hole", "Right");
                }

                FlurryController.LogEvent("Slot Machine - Triggered");
                slotMachine.StartSlotMachine ((int)(cC.coinType + 1));
            }

            // Record hole dropping
            if (killerMode == KillerMode.KillCoinL) {
                // Side-hole removals only produce an analytics event; no coins or XP are credited.
                FlurryController.LogEvent("Coin Drop", "Drop Side", "Left");
            }

            if (killerMode == KillerMode.KillCoinR) {
                FlurryController.LogEvent("Coin Drop", "Drop Side", "Right");
            }

        } else if (killerMode == KillerMode.CollectCoin) {
            // Item effects, applied only when the item reaches a collector.
            FlurryController.LogEvent("Coin Dozer - Collect Item", "type", cC.coinType.ToString ());
            switch (cC.coinType) {
                case CoinController.CoinType.Function_Extend:
                    pusherController.extendCount++;
                    break;
                case CoinController.CoinType.Function_Giant:
                    bonusDropper.Spawn (CoinController.CoinType.Coin_Giant);
                    break;
                case CoinController.CoinType.Function_Shower:
                    // Queues ten coins from the bonus dropper.
                    bonusDropper.Shower (10);
                    break;
                case CoinController.CoinType.Function_Speed:
                    // Adds ten seconds to the pusher's speed timer, stacking with any time left.
                    pusherController.speedTime += 10;
                    break;
                case CoinController.CoinType.Function_Wall:
                    // Adds fifteen seconds of wall time.
                    wallController.addSeconds (15);
                    break;
                case CoinController.CoinType.MysteryBox:
                    // Draws Random.value twice. Below 0.34 on the first draw gives walls;
                    // otherwise a fresh draw below 0.67 gives a spare power-up; otherwise a
                    // jackpot number. Overall that is about 34%, 44% and 22%, and only the first
                    // two show a notification.
                    if(UnityEngine.Random.value<0.34f){
                        wallController.addSeconds (15);
                        gameNotifications.addNotification(GameNotificationController.notificationType.collect_instant_walls);
                    }else if(UnityEngine.Random.value<0.67f){
                        inventoryController.powerUpCount_Spare_1Min++;
                        gameNotifications.addNotification(GameNotificationController.notificationType.inventoryGet_spare1);
                    } else {
                        inventoryController.powerUpCount_JackPotNumber++;
                    }
                    break;
                case CoinController.CoinType.XP_15:
                    increaseXP (15);
                    break;
                case CoinController.CoinType.XP_30:
                    increaseXP (30);
                    break;
                case CoinController.CoinType.XP_50:
                    increaseXP (50);
                    break;
                case CoinController.CoinType.Egg:
                    puzzleController.addRandomPuzzlePiece ();
                    break;
                case CoinController.CoinType.Plush_Odie:
                    // Chained assignment: the field is incremented first and the new count is
                    // written to PlayerData in the same statement.
                    PlayerData._plushCount_Odie = _plushCount_Odie += 1;
                    break;
                case CoinController.CoinType.Plush_Arlene:
                    PlayerData._plushCount_Arlene = _plushCount_Arlene += 1;
                    break;
                case CoinController.CoinType.Plush_Orson:
                    PlayerData._plushCount_Orson = _plushCount_Orson += 1;
                    break;
            }

        }

        // Started by name, so StopCoroutine("missionsTutor") could cancel it. Each qualifying coin
        // starts another copy.
        if(missionTutorial){
            StartCoroutine("missionsTutor");
        }
    }

    /// <summary>
    /// Waits one frame, then opens the missions screen if that tutorial step is unfinished and
    /// shows the missions tutorial.
    /// </summary>
    private IEnumerator missionsTutor(){
        yield return null;
        // Skipped when Missions is already applied or the tutorial step is done. ShowTutorial
        // below is still called in both cases.
        if(gameState != GameState.Missions && !TutorialController.IsFinishTutorStep("Missions")){
            setGameState(GameState.Missions);
        }
        TutorialController.ShowTutorial("Missions");
    }

    /// <summary>
    /// solid true makes every collector a non-trigger collider; false restores trigger mode. It is
    /// solid only while the jackpot wheel is entered and returns to trigger mode on MainScreen or
    /// when a theme starts.
    /// </summary>
    private void solidizeCoinCollectors(bool solid) {
        foreach (Collider c in coinCollectors) {
            c.isTrigger = !solid;
        }
    }

    /// <summary>
    /// Stores the first login time once, then reports which day after it the player is on. Only
    /// days one, two and three are reported, and they are reported again on every start or resume
    /// within that day.
    /// </summary>
    private void checkSecondDayLogin(){
        if(PlayerData.firstTimeLoginDate == string.Empty){
            PlayerData.firstTimeLoginDate = DateTime.Now.ToString();
        }

        int aDay = 86400;
        // Elapsed seconds since the first login. For example 30 hours is 108000 seconds, which
        // falls in [86400, 172800) and reports "1"; under one day or four days and more reports
        // nothing.
        float diff = (float)(TimeManager.GetCurrentDateTime() - DateTime.Parse(PlayerData.firstTimeLoginDate)).TotalSeconds;
        if(diff>=aDay && diff<aDay*2){
            Muneris.AppEvent.AppEvents.Report("1");
        }
        if(diff>=aDay*2 && diff<aDay*3){
            Muneris.AppEvent.AppEvents.Report("2");
        }
        if(diff>=aDay*3 && diff<aDay*4){
            Muneris.AppEvent.AppEvents.Report("3");
        }
    }

    /// <summary>
    /// Full save: regeneration settings, the critical values, plush progress, combo count,
    /// coin-drop count and dSaveState. It also stamps the current time, which offline regeneration
    /// measures from on the next start or resume.
    /// </summary>
    public void saveAll(){
        PlayerData.coinRegenerationSeconds = coinRegenerationSeconds;
        PlayerData.coinsRegenerationSeconds_offline = coinsRegenerationSeconds_offline;

        saveCriticalData();
        PlayerData.coinsDroppedTotal = _coinsDroppedTotal;
        PlayerData.coinsDroppedTogether = _coinsDroppedTogether;
        // Local time, matching the DateTime.Now that handleOfflineCoinRegen subtracts it from.
        PlayerData.lastDateTimePlayed = DateTime.Now;
        PlayerData.numCoinsPushed = _numCoinsPushed;
        PlayerData.dSaveState = _dSaveState;
    }

    /// <summary>
    /// The values most likely to change during play: XP, balance and jackpot counter.
    /// saveGameRegularly writes these every five seconds.
    /// </summary>
    private void saveCriticalData(){
        PlayerData.playerXP = _XP;
        PlayerData.coinsAvailable = coinsAvailable;
        PlayerData.accumulatedJackPot = accumulatedJackPot;
    }

    /// <summary>
    /// Endless loop; it ends only when this behaviour stops or is destroyed.
    /// </summary>
    private IEnumerator saveGameRegularly(){
        while(true){
             saveCriticalData();
             yield return new WaitForSeconds(5);
        }
    }

    /// <summary>
    /// Only a confirmed quit starts the shutdown coroutine; a declined dialog does nothing here.
    /// </summary>
    private void onClickedQuitGame(bool confirmed){
        if(confirmed){
            StartCoroutine(quitGame());
        }
    }

    /// <summary>
    /// Saves everything, schedules the coin reminder and closes the analytics session. Unity calls
    /// it on quit, and quitGame also calls it directly.
    /// </summary>
    void OnApplicationQuit(){
        saveAll();
        createOfflineNotification();
        FlurryController.FinishLogEventAndSendOut();
        Debug.Log("Appilcation Quit");
    }

    /// <summary>
    /// Makes this controller and the other controllers run their quit handlers so their data is
    /// saved. It then waits one frame and ends the process.
    /// </summary>
    private IEnumerator quitGame(){
        Debug.Log("! Prepare to quit game");
        OnApplicationQuit();
        costumes.OnApplicationQuit();
        inventoryController.OnApplicationQuit();

       
        missions.OnApplicationQuit();
        puzzleController.OnApplicationQuit();
        slotMachine.OnApplicationQuit();
        stamps.OnApplicationQuit();
        tableState.OnApplicationQuit();

        // One frame lets the quit handlers above finish their work before the process is ended.
        yield return null;
        // Except in the macOS editor, the current process is killed outright instead of asking the
        // application to quit.
        if(Application.platform != RuntimePlatform.OSXEditor){
            System.Diagnostics.Process.GetCurrentProcess().Kill();
            Debug.Log("! Should not show this msg !s");
        }
    }

    /// <summary>
    /// Escape is the Android back key. Each press closes only the first open overlay in this order:
    /// collection sub-panel, offline regeneration popup, cross-promotion, help page, promotion.
    /// Only when none is open does the current screen react.
    /// </summary>
    private void checkBackBtnClicked(){
        if(Input.GetKeyDown(KeyCode.Escape)){
            // Returns after closing one layer, so one press never closes two things.
            if(_isInCollectionSubPanel){
                enableSubPanel(false);
                return;
            }

            if(OfflineRegenViewController.IsOfflineRegenPopUp()){
                OfflineRegenViewController.CloseOfflineRegenPopUp();
                return;
            }

            if(CrossPromoteViewController.IsCrossPromoting()){
                CrossPromoteViewController.ClosePopUp();
                return;                
            }

            if( HelpPageController.IsInHelpPage() ){
                HelpPageController.CloseHelpPage();
                return;
            }

            if( PromotionViewController.IsPromotionPopUp() ){
                PromotionViewController.ClosePromotionPage();
                return;
            }

            // follow the game state when the back key is pressed (in Android)
            switch(gameState){
                // On the main screen, back opens the quit dialog or, if it is already open,
                // cancels it.
                case GameState.MainScreen:
                    if(!QuitGameDialogController.IsInQuitDialog()){
                        QuitGameDialogController.OpenQuitDialog();
                    }else{
                        QuitGameDialogController.CancelQuitDialog();
                    }
                    break;
                // The menu screens go back to the main screen. The jackpot screens and Title
                // ignore the back key.
                case GameState.Missions:
                case GameState.Dolls:
                case GameState.Store:
                case GameState.Collections:
                case GameState.DressUp:
                case GameState.Stamps:
                case GameState.Options:
                    setGameState(GameState.MainScreen);
                    break;
            }
        }
    }


    // ************* GAME STATES ****************************
    private void handleOfflineCoinRegen(){
        // offline regeneration
        TimeSpan timeElapsed = DateTime.Now - PlayerData.lastDateTimePlayed;
        // Whole coins earned while away. For example, 2000 seconds at 660 seconds each gives 3
        // (3.03 truncated), or 6 at 330 seconds after the purchase. A clock set backwards gives a
        // negative span, which Max turns into 0.
        int potentialAddedCoins = Mathf.Max((int)(timeElapsed.TotalSeconds/
                                            (_boughtReduceGenCoinTime? coinsRegenerationSeconds_offline/2 : coinsRegenerationSeconds_offline)),0);
        int coinsAdded = 0;

        // Only tops up to coinsMax. With 8 of 10 coins and 3 earned, only 2 are added; a balance
        // at or above the cap gets nothing.
        if(coinsAvailable<coinsMax){
            if(coinsAvailable+potentialAddedCoins <=coinsMax){
                coinsAvailable+=potentialAddedCoins;
                coinsAdded = potentialAddedCoins;
            }else{
                coinsAdded = coinsMax - coinsAvailable;
                coinsAvailable = coinsMax;
            }
        }

        Debug.Log(timeElapsed.TotalSeconds+" seconds passed since last login");
        Debug.Log(coinsRegenerationSeconds_offline+" regeneration interval");
        Debug.Log(potentialAddedCoins+" coins added from off-line regeneration.");

        // The popup appears only when at least one coin was actually added.
        if(coinsAdded>=1){
            Localization localization = Localization.instance;
            OfflineRegenViewController.ShowOfflineRegenPopUp(coinsAdded);
        }
    }


    // ************* GAME STATES ****************************

    private IEnumerator gotoJackpotWheel(){
            // Leaves 2.5 seconds for the jackpot-chance popup before the transition starts.
            yield return new WaitForSeconds(2.5f);

            EventPopUpController.SceneTransition(false);
    }

    /// <summary>
    /// Records the request as pending, then either applies it at once or starts a transition.
    /// onTransitionShow applies the pending state when the screen blacks out. Every request, even a
    /// refused one, is logged to analytics.
    /// </summary>
    public void setGameState(GameState state){
        Debug.Log("Attempt to set state: "+state);
        FlurryController.LogEvent("Change Game State - from->to", "from -> to", gameState+" -> "+state);
        FlurryController.LogEvent("Change Game State - "+state);

        _pendingGameState = state;

        switch( state ){
            case GameState.JackPotWheel:
                // Without all jackpot numbers the request is dropped: pending goes back to
                // MainScreen and the current screen stays.
                if(inventoryController.hasAllJackPotNumbers()){
                    // Turned off and on again so the start-wheel object runs its enable logic
                    // afresh on each jackpot.
                    go_startWheel.SetActive(false);
                    go_startWheel.SetActive(true);
                    jackPotController.spinState = JackPotWheelController.jackPotWheelState.Ready;
                    EventPopUpController.ShowEventPopUp(new EventPopUpClass(EventPopUpType.JackpotChance));
                    StartCoroutine(gotoJackpotWheel());

                    // Collectors turn solid as soon as the wheel is earned, before the transition
                    // finishes.
                    solidizeCoinCollectors(true);
                }else{
                    // do nothing (can't access jack pot wheel)
                    _pendingGameState = GameState.MainScreen;
                }
                break;
            case GameState.JackPotSlot:
            case GameState.JackPotBox:
                // Only the slot entry resets the handle; the box entry goes straight to the
                // transition. The argument below is always true in this case.
                if( _pendingGameState == GameState.JackPotSlot )
                    slotHandleController._handleState = 0;
                EventPopUpController.SceneTransition( !(state == GameState.MainScreen) );
                break;
            case GameState.DressUp:
                // Requesting DressUp while already in DressUp reapplies it at once, with no
                // transition, so its UI and buttons are rebuilt.
                if(gameState ==GameState.DressUp){ // from costume panel to DressUp mode 
                    usePendingGameState();
                }else{
                    EventPopUpController.SceneTransition( !(state == GameState.MainScreen) );
                }
                break;
            case GameState.MainScreen:
                // Leaving a jackpot or DressUp screen for MainScreen goes through a transition;
                // any other screen returns to MainScreen at once.
                switch( gameState ){
                    case GameState.JackPotWheel:
                    case GameState.JackPotBox:
                    case GameState.JackPotSlot:
                    case GameState.DressUp:
                        EventPopUpController.SceneTransition( !(state == GameState.MainScreen) );
                        break;
                    default:
                        usePendingGameState();
                        break;
                }
                break;
            default:
                usePendingGameState();
                break;
        }
    }

    /// <summary>
    /// Only the blacked-out moment applies the state, so the swap of camera and UI happens while
    /// the screen is covered.
    /// </summary>
    private void onTransitionShow( bool blackOut ){
        if( blackOut ){
            usePendingGameState();
        }
    }

    /// <summary>
    /// Applies the pending state. Each case sets music, moves the camera and sometimes the
    /// character, and turns on at most one of the ten UI roots; then GameStateChanged is raised.
    /// </summary>
    private void usePendingGameState(){
        gameState = _pendingGameState;
        // Reset so that a later blackout with no new request returns to the main screen.
        _pendingGameState = GameState.MainScreen;

        switch( gameState )
        {
            case GameState.MainScreen:

                // Starts from Normal and is overridden by each active theme table in turn, so if
                // several were active, Orson would win over Arlene and Odie.
                musicController.musicMode = MusicController.MusicMode.Normal;
                if (table_Odie.active) {
                    musicController.musicMode = MusicController.MusicMode.Odie;
                }
                if (table_Arlene.active) {
                    musicController.musicMode = MusicController.MusicMode.Arlene;
                }
                if (table_Orson.active) {
                    musicController.musicMode = MusicController.MusicMode.Orson;
                }

                mainCam.transform.position = camT_game.position;
                mainCam.transform.rotation = camT_game.rotation;
                mainCam.fieldOfView = 75;

                characterController.transform.position = chaT_game.position;
                characterController.transform.rotation = chaT_game.rotation;

                // Exactly one UI root stays on. The same ten-line pattern recurs in every case
                // below, so a new root has to be added to each case.
                uiMain.SetActiveRecursively (true);
                uiCollections.SetActiveRecursively (false);
                uiMissions.SetActiveRecursively (false);
                uiDolls.SetActiveRecursively (false);
                uiShop.SetActiveRecursively (false);
                uiDressup.SetActiveRecursively (false);
                uiStamps.SetActiveRecursively (false);
                uiTitle.SetActiveRecursively (false);
                uiJackpotWheel.SetActiveRecursively (false);
                uiOptions.SetActiveRecursively (false);

                // Back on the main table the collectors return to trigger mode, undoing
                // solidizeCoinCollectors(true) from the jackpot wheel.
                solidizeCoinCollectors (false);

                inventoryController.SetJackpotLights ();

                enableSubPanel (false);

                getCoinNotificationViewController.deactiveNotification();

                // Queued event popups are checked only once the main screen is showing.
                EventPopUpController.CheckNextPopUp();
                break;

            case GameState.JackPotWheel:

                musicController.musicMode = MusicController.MusicMode.Jackpot;

                // The win sound plays when the wheel screen is applied, not when the wheel is
                // requested.
                SFXController.PlayOneShot(audio_WinJackpot);

                mainCam.transform.position = camT_wheel.position;
                mainCam.transform.rotation = camT_wheel.rotation;
                mainCam.fieldOfView = 60;

                characterController.transform.position = chaT_wheel.position;
                characterController.transform.rotation = chaT_wheel.rotation;

                uiMain.SetActiveRecursively (false);
                uiCollections.SetActiveRecursively (false);
                uiMissions.SetActiveRecursively (false);
                uiDolls.SetActiveRecursively (false);
                uiShop.SetActiveRecursively (false);
                uiDressup.SetActiveRecursively (false);
                uiStamps.SetActiveRecursively (false);
                uiTitle.SetActiveRecursively (false);
                uiJackpotWheel.SetActiveRecursively (true);
                uiOptions.SetActiveRecursively (false);
                break;

            case GameState.JackPotSlot:

                musicController.musicMode = MusicController.MusicMode.JackpotSlot;

                mainCam.transform.position = camT_slot.position;
                mainCam.transform.rotation = camT_slot.rotation;
                mainCam.fieldOfView = 60;

                characterController.transform.position = chaT_slot.position;
                characterController.transform.rotation = chaT_slot.rotation;

                uiMain.SetActiveRecursively (false);
                uiCollections.SetActiveRecursively (false);
                uiMissions.SetActiveRecursively (false);
                uiDolls.SetActiveRecursively (false);
                uiShop.SetActiveRecursively (false);
                uiDressup.SetActiveRecursively (false);
                uiStamps.SetActiveRecursively (false);
                uiTitle.SetActiveRecursively (false);
                uiJackpotWheel.SetActiveRecursively (false);
                uiOptions.SetActiveRecursively (false);
                break;

            // The box jackpot does not move the character, and the boxes are reset only after
            // every UI root is off.
            case GameState.JackPotBox:

                musicController.musicMode = MusicController.MusicMode.JackpotTapBox;

                mainCam.transform.position = camT_boxes.position;
                mainCam.transform.rotation = camT_boxes.rotation;
                mainCam.fieldOfView = 60;

                uiMain.SetActiveRecursively (false);
                uiCollections.SetActiveRecursively (false);
                uiMissions.SetActiveRecursively (false);
                uiDolls.SetActiveRecursively (false);
                uiShop.SetActiveRecursively (false);
                uiDressup.SetActiveRecursively (false);
                uiStamps.SetActiveRecursively (false);
                uiTitle.SetActiveRecursively (false);
                uiJackpotWheel.SetActiveRecursively (false);
                uiOptions.SetActiveRecursively (false);
                boxesController.resetBoxes();

                break;

            case GameState.DressUp:

                musicController.musicMode = MusicController.MusicMode.Normal;

                mainCam.transform.position = camT_dressing.position;
                mainCam.transform.rotation = camT_dressing.rotation;
                mainCam.fieldOfView = 60;

                characterController.transform.position = chaT_dressing.position;
                characterController.transform.rotation = chaT_dressing.rotation;

                uiMain.SetActiveRecursively (false);
                uiCollections.SetActiveRecursively (false);
                uiMissions.SetActiveRecursively (false);
                uiDolls.SetActiveRecursively (false);
                uiShop.SetActiveRecursively (false);
                uiDressup.SetActiveRecursively (true);
                uiStamps.SetActiveRecursively (false);
                uiTitle.SetActiveRecursively (false);
                uiJackpotWheel.SetActiveRecursively (false);
                uiOptions.SetActiveRecursively (false);

                // TUTORIAL
                TutorialController.ShowTutorial("Costume");

                // Refreshes the costume buttons each time DressUp is applied.
                costumeController.updateButtons();




                break;

            case GameState.Collections:

                musicController.musicMode = MusicController.MusicMode.Normal;

                mainCam.transform.position = camT_game.position;
                mainCam.transform.rotation = camT_game.rotation;
                mainCam.fieldOfView = 75;

                uiMain.SetActiveRecursively (false);
                uiCollections.SetActiveRecursively (true);
                uiMissions.SetActiveRecursively (false);
                uiDolls.SetActiveRecursively (false);
                uiShop.SetActiveRecursively (false);
                uiDressup.SetActiveRecursively (false);
                uiStamps.SetActiveRecursively (false);
                uiTitle.SetActiveRecursively (false);
                uiJackpotWheel.SetActiveRecursively (false);
                uiOptions.SetActiveRecursively (false);
                break;

            case GameState.Missions:

                musicController.musicMode = MusicController.MusicMode.Normal;

                mainCam.transform.position = camT_game.position;
                mainCam.transform.rotation = camT_game.rotation;
                mainCam.fieldOfView = 75;

                uiMain.SetActiveRecursively (false);
                uiCollections.SetActiveRecursively (false);
                uiMissions.SetActiveRecursively (true);
                uiDolls.SetActiveRecursively (false);
                uiShop.SetActiveRecursively (false);
                uiDressup.SetActiveRecursively (false);
                uiStamps.SetActiveRecursively (false);
                uiTitle.SetActiveRecursively (false);
                uiJackpotWheel.SetActiveRecursively (false);
                uiOptions.SetActiveRecursively (false);
                break;

            case GameState.Dolls:

                musicController.musicMode = MusicController.MusicMode.Normal;

                mainCam.transform.position = camT_game.position;
                mainCam.transform.rotation = camT_game.rotation;
                mainCam.fieldOfView = 75;

                uiMain.SetActiveRecursively (false);
                uiCollections.SetActiveRecursively (false);
                uiMissions.SetActiveRecursively (false);
                uiDolls.SetActiveRecursively (true);
                uiShop.SetActiveRecursively (false);
                uiDressup.SetActiveRecursively (false);
                uiStamps.SetActiveRecursively (false);
                uiTitle.SetActiveRecursively (false);
                uiJackpotWheel.SetActiveRecursively (false);
                uiOptions.SetActiveRecursively (false);
                break;

            case GameState.Store:

                musicController.musicMode = MusicController.MusicMode.Normal;

                mainCam.transform.position = camT_game.position;
                mainCam.transform.rotation = camT_game.rotation;
                mainCam.fieldOfView = 75;

                uiMain.SetActiveRecursively (false);
                uiCollections.SetActiveRecursively (false);
                uiMissions.SetActiveRecursively (false);
                uiDolls.SetActiveRecursively (false);
                uiShop.SetActiveRecursively (true);
                uiDressup.SetActiveRecursively (false);
                uiStamps.SetActiveRecursively (false);
                uiTitle.SetActiveRecursively (false);
                uiJackpotWheel.SetActiveRecursively (false);
                uiOptions.SetActiveRecursively (false);
                break;

            case GameState.Stamps:

                musicController.musicMode = MusicController.MusicMode.Normal;

                mainCam.transform.position = camT_game.position;
                mainCam.transform.rotation = camT_game.rotation;
                mainCam.fieldOfView = 75;

                uiMain.SetActiveRecursively (false);
                uiCollections.SetActiveRecursively (false);
                uiMissions.SetActiveRecursively (false);
                uiDolls.SetActiveRecursively (false);
                uiShop.SetActiveRecursively (false);
                uiDressup.SetActiveRecursively (false);
                uiStamps.SetActiveRecursively (true);
                uiTitle.SetActiveRecursively (false);
                uiJackpotWheel.SetActiveRecursively (false);
                uiOptions.SetActiveRecursively (false);

                // The stamp UI is refreshed after its root is turned on, and the costume buttons
                // are updated as well.
                stamps.refreshUI ();

                costumeController.updateButtons();
                break;

            case GameState.Title:

                // The title screen uses the Jackpot music mode and its own camera anchor.
                musicController.musicMode = MusicController.MusicMode.Jackpot;

                mainCam.transform.position = camT_title.position;
                mainCam.transform.rotation = camT_title.rotation;
                mainCam.fieldOfView = 75;

                uiMain.SetActiveRecursively (false);
                uiCollections.SetActiveRecursively (false);
                uiMissions.SetActiveRecursively (false);
                uiDolls.SetActiveRecursively (false);
                uiShop.SetActiveRecursively (false);
                uiDressup.SetActiveRecursively (false);
                uiStamps.SetActiveRecursively (false);
                uiTitle.SetActiveRecursively (true);
                uiJackpotWheel.SetActiveRecursively (false);
                uiOptions.SetActiveRecursively (false);
                break;
            
            case GameState.Options:

                musicController.musicMode = MusicController.MusicMode.Normal;

                mainCam.transform.position = camT_game.position;
                mainCam.transform.rotation = camT_game.rotation;
                mainCam.fieldOfView = 75;

                uiMain.SetActiveRecursively (false);
                uiCollections.SetActiveRecursively (false);
                uiMissions.SetActiveRecursively (false);
                uiDolls.SetActiveRecursively (false);
                uiShop.SetActiveRecursively (false);
                uiDressup.SetActiveRecursively (false);
                uiStamps.SetActiveRecursively (false);
                uiTitle.SetActiveRecursively (false);
                uiJackpotWheel.SetActiveRecursively (false);
                uiOptions.SetActiveRecursively (true);

                // The option labels are brought in line with the stored settings every time the
                // options screen opens.
                updateSFXBtn();
                updateBGMBtn();
                updateNotificationBtn();
                updateVersionNum();
                break;
        }

        // Raised once per applied state, after every change above.
        if( GameStateChanged != null)
            GameStateChanged ();
    }



    /// <summary>
    /// Regenerates one coin per period in real seconds while the balance is below coinsMax, shows
    /// the progress on the slider, and decays the combo window.
    /// </summary>
    private void handleCoins(){
        // regenerate coins over time
        _coinsRegenTimeOut -= Time.deltaTime/Time.timeScale;
        if(_coinsRegenTimeOut<=0){
            // The timer is restarted even when the balance is full, so a coin spent at a full
            // balance regenerates a full period later at most. The period is 30 seconds, or 15
            // after the purchase.
            _coinsRegenTimeOut = _boughtReduceGenCoinTime? coinRegenerationSeconds/2 : coinRegenerationSeconds;
            if(coinsAvailable < coinsMax){
                coinsAvailable += 1;
            }
        }

        // Fraction of the current period already elapsed. With a 30-second period and 12 seconds
        // left the slider shows 1 − 12/30 = 0.6; at or above the cap it shows 1.
        coinRegenSlider.sliderValue = coinsAvailable<coinsMax? 1-(_coinsRegenTimeOut/(_boughtReduceGenCoinTime? coinRegenerationSeconds/2 : coinRegenerationSeconds)) : 1;

        // decay _coinsDroppedTogether over time
        if(_coinsDroppedTogetherTimeOut > 0){
            // Real seconds scaled by coinsDroppedTogetherTimeOutSpeed; when the window runs out,
            // the combo count returns to zero.
            _coinsDroppedTogetherTimeOut -= Time.deltaTime/Time.timeScale*coinsDroppedTogetherTimeOutSpeed;
            if(_coinsDroppedTogetherTimeOut <= 0){
                _coinsDroppedTogether = 0;
                _coinsDroppedTogetherTimeOut = 0;
            }
        }
    }

    /// <summary>
    /// Every coinsForPlush collected pieces, drops one plush picked at random. During a jackpot the
    /// progress still resets and the event is still logged, but no plush spawns.
    /// </summary>
    private void handlePlushGeneration(){
        // check for plush generation
        if(_coinsDroppedTotal >= coinsForPlush){
            _coinsDroppedTotal = 0;
            // The integer overload excludes the upper bound, so this is 0, 1 or 2: Odie, Arlene or
            // Orson, each with a one-in-three chance.
            int aRandom = UnityEngine.Random.Range(0,3);

            if(aRandom == 0 && !_isJackpot) bonusDropper.Spawn(CoinController.CoinType.Plush_Odie);
            if(aRandom == 1 && !_isJackpot) bonusDropper.Spawn(CoinController.CoinType.Plush_Arlene);
            if(aRandom == 2 && !_isJackpot) bonusDropper.Spawn(CoinController.CoinType.Plush_Orson);

            FlurryController.LogEvent("Plush - Generation","type", aRandom.ToString());
        }
    }

    /// <summary>
    /// Counts the current theme down, returns to the main table when it ends, and starts a
    /// 60-second theme when four plushes of one kind are held. Switches requested during jackpot
    /// screens are held until MainScreen.
    /// </summary>
    private void updateSideCharacters () {

        if(_SideCharacterTime > 0){
            _SideCharacterTime -= Time.deltaTime/Time.timeScale;
            if(_SideCharacterTime<=0){
                // On a jackpot screen the return to the main table is deferred; elsewhere a
                // transition plays and the table switches after one second.
                if(gameState == GameState.JackPotBox || gameState == GameState.JackPotSlot || gameState == GameState.JackPotWheel){
                    _isPendingChangeTheme = true;
                    _pendingTheme = 0;
                }else{
                    EventPopUpController.SceneTransition(true, 0);
                    StartCoroutine( switchTheme (0, 1f));
                }
            }
        }

        // A theme can only start when none is running. Odie is checked first, then Arlene, then
        // Orson, and only one theme starts per frame. Four plushes are consumed and the new count
        // is saved immediately.
        if(_SideCharacterTime<=0){
            if(_plushCount_Odie>=4){
                solidizeCoinCollectors(false);
                _plushCount_Odie -= 4;
                PlayerData._plushCount_Odie = _plushCount_Odie;
                _SideCharacterTime = 60;
                if(gameState == GameState.JackPotBox || gameState == GameState.JackPotSlot || gameState == GameState.JackPotWheel){
                    _isPendingChangeTheme = true;
                    _pendingTheme = 3;
                }else{
                    EventPopUpController.SceneTransition(true, 3);
                    StartCoroutine(switchTheme(3, 1f));
                }
            }else if(_plushCount_Arlene>=4){
                solidizeCoinCollectors(false);
                _plushCount_Arlene -= 4;
                PlayerData._plushCount_Arlene = _plushCount_Arlene;
                _SideCharacterTime = 60;
                if(gameState == GameState.JackPotBox || gameState == GameState.JackPotSlot || gameState == GameState.JackPotWheel){
                    _isPendingChangeTheme = true;
                    _pendingTheme = 2;
                }else{
                    EventPopUpController.SceneTransition(true, 2);
                    StartCoroutine(switchTheme(2, 1f));
                }
            }else if(_plushCount_Orson>=4){
                solidizeCoinCollectors(false);
                _plushCount_Orson -= 4;
                PlayerData._plushCount_Orson = _plushCount_Orson;
                _SideCharacterTime = 60;
                if(gameState == GameState.JackPotBox || gameState == GameState.JackPotSlot || gameState == GameState.JackPotWheel){
                    _isPendingChangeTheme = true;
                    _pendingTheme = 1;
                }else{
                    EventPopUpController.SceneTransition(true, 1);
                    StartCoroutine(switchTheme(1, 1f));
                }
            }
        }

        // Applies a theme held back during a jackpot once the player is on the main screen. Only
        // the most recent held theme survives.
        if(gameState == GameState.MainScreen && _isPendingChangeTheme){
            _isPendingChangeTheme = false;
            StartCoroutine(switchTheme(_pendingTheme, 1f));
        }
    }

    /// <summary>
    /// Logs, waits the given real delay, then activates one table and its character and sets the
    /// pusher material, wall mode, flags and music for that theme. Each character theme also grants
    /// a 60-second bonus.
    /// </summary>
    private IEnumerator switchTheme (int index, float delay) {
        FlurryController.LogEvent("Plush - Enough Plush To Switch Theme", "theme", index.ToString());

        // WaitForSeconds follows scaled time, unlike the manual countdowns elsewhere in this
        // class.
        yield return new WaitForSeconds (delay);

        switch (index) {
            case 0:
            table_Main.SetActiveRecursively (true);
            table_Odie.SetActiveRecursively (false);
            character_Odie.SetActiveRecursively (false);
            table_Arlene.SetActiveRecursively (false);
            character_Arlene.SetActiveRecursively (false);
            table_Orson.SetActiveRecursively (false);
            character_Orson.SetActiveRecursively (false);

            wallController.setWallMode (WallController.wallMode.Normal);
            flags.setMaterial (WallController.wallMode.Normal);
            musicController.musicMode = MusicController.MusicMode.Normal;

            pusherController.gameObject.renderer.material = mat_pusherMain;

            break;

            case 1:
            // The Orson theme adds 60 seconds in which level-ups drop an extra egg.
            _ExtraPuzzleTime += 60;

            table_Main.SetActiveRecursively (false);
            table_Odie.SetActiveRecursively (false);
            character_Odie.SetActiveRecursively (false);
            table_Arlene.SetActiveRecursively (false);
            character_Arlene.SetActiveRecursively (false);
            table_Orson.SetActiveRecursively (true);
            character_Orson.SetActiveRecursively (true);
            pusherController.gameObject.renderer.material = mat_pusherOrson;

            wallController.setWallMode (WallController.wallMode.Orson);
            flags.setMaterial (WallController.wallMode.Orson);
            musicController.musicMode = MusicController.MusicMode.Orson;
            break;

            case 2:
            // The Arlene theme adds 60 seconds of slot spare time.
            slotMachine.addSpareTime (60);

            table_Main.SetActiveRecursively (false);
            table_Odie.SetActiveRecursively (false);
            character_Odie.SetActiveRecursively (false);
            table_Orson.SetActiveRecursively (false);
            character_Orson.SetActiveRecursively (false);
            table_Arlene.SetActiveRecursively (true);
            character_Arlene.SetActiveRecursively (true);
            pusherController.gameObject.renderer.material = mat_pusherArlene;

            wallController.setWallMode (WallController.wallMode.Arlene);
            flags.setMaterial (WallController.wallMode.Arlene);
            musicController.musicMode = MusicController.MusicMode.Arlene;
            break;

            case 3:
            // The Odie theme adds 60 seconds of wall time.
            wallController.addSeconds (60);

            table_Main.SetActiveRecursively (false);
            table_Arlene.SetActiveRecursively (false);
            character_Arlene.SetActiveRecursively (false);
            table_Orson.SetActiveRecursively (false);
            character_Orson.SetActiveRecursively (false);
            table_Odie.SetActiveRecursively (true);
            character_Odie.SetActiveRecursively (true);
            pusherController.gameObject.renderer.material = mat_pusherOdie;

            wallController.setWallMode (WallController.wallMode.Odie);
            flags.setMaterial (WallController.wallMode.Odie);
            musicController.musicMode = MusicController.MusicMode.Odie;
            break;
        }
    }


    // ************* VISUALS ****************************
    private void updateXPBar(){
        // Adding zero XP runs the slider update, and any deferred egg drop, without changing XP.
        increaseXP(0);
    }

    /// <summary>
    /// Adds XP, releases deferred eggs when no jackpot is running, and handles at most one level-up
    /// per call. Any surplus stays in _XP and counts toward the next check.
    /// </summary>
    private void increaseXP(int amount){
        _XP += amount;

        if( !_isJackpot ){
            // Eggs owed from level-ups during a jackpot are released on the first XP change after
            // it ends.
            for(int i=0;i<_numOfPuzzleDrop;++i ){
                bonusDropper.Spawn(CoinController.CoinType.Egg);
            }
            _numOfPuzzleDrop = 0;
        }

        // Level 3 with multiplier 25 needs 75 XP: 70 plus 10 becomes level 4 with 5 XP left. A
        // single large gain crossing two thresholds still raises only one level.
        if(_XP >= _LEVEL*xpMultiplier){
            _XP -= _LEVEL*xpMultiplier;
            _LEVEL ++;

            PlayerData.playerLevel = _LEVEL;

            // Every fifth level queues a review prompt, unless this version was already rated.
            if(_LEVEL % 5 == 0 && PlayerPrefs.GetInt("reviewed_"+AppConfigController.GetCurrentAppConfig().version, 0) == 0){
                _isPendingToAskForReview = true;
            }

            // Outside a jackpot a level-up drops an egg, and a second one while the puzzle bonus
            // time runs. During a jackpot only one egg is owed.
            if( !_isJackpot ){
                bonusDropper.Spawn( CoinController.CoinType.Egg );
                if( _ExtraPuzzleTime > 0){
                    bonusDropper.Spawn(CoinController.CoinType.Egg);
                }
            }else{
                _numOfPuzzleDrop ++;
            }
            Instantiate(prefab_LevelUpEffect,characterController.transform.position,Quaternion.identity);
            characterController.playSuperHappy();
            gameNotifications.addNotification(GameNotificationController.notificationType.levelUp);
            // Plays only when this object has an AudioSource component and a clip is assigned; the
            // sound itself goes through SFXController.
            if(audio!=null && audio_levelUp!=null){
                SFXController.PlayOneShot(audio_levelUp);
            }
            refreshUI ();

            FlurryController.LogEvent("Game - Level Up","level",_LEVEL.ToString());
        }

        // Fraction toward the next level: 5 XP at level 4 with multiplier 25 gives 5/100 = 0.05.
        slider_levelProgress.sliderValue = (float)_XP/(_LEVEL*xpMultiplier);
    }

    /// <summary>
    /// Called every frame from Update and after balance changes. It formats the level as at least
    /// two digits (7 → "LV07") and the balance as eight digits (1234 → "00001234").
    /// </summary>
    private void refreshUI () {
        // update level label
        label_level.text = "LV" + _LEVEL.ToString("D2");

        // update coin counter
        label_coins.text = coinsAvailable.ToString ("D8");

        // update missionTimer
        labelMissionTimeLeft.text = missions.getMissionTimeLeftText ();
    }

    /// <summary>
    /// Sets the jackpot label text as given; callers pass the counter formatted as six digits.
    /// </summary>
    public void updateJackpotNum(string s){
        label_accumulatedJackpot.text = s;
    }

    /// <summary>
    /// The delay is in scaled seconds before the rating dialog opens.
    /// </summary>
    private IEnumerator askForReview(float delay){
        yield return new WaitForSeconds(delay);
        RatingViewController.ShowAskForReview();
    }

    /// <summary>
    /// Records whether a collection sub-panel is open so the back key can close it. Opening one
    /// also shows the stamp tutorial.
    /// </summary>
    public void enableSubPanel(bool b){
        _isInCollectionSubPanel = b;
        if( b ){ TutorialController.ShowTutorial( "Stamp" ); }
    }

    // ************* MUSIC & SFX ****************************
    public void enableBGM(bool b){
        // Applies the setting to the music controller and stores it as 1 or 0 under "EnableBGM".
        musicController.enableBGM(b);
        PlayerPrefs.SetInt("EnableBGM",b?1:0);
    }
    /// <summary>
    /// Reads the stored setting, treating a missing key as on, flips it and refreshes the option
    /// button.
    /// </summary>
    public void toggleBGM(){
        if(PlayerPrefs.GetInt("EnableBGM",1)==1){
            enableBGM(false);
            updateBGMBtn();
        }else{
            enableBGM(true);
            updateBGMBtn();
        }
    }
    /// <summary>
    /// The SFX setting is stored by SFXController, not by this class.
    /// </summary>
    public void toggleSFX(){
        SFXController.ToggleSFX();
        updateSFXBtn();
    }

    /// <summary>
    /// Reapplies the stored music setting at start; a missing key means music on.
    /// </summary>
    private void checkBGM(){
        enableBGM((PlayerPrefs.GetInt("EnableBGM",1)==1));
    }

    /// <summary>
    /// Reapplies whatever SFX state SFXController reports.
    /// </summary>
    private void checkSFX() {
        SFXController.EnableSFX(SFXController.IsSFXEnable());
    }
    private void checkInit() {
        if(Application.genuineCheckAvailable){
            if (!Application.genuine) {
                FlurryController.LogEvent("Altered build is used");
                List<string> insert = null;
                insert.RemoveAt(1);
                return;
            }
        }
    }
    /// <summary>
    /// Shows ON with the on-sprite on both sprites when "EnableBGM" is 1 or missing, and OFF with
    /// the off-sprite otherwise.
    /// </summary>
    private void updateBGMBtn() {
        Localization localization = Localization.instance;

        int status = PlayerPrefs.GetInt ("EnableBGM", 1);

        if (status == 1) {
            uiL_BGMState.text = localization.Get ("ON");
            uiss_BGM1.spriteName = btnOnColor;
            uiss_BGM2.spriteName = btnOnColor;
        } else {
            uiL_BGMState.text = localization.Get ("OFF");
            uiss_BGM1.spriteName = btnOffColor;
            uiss_BGM2.spriteName = btnOffColor;
        }
    }

    /// <summary>
    /// Same ON/OFF pattern as the music button, driven by SFXController's state.
    /// </summary>
    private void updateSFXBtn(){
        Localization localization = Localization.instance;

        if (SFXController.IsSFXEnable()) {
            uiL_SFXState.text = localization.Get ("ON");
            uiss_SFX1.spriteName = btnOnColor;
            uiss_SFX2.spriteName = btnOnColor;
        } else {
            uiL_SFXState.text = localization.Get ("OFF");
            uiss_SFX1.spriteName = btnOffColor;
            uiss_SFX2.spriteName = btnOffColor;
        }
    }

    /// <summary>
    /// Flips the notification setting in NotificationController and redraws its button.
    /// </summary>
    public void toggleNotification(){
        NotificationController.ToggleNotification();
        updateNotificationBtn();
    }

    /// <summary>
    /// Same ON/OFF pattern, driven by whether NotificationController reports notifications on;
    /// createOfflineNotification checks the same state.
    /// </summary>
    private void updateNotificationBtn() {
        Localization localization = Localization.instance;
        if (NotificationController.IsNotificationOnline ()) {
            uiL_NotificationState.text = localization.Get ("ON");
            uiss_Notice1.spriteName = btnOnColor;
            uiss_Notice2.spriteName = btnOnColor;
        } else {
            uiL_NotificationState.text = localization.Get ("OFF");
            uiss_Notice1.spriteName = btnOffColor;
            uiss_Notice2.spriteName = btnOffColor;
        }
    }

    /// <summary>
    /// Shows the configured version string prefixed with "v".
    /// </summary>
    private void updateVersionNum(){
        uiL_Version.text = "v"+AppConfigController.GetCurrentAppConfig().version;
    }





    /// <summary>
    /// Each of the nine jackpot slot values shows the jelly-bean popup with the matching numbered
    /// icon; every other slot value shows nothing.
    /// </summary>
    private void onGetSlotMachineReward( SlotWheel.SlotValue slotValue ){
        switch( slotValue ){
        case SlotWheel.SlotValue.JackPot1:
            EventPopUpController.ShowEventPopUp( 
                new EventPopUpClass( EventPopUpType.GetJellyBean, "ui_jackpot_slot_icon_1" ) );
            break;
        case SlotWheel.SlotValue.JackPot2:
            EventPopUpController.ShowEventPopUp( 
                new EventPopUpClass( EventPopUpType.GetJellyBean, "ui_jackpot_slot_icon_2" ) );
            break;
        case SlotWheel.SlotValue.JackPot3:
            EventPopUpController.ShowEventPopUp( 
                new EventPopUpClass( EventPopUpType.GetJellyBean, "ui_jackpot_slot_icon_3" ) );
            break;
        case SlotWheel.SlotValue.JackPot4:
            EventPopUpController.ShowEventPopUp( 
                new EventPopUpClass( EventPopUpType.GetJellyBean, "ui_jackpot_slot_icon_4" ) );
            break;
        case SlotWheel.SlotValue.JackPot5:
            EventPopUpController.ShowEventPopUp( 
                new EventPopUpClass( EventPopUpType.GetJellyBean, "ui_jackpot_slot_icon_5" ) );
            break;
        case SlotWheel.SlotValue.JackPot6:
            EventPopUpController.ShowEventPopUp( 
                new EventPopUpClass( EventPopUpType.GetJellyBean, "ui_jackpot_slot_icon_6" ) );
            break;
        case SlotWheel.SlotValue.JackPot7:
            EventPopUpController.ShowEventPopUp( 
                new EventPopUpClass( EventPopUpType.GetJellyBean, "ui_jackpot_slot_icon_7" ) );
            break;
        case SlotWheel.SlotValue.JackPot8:
            EventPopUpController.ShowEventPopUp( 
                new EventPopUpClass( EventPopUpType.GetJellyBean, "ui_jackpot_slot_icon_8" ) );
            break;
        case SlotWheel.SlotValue.JackPot9:
            EventPopUpController.ShowEventPopUp( 
                new EventPopUpClass( EventPopUpType.GetJellyBean, "ui_jackpot_slot_icon_9" ) );
            break;
        default:
            break;
        }
    }





    /// <summary>
    /// Sends the balance at start or resume as a range label. The checks run in order, so 70 gets
    /// its own "70" bucket and 75 lands in "71-100".
    /// </summary>
    private void LogStartCoinEvent(){
        if(coinsAvailable<=20){
            FlurryController.LogEvent("Num Of Coin","when start the app","0-20");
        }else if(coinsAvailable<=40){
            FlurryController.LogEvent("Num Of Coin","when start the app","21-40");
        }else if(coinsAvailable<=69){
            FlurryController.LogEvent("Num Of Coin","when start the app","41-69");
        }else if(coinsAvailable==70){
            FlurryController.LogEvent("Num Of Coin","when start the app","70");
        }else if(coinsAvailable<=100){
            FlurryController.LogEvent("Num Of Coin","when start the app","71-100");
        }else if(coinsAvailable<=180){
            FlurryController.LogEvent("Num Of Coin","when start the app","101-180");
        }else if(coinsAvailable<=300){
            FlurryController.LogEvent("Num Of Coin","when start the app","181-300");
        }else if(coinsAvailable<=400){
            FlurryController.LogEvent("Num Of Coin","when start the app","301-400");
        }else if(coinsAvailable<=500){
            FlurryController.LogEvent("Num Of Coin","when start the app","401-500");
        }else if(coinsAvailable<=799){
            FlurryController.LogEvent("Num Of Coin","when start the app","501-799");
        }else if(coinsAvailable<=800){
            FlurryController.LogEvent("Num Of Coin","when start the app","800");
        }else if(coinsAvailable<=1000){
            FlurryController.LogEvent("Num Of Coin","when start the app","801-1000");
        }else if(coinsAvailable<=2000){
            FlurryController.LogEvent("Num Of Coin","when start the app","1001-2000");
        }else if(coinsAvailable<=3000){
            FlurryController.LogEvent("Num Of Coin","when start the app","2001-3000");
        }else if(coinsAvailable<=4000){
            FlurryController.LogEvent("Num Of Coin","when start the app","3001-4000");
        }else if(coinsAvailable<=5000){
            FlurryController.LogEvent("Num Of Coin","when start the app","4001-5000");
        }else if(coinsAvailable<=10000){
            FlurryController.LogEvent("Num Of Coin","when start the app","5001-10000");
        }else if(coinsAvailable<=20000){
            FlurryController.LogEvent("Num Of Coin","when start the app","10001-20000");
        }else if(coinsAvailable>20000){
            FlurryController.LogEvent("Num Of Coin","when start the app","20000+");
        }
    }

    /// <summary>
    /// Sends the balance on pause as a range label; an empty balance gets its own "0" bucket.
    /// </summary>
    private void LogLeaveCoinEvent(){
        if(coinsAvailable==0){
            FlurryController.LogEvent("Num Of Coin","when quit the app","0");
        }else if(coinsAvailable<=20){
            FlurryController.LogEvent("Num Of Coin","when quit the app","1-20");
        }else if(coinsAvailable<=40){
            FlurryController.LogEvent("Num Of Coin","when quit the app","21-40");
        }else if(coinsAvailable<=60){
            FlurryController.LogEvent("Num Of Coin","when quit the app","41-60");
        }else if(coinsAvailable<=80){
            FlurryController.LogEvent("Num Of Coin","when quit the app","61-80");
        }else if(coinsAvailable<=100){
            FlurryController.LogEvent("Num Of Coin","when quit the app","81-100");
        }else if(coinsAvailable<=200){
            FlurryController.LogEvent("Num Of Coin","when quit the app","101-200");
        }else if(coinsAvailable<=300){
            FlurryController.LogEvent("Num Of Coin","when quit the app","201-300");
        }else if(coinsAvailable<=400){
            FlurryController.LogEvent("Num Of Coin","when quit the app","301-400");
        }else if(coinsAvailable<=500){
            FlurryController.LogEvent("Num Of Coin","when quit the app","401-500");
        }else if(coinsAvailable<=1000){
            FlurryController.LogEvent("Num Of Coin","when quit the app","501-1000");
        }else if(coinsAvailable<=2000){
            FlurryController.LogEvent("Num Of Coin","when quit the app","1001-2000");
        }else if(coinsAvailable<=3000){
            FlurryController.LogEvent("Num Of Coin","when quit the app","2001-3000");
        }else if(coinsAvailable<=4000){
            FlurryController.LogEvent("Num Of Coin","when quit the app","3001-4000");
        }else if(coinsAvailable<=5000){
            FlurryController.LogEvent("Num Of Coin","when quit the app","4001-5000");
        }else if(coinsAvailable<=10000){
            FlurryController.LogEvent("Num Of Coin","when quit the app","5001-10000");
        }else if(coinsAvailable<=20000){
            FlurryController.LogEvent("Num Of Coin","when quit the app","10001-20000");
        }else if(coinsAvailable>20000){
            FlurryController.LogEvent("Num Of Coin","when quit the app","20000+");
        }
    }

    /// <summary>
    /// Shows the coin promotion only if its next-show time has passed, then pushes that time
    /// secForShowPromotionOnce seconds ahead, by default eight hours.
    /// </summary>
    public void showCoinPromotion(){
        if((PlayerData.nextCoinPromotion - DateTime.Now).TotalSeconds <=0){
            PromotionViewController.ShowPromotionPopUp(ShopButtonController.enShopButtonFunction.Coin_900);
            PlayerData.nextCoinPromotion = DateTime.Now.Add(new TimeSpan(0,0,0,secForShowPromotionOnce));
        }
    }
    public void showWallPromotion(){
        // The wall, jelly-bean and wild-card promotions are skipped while the player still owns
        // that power-up. Otherwise they follow the same eight-hour gate as the coin promotion.
        if(PlayerData.powerUpCount_Wall_1Min > 0){
            return;
        }
        if((PlayerData.nextWallPromotion - DateTime.Now).TotalSeconds <=0){
            PromotionViewController.ShowPromotionPopUp(ShopButtonController.enShopButtonFunction.Powerup_Wall1_25Set);
            PlayerData.nextWallPromotion = DateTime.Now.Add(new TimeSpan(0,0,0,secForShowPromotionOnce));
        }
    }
    public void showJellyBeanPromotion(){
        if(PlayerData.powerUpCount_JackPotNumber > 0){
            return;
        }
        if((PlayerData.nextJellyBeanPromotion - DateTime.Now).TotalSeconds <=0){
            PromotionViewController.ShowPromotionPopUp(ShopButtonController.enShopButtonFunction.Powerup_JPN_5Set);
            PlayerData.nextJellyBeanPromotion = DateTime.Now.Add(new TimeSpan(0,0,0,secForShowPromotionOnce));
        }
    }
    public void showWildCardPromotion(){
        if(PlayerData.powerUpCount_Spare_1Min > 0){
            return;
        }
        if((PlayerData.nextWildCardPromotion - DateTime.Now).TotalSeconds <=0){
            PromotionViewController.ShowPromotionPopUp(ShopButtonController.enShopButtonFunction.Powerup_Spare1_5Set);
            PlayerData.nextWildCardPromotion = DateTime.Now.Add(new TimeSpan(0,0,0,secForShowPromotionOnce));
        }
    }

    /// <summary>
    /// Unlocks the halved regeneration period, both online and offline, and saves it so Start
    /// restores it.
    /// </summary>
    public void buyNonConsumableItem(){
        _boughtReduceGenCoinTime = true;
        PlayerData.hasBoughtReduceGenCoinTime = true;
    }
    /// <summary>
    /// Reports whether the halved regeneration period is unlocked.
    /// </summary>
    public bool haveBoughtReduceCoinRegenTime(){
        return _boughtReduceGenCoinTime;
    }

    /// <summary>
    /// Marks a jackpot as running and opens both extra holes. Spawns and the jackpot label are held
    /// back until finishJackpotAndUpdateCounter.
    /// </summary>
    public void getJackpotAndStartCountDown(){
        _isJackpot = true;
        go_leftHole.SetActive(true);
        go_rightHole.SetActive(true);
    }
    /// <summary>
    /// Ends the jackpot, resets the counter to 500 and closes the holes. It redraws the label at
    /// once, because the label was frozen during the jackpot.
    /// </summary>
    public void finishJackpotAndUpdateCounter(){
        _isJackpot = false;
        accumulatedJackPot = 500;
        go_leftHole.SetActive(false);
        go_rightHole.SetActive(false);
        updateJackpotNum( accumulatedJackPot.ToString("D6") );
    }
    /// <summary>
    /// True between the start and finish calls above.
    /// </summary>
    public bool isInJackpot(){
        return _isJackpot;
    }
}
