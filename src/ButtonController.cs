/*
 * Routes a UI button click to one game action chosen in the inspector. OnClick first drops the
 * click whenever a blocking popup, dialog, tutorial or help page is up. It then switches on
 * buttonAction to change the game state, scroll or sell in a panel, toggle a setting, use an
 * inventory power-up or open a link. After a power-up is used, refreshUI rewrites the quantity
 * label from the player's stored count.
 */
using UnityEngine;
using System.Collections;

public class ButtonController : MonoBehaviour
{
    /// <summary>
    /// Unity stores enum fields as their integer value, so inserting or reordering ButtonAction
    /// members changes what already-configured buttons do.
    /// </summary>
    public ButtonAction buttonAction;
    /// <summary>
    /// Read only when buttonAction is UseInventoryItem.
    /// </summary>
    public InventoryButtonType inventoryItem;
    /// <summary>
    /// Optional; refreshUI skips the update when it is null.
    /// </summary>
    public UILabel quantityLabel;
    public GameController gameController;

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// No code in this class calls it; it is found by name as a click handler, so renaming it
    /// disconnects the button.
    /// </summary>
    void OnClick()
    {
        // Any single open overlay is enough to ignore the click, so a button under a popup or
        // tutorial cannot act.
        if (NoticePopUpController.IsNoticePopUp()) { return; }
        if (QuitGameDialogController.IsInQuitDialog()) { return; }
        if (EventPopUpController.IsInTransitioning()) return;
        if (TutorialController.IsInTutorial(true)) return;
        if (RatingViewController.IsRatingPopUp()) return;
        if (CrossPromoteViewController.IsCrossPromoting()) return;
        if (HelpPageController.IsInHelpPage()) return;
        if (PromotionViewController.IsPromotionPopUp()) return;
        if (OfflineRegenViewController.IsOfflineRegenPopUp()) return;
        switch (buttonAction)
        {
            case ButtonAction.ReturnMainGame:
                gameController.setGameState(GameController.GameState.MainScreen);
                break;
            case ButtonAction.ShowCollections:
                gameController.setGameState(GameController.GameState.Collections);
                break;
            case ButtonAction.ShowMissions:
                gameController.setGameState(GameController.GameState.Missions);
                break;
            case ButtonAction.ShowDolls:
                gameController.setGameState(GameController.GameState.Dolls);
                break;
            case ButtonAction.ShowStore:
                gameController.setGameState(GameController.GameState.Store);
                break;
            case ButtonAction.ShowStamps:
                gameController.setGameState(GameController.GameState.Stamps);
                break;
            case ButtonAction.ShowOptions:
                gameController.setGameState(GameController.GameState.Options);
                break;
            case ButtonAction.ShowDressUp:
                gameController.setGameState(GameController.GameState.DressUp);
                break;
            case ButtonAction.UseInventoryItem:
                {
                    // The label refresh runs after the use, so it shows the count once the
                    // power-up has been spent.
                    gameController.inventoryController.usePowerUp(inventoryItem);
                    refreshUI();
                    break;
                }
            case ButtonAction.Puzzle_ScrollLeft:
                gameController.puzzleController.DisplayedPuzzleIndex--;
                break;
            case ButtonAction.Puzzle_ScrollRight:
                gameController.puzzleController.DisplayedPuzzleIndex++;
                break;
            case ButtonAction.Puzzle_Sell:
                gameController.puzzleController.sellPuzzle();
                break;
            case ButtonAction.Costume_ScrollRight:
                gameController.costumes.ScrollRight();
                break;
            case ButtonAction.Costume_ScrollLeft:
                gameController.costumes.ScrollLeft();
                break;
            case ButtonAction.Stamp_ScrollLeft:
                gameController.stamps.scrollCostumeLeft();
                break;
            case ButtonAction.Stamp_ScrollRight:
                gameController.stamps.scrollCostumeRight();
                break;

			case ButtonAction.ShowChestPanel:
                gameController.enableSubPanel(true);
                break;
            case ButtonAction.HideChestPanel:
                gameController.enableSubPanel(false);
                break;
            case ButtonAction.ToggleBGM:
                gameController.toggleBGM();
                break;
            case ButtonAction.ToggleSFX:
                gameController.toggleSFX();
                break;
            case ButtonAction.HelpPage:
                HelpPageController.OpenHelpPage();
                break;
            case ButtonAction.Support:
                Debug.Log("clicked Support");
                // Only reports a named app event; no screen is opened here.
                Muneris.AppEvent.AppEvents.Report("customersupport");
                break;
            case ButtonAction.PrivacyPolicy:
                // The link is read from the current app config at click time.
                Application.OpenURL(AppConfigController.GetCurrentAppConfig().privacyPolicyLink);
                break;
            case ButtonAction.Notification:
                gameController.toggleNotification();
                break;
            case ButtonAction.CrossPromotion:
                // Remote key-value settings. The link opens only when the crosspromotion1 key
                // exists; otherwise the click does nothing.
                System.Collections.Hashtable cargo = Muneris.Muneris.Instance.GetCargo();
                if (cargo.Contains("crosspromotion1"))
                {
                    Application.OpenURL(cargo["crosspromotion1"].ToString());
                }
                break;
            // Covers members with no case, including ButtonController, which does nothing.
            default:
                break;
        }
    }    

    void refreshUI()
    {
        if (quantityLabel != null)
        {
            if (buttonAction == ButtonAction.UseInventoryItem)
            {
                switch (inventoryItem)
                {
                    case InventoryButtonType.Wall1:
                        // D2 pads to at least two digits, so 3 shows as 03, while a count of 100
                        // keeps all three digits.
                        quantityLabel.text = PlayerData.powerUpCount_Wall_1Min.ToString("D2");
                        break;
                    case InventoryButtonType.Spare1:
                        quantityLabel.text = PlayerData.powerUpCount_Spare_1Min.ToString("D2");
                        break;
                    case InventoryButtonType.JPN:
                        quantityLabel.text = PlayerData.powerUpCount_JackPotNumber.ToString("D2");
                        break;
                    // Wall3, Spare3 and the puzzle items leave the label unchanged.
                    default:
                        break;
                }
            }
        }
    }

    public enum ButtonAction
    {
        UseInventoryItem,
        ShowMissions,
        ShowDolls,
        ShowStore,
        ShowCollections,
        ShowStamps,
        ShowDressUp,
        ButtonController,
        ReturnMainGame,
        Puzzle_Sell,
        Puzzle_ScrollLeft,
        Puzzle_ScrollRight,
        Costume_ScrollLeft,
        Costume_ScrollRight,
        Stamp_ScrollLeft,
        Stamp_ScrollRight,
        ShowChestPanel,
        HideChestPanel,
        ToggleBGM,
        ShowOptions,
        ToggleSFX,
        HelpPage,
        Support,
        PrivacyPolicy,
        Notification,
        CrossPromotion
    }
    /// <summary>
    /// This enum is also stored as integers in the inspector, so its member order matters in the
    /// same way.
    /// </summary>
    public enum InventoryButtonType
    {
        Wall1,
        Wall3,
        Spare1,
        Spare3,
        JPN,
        Puzzle5,
        Puzzle15
    }
}
