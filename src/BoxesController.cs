/*
 * Runs the pick-a-box jackpot round. resetBoxes gives each box a random amount and one box the
 * accumulated jackpot, and awardBox accepts only the first box tapped. Three real-time seconds
 * later, Update returns to the main screen and queues the won amount as a coin shower.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoxesController : MonoBehaviour
{
    public GameController gameController;
    public List<BoxController> boxes;
    public GameObject prefab_boxEffect;
    public UILabel labelJackPotAward;
    public GameObject go_tapToWin;

    private bool _boxAwarded = false;
    private float _winTimeOut = 0f;
    private int _amountToAward;
    private BoxController jackPotBox;
    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (_winTimeOut > 0f)
        {
            // Dividing by timeScale counts real seconds, so the three-second pause lasts the same
            // at any game speed.
            _winTimeOut -= Time.deltaTime/Time.timeScale;
            if (_winTimeOut <= 0f)
            {
                gameController.setGameState(GameController.GameState.MainScreen);
                gameController.bonusDropper.Shower(_amountToAward);
			}
        }
	}

    public void awardBox(BoxController box)
    {
        if (_boxAwarded)
        {
            return;
        }
        // Locks out further picks until resetBoxes clears it.
        _boxAwarded = true;
        box.gameObject.SetActiveRecursively(false);
        Instantiate(prefab_boxEffect, box.transform.position + (Vector3.up * 3f), Quaternion.identity);
        _winTimeOut = 3f;

        labelJackPotAward.transform.position = box.gameObject.transform.position + (Vector3.up * 4f);
        labelJackPotAward.text = box.jackPotAmount + "\r\n" + Localization.instance.Get("coins") + "!";

        FlurryController.LogEvent("Jackpot Box - Win", "amount", box.jackPotAmount.ToString());

        _amountToAward = box.jackPotAmount;

        // Only the jackpot box resets the accumulated jackpot to 500. The shower still pays
        // _amountToAward, which is the jackpot value copied into this box at reset.
        if (jackPotBox == box)
        {
            gameController.accumulatedJackPot = 500;
            labelJackPotAward.text = Localization.instance.Get("jackpot") + "!";
        }
    }

    public void resetBoxes()
    {
        _boxAwarded = false;
        bool foundJackpotBox = false;
        foreach (BoxController boxController in boxes)
        {
            boxController.gameObject.SetActiveRecursively(true);
            // The int overload of Range excludes its upper bound, so each box pays 50 to 149.
            boxController.jackPotAmount = Random.Range(50, 150);
            labelJackPotAward.text = string.Empty;
        }
        // One box of the set holds the accumulated jackpot as its amount.
        jackPotBox = boxes[Random.Range(0, boxes.Count)];
        jackPotBox.jackPotAmount = gameController.accumulatedJackPot;
        // Turning it off and then on makes its enable-time behaviour run again, even if it was
        // already active.
        go_tapToWin.SetActive(false);
        go_tapToWin.SetActive(true);
    }
}
