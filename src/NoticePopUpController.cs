/*
 * Shows queued notices one at a time in a single pop-up. ShowNoticePopUp appends to _noticeList
 * and opens the pop-up with the first entry, unless the offline regeneration pop-up is open. In
 * that case the queue waits until that dialog's close event runs createNoticePopUp again. Pressing
 * OK removes the front notice and plays the close tweens. finishAnimateClosePopUp then either
 * shows the next notice or hides the root and raises OnNoticeClose. The static methods go through
 * _Instance, which Awake sets.
 */
using UnityEngine;
using System.Collections.Generic;

public class NoticePopUpController : MonoBehaviour
{
    public static System.Action OnNoticeClose;
    #region child element
    public GameObject root;
    public TweenScale ts_PopUp;
    public TweenColor tc_PopUp;
    public UILabel uiL_Title;
    public UILabel uiL_Desc;
    #endregion
    static NoticePopUpController _Instance;
    bool _isOpeningPopUp = false;
    bool _isClosingPopUp = false;

    public List<NoticePopUpInfo> _noticeList = new List<NoticePopUpInfo>();
    void Awake()
    {
        // Extra instances destroy themselves, so the static calls reach the first instance.
        if (FindObjectsOfType(typeof(NoticePopUpController)).Length > 1)
        {
            Debug.LogWarning("More than 1 NoticePopUpController");
            DestroyImmediate(this.gameObject);
            return;
        }
        _Instance = this;
        addListener();
    }
    void addListener()
    {
        OfflineRegenViewController.OnOfflineRegenDialogClose += onOfflineRegenDialogClose;
    }
    void removeListener()
    {
        OfflineRegenViewController.OnOfflineRegenDialogClose -= onOfflineRegenDialogClose;
    }
    void OnDestroy()
    {
        removeListener();
    }

    void onOfflineRegenDialogClose()
    {
        createNoticePopUp();
    }

    public static void ShowNoticePopUp(NoticePopUpInfo npui)
    {
        _Instance.showNoticePopUp(npui);
    }
    void showNoticePopUp(NoticePopUpInfo npui)
    {
        _noticeList.Add(npui);
        // If a notice is already showing, _noticeList[0] is still that notice, so the labels keep
        // the same text and the new entry waits its turn while the open tweens replay.
        createNoticePopUp();
    }

    void createNoticePopUp()
    {
        if (OfflineRegenViewController.IsOfflineRegenPopUp())
            return;

        if (_noticeList.Count < 1)
            return;

        updatePopUpInfo();

        enablePopUp(true);
        animatePopUp(true);
        animatePopUpBG(true);
    }
    void enablePopUp(bool b)
    {
        root.SetActive(b);
        _isOpeningPopUp = b;
    }
    void animatePopUp(bool b)
    {
        ts_PopUp.Play(b);
    }
    void animatePopUpBG(bool b)
    {
        tc_PopUp.Play(b);
    }
    void updatePopUpInfo()
    {
        uiL_Title.text = _noticeList[0].title;
        uiL_Desc.text = _noticeList[0].desc;
    }

    public void clicked(NoticePopUpButtonType npubt)
    {
        switch (npubt)
        {
            case NoticePopUpButtonType.OK:
                closePopUp();
                break;
        }
    }
    void closePopUp()
    {
        // The flag stops a second tap during the close animation from removing another notice;
        // finishAnimateClosePopUp clears it.
        if (_noticeList.Count > 0 && !_isClosingPopUp)
        {
            _isClosingPopUp = true;
            // Removing the notice now lets finishAnimateClosePopUp see what is left: with two
            // queued, the count becomes 1 after OK and the next notice opens instead of the pop-up
            // hiding.
            _noticeList.RemoveAt(0);
            animatePopUp(false);
            animatePopUpBG(false);
        }
    }
    public void finishAnimateClosePopUp()
    {
        _isClosingPopUp = false;
        if (_noticeList.Count > 0)
        {
            createNoticePopUp();
            return;
        }
        enablePopUp(false);
        if (OnNoticeClose != null)
        {
            OnNoticeClose();
        }
    }
    public static bool IsNoticePopUp()
    {
        // Stays true from opening until the last notice is hidden, including while close tweens
        // play.
        return _Instance._isOpeningPopUp;
    }
}
public class NoticePopUpInfo {
    public string title;
    public string desc;

    public NoticePopUpInfo(string title, string desc) {
        this.title = title;
        this.desc = desc;
    }
}
