/*
 * Keeps working copies of the player's power-up counts and nine jackpot flags, filled from
 * PlayerData in Start and written back by saveAll. A press on an inventory button calls
 * usePowerUp: a held item is taken off its count and its effect goes to the wall, slot machine,
 * bonus dropper or puzzle time through gameController, then a notification is posted and
 * everything is saved. Jackpot flags are written to the field and PlayerData together, and the
 * lights are redrawn after each change. Other code that raises a public count, as mission rewards
 * do, calls saveAll afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's stock of power-ups and the nine jackpot numbers (jelly beans), kept in step with
/// PlayerData.
/// </summary>
public class InventoryController : MonoBehaviour {
    /// <summary>
    /// Reached for the wall, slot machine, bonus dropper, puzzle time and notifications when an
    /// item is used.
    /// </summary>
    public GameController gameController;
    /// <summary>
    /// A list longer than nine leaves its extra lights off, since hasJackPotNumber returns false
    /// past 9.
    /// </summary>
    public List<UISprite> jackpotLights;

    /// <summary>
    /// These counts reach PlayerData only through saveAll. Values set here before Start are
    /// overwritten by the copy from PlayerData.
    /// </summary>
    public int powerUpCount_Wall_1Min;
    public int powerUpCount_Wall_3Min;
    public int powerUpCount_Spare_1Min;
    public int powerUpCount_Spare_3Min;
    public int powerUpCount_JackPotNumber;
    public int powerUpCount_Puzzles_05Min;
    public int powerUpCount_Puzzles_15Min;

    /// <summary>
    /// Number n is held while hasJackpot_n is true; hasJackPotNumber maps 1 to 9 onto these fields.
    /// </summary>
    public bool hasJackpot_1;
    public bool hasJackpot_2;
    public bool hasJackpot_3;
    public bool hasJackpot_4;
    public bool hasJackpot_5;
    public bool hasJackpot_6;
    public bool hasJackpot_7;
    public bool hasJackpot_8;
    public bool hasJackpot_9;

    /// <summary>
    /// Copies the saved state in before the first use, so the lights match the saved flags.
    /// </summary>
    void Start () {
        powerUpCount_Wall_1Min = PlayerData.powerUpCount_Wall_1Min;
        powerUpCount_Wall_3Min = PlayerData.powerUpCount_Wall_3Min;
        powerUpCount_Spare_1Min = PlayerData.powerUpCount_Spare_1Min;
        powerUpCount_Spare_3Min = PlayerData.powerUpCount_Spare_3Min;
        powerUpCount_JackPotNumber = PlayerData.powerUpCount_JackPotNumber;
        powerUpCount_Puzzles_05Min = PlayerData.powerUpCount_Puzzles_05Min;
        powerUpCount_Puzzles_15Min = PlayerData.powerUpCount_Puzzles_15Min;

        hasJackpot_1 = PlayerData.hasJackpot_1;
        hasJackpot_2 = PlayerData.hasJackpot_2;
        hasJackpot_3 = PlayerData.hasJackpot_3;
        hasJackpot_4 = PlayerData.hasJackpot_4;
        hasJackpot_5 = PlayerData.hasJackpot_5;
        hasJackpot_6 = PlayerData.hasJackpot_6;
        hasJackpot_7 = PlayerData.hasJackpot_7;
        hasJackpot_8 = PlayerData.hasJackpot_8;
        hasJackpot_9 = PlayerData.hasJackpot_9;

        SetJackpotLights();
    }

    /// <summary>
    /// A last save, for changes made since the previous saveAll.
    /// </summary>
    public void OnApplicationQuit () {
        saveAll();
    }

    /// <summary>
    /// Copies every count and flag to PlayerData, so it overwrites anything written there directly
    /// since the last copy.
    /// </summary>
    public void saveAll () {
        PlayerData.powerUpCount_Wall_1Min = powerUpCount_Wall_1Min;
        PlayerData.powerUpCount_Wall_3Min = powerUpCount_Wall_3Min;
        PlayerData.powerUpCount_Spare_1Min = powerUpCount_Spare_1Min;
        PlayerData.powerUpCount_Spare_3Min = powerUpCount_Spare_3Min;
        PlayerData.powerUpCount_JackPotNumber = powerUpCount_JackPotNumber;
        PlayerData.powerUpCount_Puzzles_05Min = powerUpCount_Puzzles_05Min;
        PlayerData.powerUpCount_Puzzles_15Min = powerUpCount_Puzzles_15Min;

        PlayerData.hasJackpot_1 = hasJackpot_1;
        PlayerData.hasJackpot_2 = hasJackpot_2;
        PlayerData.hasJackpot_3 = hasJackpot_3;
        PlayerData.hasJackpot_4 = hasJackpot_4;
        PlayerData.hasJackpot_5 = hasJackpot_5;
        PlayerData.hasJackpot_6 = hasJackpot_6;
        PlayerData.hasJackpot_7 = hasJackpot_7;
        PlayerData.hasJackpot_8 = hasJackpot_8;
        PlayerData.hasJackpot_9 = hasJackpot_9;
    }

    /// <summary>
    /// True only when all nine flags are set. usePowerUp checks this before spending a jelly bean,
    /// so addRandomJackPotNumber is never reached with nothing left to add.
    /// </summary>
    public bool hasAllJackPotNumbers () {
        return hasJackpot_1 && hasJackpot_2 && hasJackpot_3 &&
               hasJackpot_4 && hasJackpot_5 && hasJackpot_6 &&
               hasJackpot_7 && hasJackpot_8 && hasJackpot_9;
    }

    /// <summary>
    /// Writes PlayerData as well as the fields, so the cleared flags hold without a call to
    /// saveAll.
    /// </summary>
    public void clearJackPotNumbers () {
        PlayerData.hasJackpot_1 = hasJackpot_1 = false;
        PlayerData.hasJackpot_2 = hasJackpot_2 = false;
        PlayerData.hasJackpot_3 = hasJackpot_3 = false;
        PlayerData.hasJackpot_4 = hasJackpot_4 = false;
        PlayerData.hasJackpot_5 = hasJackpot_5 = false;
        PlayerData.hasJackpot_6 = hasJackpot_6 = false;
        PlayerData.hasJackpot_7 = hasJackpot_7 = false;
        PlayerData.hasJackpot_8 = hasJackpot_8 = false;
        PlayerData.hasJackpot_9 = hasJackpot_9 = false;

        SetJackpotLights();
    }

    /// <summary>
    /// Light i is shown while jackpot number i + 1 is held.
    /// </summary>
    public void SetJackpotLights () {
        // Index i is lit for number i + 1, so jackpotLights[0] follows hasJackpot_1.
        for (int i = 0; i < jackpotLights.Count; i++) {
            jackpotLights[i].enabled = hasJackPotNumber(i + 1);
        }
    }

    /// <summary>
    /// With a count of zero, or an item that has no case, nothing is used, but saveAll still runs.
    /// </summary>
    public void usePowerUp (ButtonController.InventoryButtonType item) {
        switch (item) {
            case ButtonController.InventoryButtonType.Wall1:
                if (powerUpCount_Wall_1Min > 0) {
                    powerUpCount_Wall_1Min--;
                    // Wall times are in seconds: 60 here and 180 for Wall3.
                    useWall(60);
                    gameController.gameNotifications.addNotification(GameNotificationController.notificationType.inventoryUse_wall1);
                }
                break;
            case ButtonController.InventoryButtonType.Wall3:
                if (powerUpCount_Wall_3Min > 0) {
                    powerUpCount_Wall_3Min--;
                    useWall(180);
                    gameController.gameNotifications.addNotification(GameNotificationController.notificationType.inventoryUse_wall5);
                }
                break;
            case ButtonController.InventoryButtonType.Spare1:
                if (powerUpCount_Spare_1Min > 0) {
                    powerUpCount_Spare_1Min--;
                    // Spare time is also in seconds: 60 here and 180 for Spare3.
                    gameController.slotMachine.addSpareTime(60);
                    gameController.gameNotifications.addNotification(GameNotificationController.notificationType.inventoryUse_spare1);
                }
                break;
            case ButtonController.InventoryButtonType.Spare3:
                if (powerUpCount_Spare_3Min > 0) {
                    powerUpCount_Spare_3Min--;
                    gameController.slotMachine.addSpareTime(180);
                    gameController.gameNotifications.addNotification(GameNotificationController.notificationType.inventoryUse_spare3);
                }
                break;
            case ButtonController.InventoryButtonType.JPN:
                // A jelly bean is only spent while a jackpot number is still missing.
                if (powerUpCount_JackPotNumber > 0 && !hasAllJackPotNumbers()) {
                    powerUpCount_JackPotNumber--;
                    addRandomJackPotNumber();
                    gameController.gameNotifications.addNotification(GameNotificationController.notificationType.inventoryUse_jackpotNumber);
                }
                break;
            case ButtonController.InventoryButtonType.Puzzle5:
                if (powerUpCount_Puzzles_05Min > 0) {
                    powerUpCount_Puzzles_05Min--;
                    // Adds 300 seconds of puzzle time, and Puzzle15 adds 900.
                    gameController._ExtraPuzzleTime += 300;
                    gameController.gameNotifications.addNotification(GameNotificationController.notificationType.inventoryUse_puzzle05);
                }
                break;
            case ButtonController.InventoryButtonType.Puzzle15:
                if (powerUpCount_Puzzles_15Min > 0) {
                    powerUpCount_Puzzles_15Min--;
                    gameController._ExtraPuzzleTime += 900;
                    gameController.gameNotifications.addNotification(GameNotificationController.notificationType.inventoryUse_puzzle15);
                }
                break;
        }

        // Saved at once: the button reads its new count from PlayerData.
        saveAll();
    }

    /// <summary>
    /// Using a wall while the bonus dropper still has coins to drop also marks that bonus with
    /// usedWallAtBonus.
    /// </summary>
    private void useWall (int seconds) {
        gameController.wallController.addSeconds(seconds);
        if (gameController.bonusDropper.numCoinsToDrop() > 0) {
            gameController.bonusDropper.usedWallAtBonus = true;
        }
    }

    /// <summary>
    /// Needs at least one missing number. Example: holding 1, 2 and 5 gives missing {3, 4, 6, 7, 8,
    /// 9}, and Random.Range(0, 6) picks an index from 0 to 5, so each missing number is equally
    /// likely.
    /// </summary>
    private void addRandomJackPotNumber () {
        List<int> missing = new List<int>();
        for (int number = 1; number <= 9; number++) {
            if (!hasJackPotNumber(number)) {
                missing.Add(number);
            }
        }

        // Sets the field and PlayerData in one statement, so the new number is saved right away.
        switch (missing[Random.Range(0, missing.Count)]) {
            case 1: PlayerData.hasJackpot_1 = hasJackpot_1 = true; break;
            case 2: PlayerData.hasJackpot_2 = hasJackpot_2 = true; break;
            case 3: PlayerData.hasJackpot_3 = hasJackpot_3 = true; break;
            case 4: PlayerData.hasJackpot_4 = hasJackpot_4 = true; break;
            case 5: PlayerData.hasJackpot_5 = hasJackpot_5 = true; break;
            case 6: PlayerData.hasJackpot_6 = hasJackpot_6 = true; break;
            case 7: PlayerData.hasJackpot_7 = hasJackpot_7 = true; break;
            case 8: PlayerData.hasJackpot_8 = hasJackpot_8 = true; break;
            case 9: PlayerData.hasJackpot_9 = hasJackpot_9 = true; break;
        }

        SetJackpotLights();
    }

    /// <summary>
    /// Returns false for any number outside 1 to 9.
    /// </summary>
    private bool hasJackPotNumber (int number) {
        switch (number) {
            case 1: return hasJackpot_1;
            case 2: return hasJackpot_2;
            case 3: return hasJackpot_3;
            case 4: return hasJackpot_4;
            case 5: return hasJackpot_5;
            case 6: return hasJackpot_6;
            case 7: return hasJackpot_7;
            case 8: return hasJackpot_8;
            case 9: return hasJackpot_9;
        }
        return false;
    }
}
