/*
 * Draws one costume slot: it loads the costume texture by sprite index and shows the slot as
 * owned, next to unlock, or hidden. It redraws on every game-state change, and also when
 * CostumeController assigns costumeInfo and then calls gameStateChange. The state-change handler
 * is added in Start and removed in OnDestroy.
 */
using System;
using UnityEngine;

public class CostumeButtonController : MonoBehaviour
{
    public CostumeController.CostumeInfo costumeInfo;
    public CostumeController.CostumeMode costumeMode;
    public CostumeController costumeController;

    private UISprite _spriteCostume;
    public UISprite _spritePanel;
    public UISprite _stampA;
    public UISprite _stampB;
    public UILabel _labelCards;
    public UILabel _labelGotIt;
    public UITexture _UIT_Costume;
    public UITexture _uissQuestionMark;

    public Color labelColorOn;
    public Color labelColorOff;

    // Use this for initialization
    void Start()
    {
        // The event is static, so the matching removal in OnDestroy is what stops a destroyed
        // button from still being called.
        GameController.GameStateChanged += gameStateChange;

    }

    void OnDestroy()
    {
        GameController.GameStateChanged -= gameStateChange;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void gameStateChange()
    {
        refreshButton();
    }

    private void refreshButton()
    {
        // A slot with no costume assigned keeps whatever it last showed.
        if (costumeInfo == null) return;
        // The texture is loaded from Costume/UI_Costume_ plus spriteIndex, for example
        // UI_Costume_3 for index 3.
        _UIT_Costume.material.mainTexture = (Texture)Resources.Load("Costume/UI_Costume_" + costumeInfo.spriteIndex);

        _UIT_Costume.enabled = false;
        _UIT_Costume.enabled = true;

        string txt = null;




        // An owned costume shows "got it" and hides the card count, stamps and question mark.
        if (costumeInfo.unlocked)
        {

            _UIT_Costume.color = Color.white;

            _spritePanel.color = Color.white;

            _labelCards.color = labelColorOn;

            _uissQuestionMark.transform.gameObject.SetActiveRecursively(false);
            _labelGotIt.transform.gameObject.SetActiveRecursively(true);
            _labelCards.transform.gameObject.SetActiveRecursively(false);
            _stampA.transform.gameObject.SetActiveRecursively(false);
            _stampB.transform.gameObject.SetActiveRecursively(false);



        }
        else
        {


            // "Next" means the first locked costume of this button's mode; IndexOf finds this
            // entry in the controller's list by reference.
            if (costumeController.isNext((costumeController.costumeInfo.IndexOf(costumeInfo)), costumeMode))
            {

                _UIT_Costume.color = Color.white;
                _spritePanel.color = Color.white;
                _labelCards.color = labelColorOn;

                // Shows the number of stamp cards needed, for example "x3".
                txt = "x" + costumeInfo.stampCardsRequired.ToString();

                _uissQuestionMark.transform.gameObject.SetActiveRecursively(false);
                _labelGotIt.transform.gameObject.SetActiveRecursively(false);
                _labelCards.transform.gameObject.SetActiveRecursively(true);
                _stampA.transform.gameObject.SetActiveRecursively(true);
                _stampB.transform.gameObject.SetActiveRecursively(true);

            }
            else
            {

                // Locked and not next: drawn as a half-transparent black silhouette with a
                // question mark and "x?".
                _UIT_Costume.color = new Color(0, 0, 0, 0.5f);
                _spritePanel.color = new Color(0, 0, 0, 0.5f);
                _labelCards.color = labelColorOff;
                txt = "x?";

                _uissQuestionMark.transform.gameObject.SetActiveRecursively(true);
                _labelGotIt.transform.gameObject.SetActiveRecursively(false);
                _labelCards.transform.gameObject.SetActiveRecursively(true);
                _stampA.transform.gameObject.SetActiveRecursively(true);
                _stampB.transform.gameObject.SetActiveRecursively(true);

            }
        }

        _labelCards.text = txt;

    }
}
