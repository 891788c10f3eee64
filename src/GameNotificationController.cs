/*
 * Shows queued game-event pop-ups one at a time. addNotification appends a type to a
 * first-in-first-out list. Whenever the display timer has run out, Update takes the oldest entry,
 * fills the heading label, description label and icon sprite for that type, and starts a
 * 2.5-second timer. While the timer runs, the panel eases toward y 300 and, in its final half
 * second, toward y -150, using unscaled time. The list and the timer are the only shared state,
 * and nothing is shown until Update runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameNotificationController : MonoBehaviour {
	/// <summary>
	/// Kinds of pop-up that can be queued. Update picks the heading, description and icon with a
	/// switch that has a case for every member. A member added without a case would still be
	/// dequeued and timed, but it would leave the previous texts and icon on screen.
	/// </summary>
	public enum notificationType {
		slots_coinShower_50,
		slots_coinShower_100,
		slots_coinShower_150,
		slots_jackpotNumber,
		slots_mysteryBox,
		slots_instantPowerUps,
		collect_instant_walls,
		collect_instant_extend,
		collect_instant_speed,
		collect_instant_shower,
		collect_instant_giant,
		collect_instant_XP15,
		collect_instant_XP30,
		collect_instant_XP50,
		collect_egg,
		award_plush_odie,
		award_plush_arlene,
		award_plush_orson,
		collect_plush_odie,
		collect_plush_arlene,
		collect_plush_orson,
		inventoryGet_wall1,
		inventoryGet_wall5,
		inventoryGet_puzzle05,
		inventoryGet_puzzle15,
		inventoryGet_jackpotNumber,
		inventoryGet_spare1,
		inventoryGet_spare3,
		inventoryUse_wall1,
		inventoryUse_wall5,
		inventoryUse_puzzle05,
		inventoryUse_puzzle15,
		inventoryUse_jackpotNumber,
		inventoryUse_spare1,
		inventoryUse_spare3,
		levelUp,
		mission_wall1,
		mission_wall3,
		mission_spare1,
		mission_spare3,
		mission_puzzle5,
		mission_puzzle15,
		mission_JPN,
		mission_plushOdie,
		mission_plushArlene,
		mission_plushOrson,
		mission_Egg,
		mission_Costume,
		mission_InstantJackPot,
		mission_Instant_Extend,
		mission_Instant_Speed,
		mission_Instant_Giant,
		mission_Instant_Wall,
		mission_Instant_Shower,
		mission_Mystery,
	};
    /// <summary>
    /// Update writes the heading into label_type, the detail line into label_desc and a sprite name
    /// into sprite_icon. Every case sets all three, so each must be assigned before a pop-up is
    /// shown.
    /// </summary>
    public UILabel label_type;
    public UILabel label_desc;
    public UISprite sprite_icon;

    /// <summary>
    /// Pending pop-ups, oldest at index 0. Duplicates are kept, and each is shown for its own full
    /// display time.
    /// </summary>
    List<notificationType> _notifications = new List<notificationType>();
    /// <summary>
    /// Seconds of display left for the current pop-up; zero or less means idle. Because it starts
    /// at 0, the first queued entry is shown on the next Update.
    /// </summary>
    float _timer = 0f;

    /// <summary>
    /// Only queues the type. The labels and position change in a later Update, after every earlier
    /// entry has had its display time. For example, with three entries added in one frame, the
    /// second and third appear about 2.5 and 5 seconds after the first.
    /// </summary>
    public void addNotification(notificationType nT) {
        _notifications.Add(nT);
    }

	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Idle branch: on the frame the timer reaches zero or below, the next entry is taken and
        // its texts are set. The panel does not move until the following frame, when the running
        // branch takes over. With an empty queue, the panel stays wherever the last pop-up left
        // it.
        if(_timer <= 0f) {
            if(_notifications.Count > 0) {
                notificationType selectedType = _notifications[0];
                // Removing from the front keeps first-in-first-out order.
                _notifications.RemoveAt(0);

                // A worked split of 2.5 seconds: for the first 2.0 seconds the timer is above 0.5
                // and the panel moves toward y 300, and for the last 0.5 seconds it moves toward y
                // -150. Changing this value changes only the first phase, because the switch point
                // stays at 0.5.
                _timer = 2.5f;

                // Every text goes through Localization.Get with an English phrase as its key. Many
                // cases share keys, so one translation entry, such as the "mission completed!"
                // heading, serves every case that uses it.
                Localization local = Localization.instance;
                switch (selectedType) {
                    // levelUp and collect_egg share the puzzle icon but use different heading and
                    // description keys. mission_Egg, further down, shows the same description as
                    // levelUp under the mission heading.
                    case notificationType.levelUp:
                        label_type.text = local.Get("level up!");
                        label_desc.text = local.Get("puzzle capsule awarded!");
                        sprite_icon.spriteName = "UI_Icon_Powerup_Puzzle";
                        break;
                    case notificationType.collect_egg:
                        label_type.text = local.Get("puzzle capsule!");
                        label_desc.text = local.Get("puzzle piece collected!");
                        sprite_icon.spriteName = "UI_Icon_Powerup_Puzzle";
                        break;
                    // The three coin-shower cases differ only in the amount inside the description
                    // key, and they share the heading and icon. A new amount therefore needs a new
                    // member, a new case and a new translation entry.
                    case notificationType.slots_coinShower_50:
                        label_type.text = local.Get("coin shower!");
                        label_desc.text = local.Get("you won 50 coins!");
                        sprite_icon.spriteName = "UI_Icon_Powerup_CoinShower";
                        break;
                    case notificationType.slots_coinShower_100:
                        label_type.text = local.Get("coin shower!");
                        label_desc.text = local.Get("you won 100 coins!");
                        sprite_icon.spriteName = "UI_Icon_Powerup_CoinShower";
                        break;
                    case notificationType.slots_coinShower_150:
                        label_type.text = local.Get("coin shower!");
                        label_desc.text = local.Get("you won 150 coins!");
                        sprite_icon.spriteName = "UI_Icon_Powerup_CoinShower";
                        break;
                    // The JackpotNumber icon goes with "jelly bean" texts here and in the
                    // inventory and mission_JPN cases. mission_InstantJackPot shows a jelly-bean
                    // text with the generic item icon instead.
                    case notificationType.slots_jackpotNumber:
                        label_type.text = local.Get("jelly bean!");
                        label_desc.text = local.Get("jelly bean awarded!");
                        sprite_icon.spriteName = "UI_Icon_Powerup_JackpotNumber";
                        break;
                    case notificationType.slots_mysteryBox:
                        label_type.text = local.Get("mystery box!");
                        label_desc.text = local.Get("mystery box awarded!");
                        sprite_icon.spriteName = "UI_Icon_MysteryBox";
                        break;
                    // The generic UI_Icon_Item sprite is used here and also by mission_Costume and
                    // mission_InstantJackPot.
                    case notificationType.slots_instantPowerUps:
                        label_type.text = local.Get("instant power ups!");
                        label_desc.text = local.Get("instant power ups awarded!");
                        sprite_icon.spriteName = "UI_Icon_Item";
                        break;
                    // Each collect_instant case below has a mission_Instant twin with the same
                    // description key and icon under the "mission completed!" heading. Changing
                    // one power-up's text or icon means editing both cases.
                    case notificationType.collect_instant_extend:
                        label_type.text = local.Get("instant power ups!");
                        label_desc.text = local.Get("pusher extender!");
                        sprite_icon.spriteName = "UI_Icon_Powerup_PusherExtend";
                        break;
                    case notificationType.collect_instant_giant:
                        label_type.text = local.Get("instant power ups!");
                        label_desc.text = local.Get("giant coin awarded!");
                        sprite_icon.spriteName = "UI_Icon_Powerup_GiantCoin";
                        break;
                    // This shower text carries a fixed 20 coins and is separate from the 50, 100
                    // and 150 keys of the slot coin showers, though all of them use the CoinShower
                    // icon.
                    case notificationType.collect_instant_shower:
                        label_type.text = local.Get("instant power ups!");
                        label_desc.text = local.Get("you won 20 coins!");
                        sprite_icon.spriteName = "UI_Icon_Powerup_CoinShower";
                        break;
                    case notificationType.collect_instant_speed:
                        label_type.text = local.Get("instant power ups!");
                        label_desc.text = local.Get("pusher speed!");
                        sprite_icon.spriteName = "UI_Icon_Powerup_PusherSpeedUp";
                        break;
                    // The cases follow a different order from the enum, and switch order has no
                    // effect on which case runs.
                    case notificationType.collect_instant_walls:
                        label_type.text = local.Get("instant power ups!");
                        label_desc.text = local.Get("walls up (+15 sec)!");
                        sprite_icon.spriteName = "UI_Icon_Powerup_Wall";
                        break;
                    // The three XP cases share the heading. The amount lives only in the
                    // description key, and each amount has its own icon.
                    case notificationType.collect_instant_XP15:
                        label_type.text = local.Get("instant power ups!");
                        label_desc.text = local.Get("XP bonus! (+15)");
                        sprite_icon.spriteName = "UI_Icon_Pizza";
                        break;
                    case notificationType.collect_instant_XP30:
                        label_type.text = local.Get("instant power ups!");
                        label_desc.text = local.Get("XP bonus! (+30)");
                        sprite_icon.spriteName = "UI_Icon_Hotdog";
                        break;
                    case notificationType.collect_instant_XP50:
                        label_type.text = local.Get("instant power ups!");
                        label_desc.text = local.Get("XP bonus! (+50)");
                        sprite_icon.spriteName = "UI_Icon_Burger";
                        break;
                    // Inventory cases come in get and use pairs with the same heading and icon.
                    // Only the description ending differs: "collected!" or "used!".
                    case notificationType.inventoryGet_wall1:
                        label_type.text = local.Get("inventory item!");
                        label_desc.text = local.Get("walls (1 min) collected!");
                        sprite_icon.spriteName = "UI_Icon_Powerup_Wall_1min";
                        break;
                    // inventoryGet_wall5 shows the 3-minute wall text and icon, as do
                    // inventoryUse_wall5 and mission_wall3, so the number in a member name need
                    // not match the duration displayed.
                    case notificationType.inventoryGet_wall5:
                        label_type.text = local.Get("inventory item!");
                        label_desc.text = local.Get("walls (3 min) collected!");
                        sprite_icon.spriteName = "UI_Icon_Powerup_Wall_3min";
                        break;
                    case notificationType.inventoryGet_spare1:
                        label_type.text = local.Get("inventory item!");
                        label_desc.text = local.Get("spare (1 min) collected!");
                        sprite_icon.spriteName = "UI_Icon_SpareSlot_1min";
                        break;
                    case notificationType.inventoryGet_spare3:
                        label_type.text = local.Get("inventory item!");
                        label_desc.text = local.Get("spare (3 min) collected!");
                        sprite_icon.spriteName = "UI_Icon_SpareSlot_3min";
                        break;
                    // The 5-minute puzzle members are named puzzle05 here and puzzle5 in the
                    // mission cases. Both map to the same description key and icon.
                    case notificationType.inventoryGet_puzzle05:
                        label_type.text = local.Get("inventory item!");
                        label_desc.text = local.Get("extra puzzle (5 min) collected!");
                        sprite_icon.spriteName = "UI_Icon_Powerup_Puzzle_5min";
                        break;
                    case notificationType.inventoryGet_puzzle15:
                        label_type.text = local.Get("inventory item!");
                        label_desc.text = local.Get("extra puzzle (15 min) collected!");
                        sprite_icon.spriteName = "UI_Icon_Powerup_Puzzle_15min";
                        break;
                    case notificationType.inventoryGet_jackpotNumber:
                        label_type.text = local.Get("inventory item!");
                        label_desc.text = local.Get("jelly bean collected!");
                        sprite_icon.spriteName = "UI_Icon_Powerup_JackpotNumber";
                        break;
                    case notificationType.inventoryUse_wall1:
                        label_type.text = local.Get("inventory item!");
                        label_desc.text = local.Get("walls (1 min) used!");
                        sprite_icon.spriteName = "UI_Icon_Powerup_Wall_1min";
                        break;
                    case notificationType.inventoryUse_wall5:
                        label_type.text = local.Get("inventory item!");
                        label_desc.text = local.Get("walls (3 min) used!");
                        sprite_icon.spriteName = "UI_Icon_Powerup_Wall_3min";
                        break;
                    case notificationType.inventoryUse_spare1:
                        label_type.text = local.Get("inventory item!");
                        label_desc.text = local.Get("spare (1 min) used!");
                        sprite_icon.spriteName = "UI_Icon_SpareSlot_1min";
                        break;
                    case notificationType.inventoryUse_spare3:
                        label_type.text = local.Get("inventory item!");
                        label_desc.text = local.Get("spare (3 min) used!");
                        sprite_icon.spriteName = "UI_Icon_SpareSlot_3min";
                        break;
                    case notificationType.inventoryUse_puzzle05:
                        label_type.text = local.Get("inventory item!");
                        label_desc.text = local.Get("extra puzzle (5 min) used!");
                        sprite_icon.spriteName = "UI_Icon_Powerup_Puzzle_5min";
                        break;
                    case notificationType.inventoryUse_puzzle15:
                        label_type.text = local.Get("inventory item!");
                        label_desc.text = local.Get("extra puzzle (15 min) used!");
                        sprite_icon.spriteName = "UI_Icon_Powerup_Puzzle_15min";
                        break;
                    case notificationType.inventoryUse_jackpotNumber:
                        label_type.text = local.Get("inventory item!");
                        label_desc.text = local.Get("jelly bean used!");
                        sprite_icon.spriteName = "UI_Icon_Powerup_JackpotNumber";
                        break;
                    // Each award_plush case and its collect_plush counterpart below set identical
                    // keys and icon, so the two members cannot be told apart on screen. The
                    // matching mission_plush case changes only the heading.
                    case notificationType.award_plush_odie:
                        label_type.text = local.Get("plush doll!");
                        label_desc.text = local.Get("odie plush awarded!");
                        sprite_icon.spriteName = "UI_Icon_Odie";
                        break;
                    case notificationType.award_plush_arlene:
                        label_type.text = local.Get("plush doll!");
                        label_desc.text = local.Get("arlene plush awarded!");
                        sprite_icon.spriteName = "UI_Icon_Arlene";
                        break;
                    case notificationType.award_plush_orson:
                        label_type.text = local.Get("plush doll!");
                        label_desc.text = local.Get("orson plush awarded!");
                        sprite_icon.spriteName = "UI_Icon_Orson";
                        break;
                    case notificationType.collect_plush_odie:
                        label_type.text = local.Get("plush doll!");
                        label_desc.text = local.Get("odie plush awarded!");
                        sprite_icon.spriteName = "UI_Icon_Odie";
                        break;
                    case notificationType.collect_plush_arlene:
                        label_type.text = local.Get("plush doll!");
                        label_desc.text = local.Get("arlene plush awarded!");
                        sprite_icon.spriteName = "UI_Icon_Arlene";
                        break;
                    case notificationType.collect_plush_orson:
                        label_type.text = local.Get("plush doll!");
                        label_desc.text = local.Get("orson plush awarded!");
                        sprite_icon.spriteName = "UI_Icon_Orson";
                        break;
                    // The mission cases for walls, spares, puzzles and mission_JPN reuse the
                    // "collected!" description keys of the inventoryGet cases, so those
                    // translations are shared.
                    case notificationType.mission_wall1:
                        label_type.text = local.Get("mission completed!");
                        label_desc.text = local.Get("walls (1 min) collected!");
                        sprite_icon.spriteName = "UI_Icon_Powerup_Wall_1min";
                        break;
                    case notificationType.mission_wall3:
                        label_type.text = local.Get("mission completed!");
                        label_desc.text = local.Get("walls (3 min) collected!");
                        sprite_icon.spriteName = "UI_Icon_Powerup_Wall_3min";
                        break;
                    case notificationType.mission_spare1:
                        label_type.text = local.Get("mission completed!");
                        label_desc.text = local.Get("spare (1 min) collected!");
                        sprite_icon.spriteName = "UI_Icon_SpareSlot_1min";
                        break;
                    case notificationType.mission_spare3:
                        label_type.text = local.Get("mission completed!");
                        label_desc.text = local.Get("spare (3 min) collected!");
                        sprite_icon.spriteName = "UI_Icon_SpareSlot_3min";
                        break;
                    case notificationType.mission_puzzle5:
                        label_type.text = local.Get("mission completed!");
                        label_desc.text = local.Get("extra puzzle (5 min) collected!");
                        sprite_icon.spriteName = "UI_Icon_Powerup_Puzzle_5min";
                        break;
                    case notificationType.mission_puzzle15:
                        label_type.text = local.Get("mission completed!");
                        label_desc.text = local.Get("extra puzzle (15 min) collected!");
                        sprite_icon.spriteName = "UI_Icon_Powerup_Puzzle_15min";
                        break;
                    case notificationType.mission_JPN:
                        label_type.text = local.Get("mission completed!");
                        label_desc.text = local.Get("jelly bean collected!");
                        sprite_icon.spriteName = "UI_Icon_Powerup_JackpotNumber";
                        break;
                    // mission_Costume has no icon of its own and uses the generic item sprite.
                    case notificationType.mission_Costume:
                        label_type.text = local.Get("mission completed!");
                        label_desc.text = local.Get("costume awarded!");
                        sprite_icon.spriteName = "UI_Icon_Item";
                        break;
                    case notificationType.mission_InstantJackPot:
                        label_type.text = local.Get("mission completed!");
                        label_desc.text = local.Get("jelly bean awarded!");
                        sprite_icon.spriteName = "UI_Icon_Item";
                        break;
                    case notificationType.mission_Egg:
                        label_type.text = local.Get("mission completed!");
                        label_desc.text = local.Get("puzzle capsule awarded!");
                        sprite_icon.spriteName = "UI_Icon_Powerup_Puzzle";
                        break;
                    // The mystery box text and icon match slots_mysteryBox apart from the heading.
                    case notificationType.mission_Mystery:
                        label_type.text = local.Get("mission completed!");
                        label_desc.text = local.Get("mystery box awarded!");
                        sprite_icon.spriteName = "UI_Icon_MysteryBox";
                        break;
                    case notificationType.mission_Instant_Extend:
                         label_type.text = local.Get("mission completed!");
                        label_desc.text = local.Get("pusher extender!");
                        sprite_icon.spriteName = "UI_Icon_Powerup_PusherExtend";
                        break;
                    case notificationType.mission_Instant_Giant:
                        label_type.text = local.Get("mission completed!");
                        label_desc.text = local.Get("giant coin awarded!");
                        sprite_icon.spriteName = "UI_Icon_Powerup_GiantCoin";
                        break;
                    case notificationType.mission_Instant_Shower:
                        label_type.text = local.Get("mission completed!");
                        label_desc.text = local.Get("you won 20 coins!");
                        sprite_icon.spriteName = "UI_Icon_Powerup_CoinShower";
                        break;
                    case notificationType.mission_Instant_Speed:
                        label_type.text = local.Get("mission completed!");
                        label_desc.text = local.Get("pusher speed!");
                        sprite_icon.spriteName = "UI_Icon_Powerup_PusherSpeedUp";
                        break;
                    case notificationType.mission_Instant_Wall:
                        label_type.text = local.Get("mission completed!");
                        label_desc.text = local.Get("walls up (+15 sec)!");
                        sprite_icon.spriteName = "UI_Icon_Powerup_Wall";
                        break;
                    case notificationType.mission_plushOdie:
                        label_type.text = local.Get("mission completed!");
                        label_desc.text = local.Get("odie plush awarded!");
                        sprite_icon.spriteName = "UI_Icon_Odie";
                        break;
                    case notificationType.mission_plushArlene:
                        label_type.text = local.Get("mission completed!");
                        label_desc.text = local.Get("arlene plush awarded!");
                        sprite_icon.spriteName = "UI_Icon_Arlene";
                        break;
                    case notificationType.mission_plushOrson:
                        label_type.text = local.Get("mission completed!");
                        label_desc.text = local.Get("orson plush awarded!");
                        sprite_icon.spriteName = "UI_Icon_Orson";
                        break;
                }
            }
        } else {
            // Running branch: dividing by timeScale turns the scaled deltaTime back into real
            // seconds, so the 2.5 seconds and the easing speed hold when the game is slowed. For
            // example, at 60 fps with timeScale 0.5, deltaTime is about 0.0083, and the timer
            // still drops by about 0.0167 per frame.
            _timer -= Time.deltaTime / Time.timeScale;

            // Both phases ease with a factor of 10 times the real frame time, so at 60 fps each
            // frame closes about a sixth of the remaining distance. After the 2.0-second rise the
            // panel is practically at y 300, and the 0.5-second drop leaves under 1 percent of the
            // gap. Vector3.Lerp clamps the factor to 1, so a frame longer than 0.1 seconds jumps
            // straight to the target. x and z are always set to 0.
            if(_timer > 0.5f)
                transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(0f, 300f, 0f), Time.deltaTime / Time.timeScale * 10);
            else
                transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(0f, -150f, 0f), Time.deltaTime / Time.timeScale * 10);
        }
	}
}
