/*
 * Queues event pop-ups and runs a full-screen cover transition, both driven by tween end
 * callbacks. A transition moves from None through Covering, Covered and Uncovering and back to
 * None. Listeners of OnTransitionShow get true when the screen is covered and false once it is
 * uncovered. Pop-ups are shown one at a time in the order they were queued, and only on the main
 * screen with no transition running. The end of each pop-up, and the end of each transition, tries
 * the next one.
 */
using UnityEngine;
using System.Collections.Generic;

public enum EventPopUpType {
    JackpotChance,
    GetJellyBean,
    GetOneStamp,
    GetStampCard,
    GetCostume,
    Jackpot
}

/// <summary>
/// Data for one queued pop-up; the constructor used decides whether spriteName or value is set, and
/// the other keeps its default (null or 0).
/// </summary>
public class EventPopUpClass {
    public EventPopUpType type;
    public string spriteName;
    public int value;

    public EventPopUpClass(EventPopUpType type) {
        this.type = type;
    }
    public EventPopUpClass(EventPopUpType type, string spriteName) {
        this.type = type;
        this.spriteName = spriteName;
    }
    public EventPopUpClass(EventPopUpType type, int value) {
        this.type = type;
        this.value = value;
    }
}

public class EventPopUpController : MonoBehaviour {
    /// <summary>
    /// Raised with true when the cover is fully on screen, including for a request made while
    /// already covered, and with false once it has gone.
    /// </summary>
    public static System.Action<bool> OnTransitionShow;
    /// <summary>
    /// Raised with the pop-up's value after a GetOneStamp pop-up has finished closing.
    /// </summary>
    public static System.Action<int> OnFinishShowGetStamp;

    #region child element
    public GameObject root;
    public TweenScale ts_PopUp;
    public TweenColor tc_PopUp;
    public UILabel uiL_Title;
    public UILabel uiL_Desc;
    public UISprite uis_Icon;

    public GameObject transitionRoot;
    public TweenColor tc_Transition;
    public UISprite uis_TransitionCharacter;
    #endregion

    // Default icons, used when the pop-up comes without a sprite name.
    public string spriteName_JackpotChance = "UI_Icon_JackpotChance";
    public string spriteName_GetJellyBean = "UI_Icon_JellyBean";
    public string spriteName_GetOneStamp = "UI_Icon_Stamp";
    public string spriteName_GetStampCard = "UI_Icon_StampCard";
    public string spriteName_GetCostume = "UI_Icon_Costume";
    public string spriteName_Jackpot = "UI_Icon_Jackpot";

    // Character shown on the cover, one per theme (0 main, 1 Orson, 2 Arlene, 3 Odie).
    public string[] transitionSpriteNames = { "UI_Transition_Char_0", "UI_Transition_Char_1", "UI_Transition_Char_2", "UI_Transition_Char_3" };

    /// <summary>
    /// Seconds a pop-up stays open between its opening and closing tweens.
    /// </summary>
    public float showSecPerPopUp = 1.5f;
    /// <summary>
    /// Seconds the cover stays fully on before it starts to uncover.
    /// </summary>
    public float coveredSec = 0.5f;

    enum TransitionState {
        None,
        Covering,
        Covered,
        Uncovering
    }

    static EventPopUpController _Instance;
    List<EventPopUpClass> _popUpList = new List<EventPopUpClass>();
    EventPopUpClass _currentPopUp;
    bool _isOpeningPopUp = false;
    bool _isClosingPopUp = false;
    TransitionState _transitionState = TransitionState.None;

    /// <summary>
    /// Only one instance may live in the scene; a later one destroys its own object, so the static
    /// methods use the instance that kept it.
    /// </summary>
    void Awake() {
        if (FindObjectsOfType(typeof(EventPopUpController)).Length > 1) {
            Debug.LogWarning("More than 1 EventPopUpController");
            DestroyImmediate(this.gameObject);
            return;
        }
        _Instance = this;
    }

    // ---------------- scene transition ----------------
    public static void SceneTransition(bool showCharacter) {
        _Instance.sceneTransition(showCharacter, 0);
    }
    public static void SceneTransition(bool showCharacter, int theme) {
        _Instance.sceneTransition(showCharacter, theme);
    }
    public static bool IsInTransitioning() {
        return _Instance._transitionState != TransitionState.None;
    }

    /// <summary>
    /// The sprite is updated before the state check, so a request in any state changes the
    /// character on the cover.
    /// </summary>
    void sceneTransition(bool showCharacter, int theme) {
        updateTransitionInfo(showCharacter, theme);

        switch (_transitionState) {
            case TransitionState.None:
                transitionRoot.SetActive(true);
                coverScreen();
                break;
            case TransitionState.Uncovering:
                // Cover again, so this request gets its covered moment too.
                coverScreen();
                break;
            case TransitionState.Covered:
                // The screen is covered right now: this is the request's moment.
                if (OnTransitionShow != null) {
                    OnTransitionShow(true);
                }
                break;
            // Covering: the coming covered moment serves this request as well.
        }
    }
    void updateTransitionInfo(bool showCharacter, int theme) {
        uis_TransitionCharacter.enabled = showCharacter;
        if (showCharacter) {
            // theme indexes transitionSpriteNames, so with the four default names it must be 0 to
            // 3; other values throw.
            uis_TransitionCharacter.spriteName = transitionSpriteNames[theme];
        }
    }
    void coverScreen() {
        _transitionState = TransitionState.Covering;
        tc_Transition.Play(true);
    }
    void uncoverScreen() {
        _transitionState = TransitionState.Uncovering;
        tc_Transition.Play(false);
    }

