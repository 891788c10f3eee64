/*
 * Relays TutorialController.OnFinishTutorial into the parameterless OnFinishTutorialToNextStep,
 * but only for the eight named tutorials; any other name is ignored. The subscription runs from
 * Awake to OnDestroy, so the relay works only while this component exists.
 */
using UnityEngine;
using System.Collections.Generic;

// 教學需要監聽特定教學的步驟切換
public class TutorialListener : MonoBehaviour {
	public static System.Action OnFinishTutorialToNextStep;
	static Dictionary<string, int> bc;

	// Use this for initialization
	void Awake () {
		addListener();
	}

	private void addListener () {
		TutorialController.OnFinishTutorial += onFinishTutorial;
	}

	private void removeListener () {
		TutorialController.OnFinishTutorial -= onFinishTutorial;
	}

	void OnDestroy () {
		removeListener();
	}

	private void onFinishTutorial (string tutorialName) {
		// Names must match tutorialName exactly. Every listed case does the same thing, so a
		// tutorial is relayed only if its name appears here.
		switch (tutorialName) {
		case "TapToDropCoin":
			if (OnFinishTutorialToNextStep != null) {
				OnFinishTutorialToNextStep();
			}
			break;
		case "Missions":
			if (OnFinishTutorialToNextStep != null) {
				OnFinishTutorialToNextStep();
			}
			break;
		case "JellyBean":
			if (OnFinishTutorialToNextStep != null) {
				OnFinishTutorialToNextStep();
			}
			break;
		case "MysteryBox":
			if (OnFinishTutorialToNextStep != null) {
				OnFinishTutorialToNextStep();
			}
			break;
		case "Pizza":
			if (OnFinishTutorialToNextStep != null) {
				OnFinishTutorialToNextStep();
			}
			break;
		case "Puzzle":
			if (OnFinishTutorialToNextStep != null) {
				OnFinishTutorialToNextStep();
			}
			break;
		case "Doll":
			if (OnFinishTutorialToNextStep != null) {
				OnFinishTutorialToNextStep();
			}
			break;
		case "ExtendPusher":
			if (OnFinishTutorialToNextStep != null) {
				OnFinishTutorialToNextStep();
			}
			break;
		}
	}
}