    // Tween end callback of tc_Transition, for both directions.
    public void finishTransition() {
        // Any other state reaching this callback is ignored.
        switch (_transitionState) {
            case TransitionState.Covering:
                _transitionState = TransitionState.Covered;
                if (OnTransitionShow != null) {
                    OnTransitionShow(true);
                }
                // Uncovering starts by itself after coveredSec; a request during Covered fires
                // OnTransitionShow again but does not delay this.
                Invoke("uncoverScreen", coveredSec);
                break;
            case TransitionState.Uncovering:
                _transitionState = TransitionState.None;
                if (OnTransitionShow != null) {
                    OnTransitionShow(false);
                }
                transitionRoot.SetActive(false);
                // Pop-ups held back by the transition are tried now that the state is None.
                checkNextPopUp();
                break;
        }
    }

    // ---------------- event pop-up ----------------
    public static void ShowEventPopUp(EventPopUpClass epuc) {
        _Instance.showEventPopUp(epuc);
    }
    public static void CheckNextPopUp() {
        _Instance.checkNextPopUp();
    }

    void showEventPopUp(EventPopUpClass epuc) {
        _popUpList.Add(epuc);
        checkNextPopUp();
    }

    /// <summary>
    /// Each guard leaves the queue untouched, so the pop-up waits for a later call: the end of the
    /// shown pop-up, the end of a transition, or an outside CheckNextPopUp.
    /// </summary>
    void checkNextPopUp() {
        if (_isOpeningPopUp)
            return;
        if (_popUpList.Count < 1)
            return;
        if (GameController.SharedInstance.gameState != GameController.GameState.MainScreen)
            return;
        if (_transitionState != TransitionState.None)
            return;

        // First in, first out: the oldest queued pop-up is shown.
        _currentPopUp = _popUpList[0];
        _popUpList.RemoveAt(0);
        updatePopUpInfo();

        _isClosingPopUp = false;
        enablePopUp(true);
        animatePopUp(true);
    }
    void enablePopUp(bool b) {
        root.SetActive(b);
        // _isOpeningPopUp stays true the whole time a pop-up is open, not just while it opens,
        // which keeps a second one from starting.
        _isOpeningPopUp = b;
    }
    void animatePopUp(bool b) {
        ts_PopUp.Play(b);
        tc_PopUp.Play(b);
    }
    void updatePopUpInfo() {
        Localization l = Localization.instance;
        string type = _currentPopUp.type.ToString();

        uiL_Title.text = l.Get("event_title_" + type);
        if (_currentPopUp.type == EventPopUpType.GetOneStamp) {
            // Only GetOneStamp appends its value; for example, value 3 gives the localized text
            // followed by " 3".
            uiL_Desc.text = l.Get("event_desc_" + type) + " " + _currentPopUp.value.ToString();
        } else {
            uiL_Desc.text = l.Get("event_desc_" + type);
        }

        // A null or empty spriteName falls back to the per-type default.
        uis_Icon.spriteName = string.IsNullOrEmpty(_currentPopUp.spriteName) ? defaultSpriteName(_currentPopUp.type) : _currentPopUp.spriteName;
        uis_Icon.MakePixelPerfect();
    }
    string defaultSpriteName(EventPopUpType type) {
        switch (type) {
            case EventPopUpType.JackpotChance:
                return spriteName_JackpotChance;
            case EventPopUpType.GetJellyBean:
                return spriteName_GetJellyBean;
            case EventPopUpType.GetOneStamp:
                return spriteName_GetOneStamp;
            case EventPopUpType.GetStampCard:
                return spriteName_GetStampCard;
            case EventPopUpType.GetCostume:
                return spriteName_GetCostume;
            // Jackpot and any value outside the enum both end here.
            default:
                return spriteName_Jackpot;
        }
    }
    void closePopUp() {
        _isClosingPopUp = true;
        animatePopUp(false);
    }

    // Tween end callback of ts_PopUp, for both directions: after opening the pop-up waits its
    // display time, after closing the next one may show.
    public void finishAnimatePopUp() {
        // The same callback runs at the end of both tweens, and _isClosingPopUp tells them apart.
        // For example, the opening ends, closePopUp runs 1.5 s later by default, the reverse tween
        // ends, and this time the pop-up is hidden.
        if (!_isClosingPopUp) {
            Invoke("closePopUp", showSecPerPopUp);
            return;
        }
        _isClosingPopUp = false;
        enablePopUp(false);

        // The stamp event fires after the root is hidden and before the next pop-up is taken, so
        // listeners run while no pop-up is open.
        if (_currentPopUp.type == EventPopUpType.GetOneStamp && OnFinishShowGetStamp != null) {
            OnFinishShowGetStamp(_currentPopUp.value);
        }
        checkNextPopUp();
    }
}
