/*
 * Drives a character's legacy Animation so it reacts to the board. Start subscribes to
 * coin-removal and slot-machine events, sets each clip list's looping, speed and layer, and starts
 * the table-watching idle; the event handlers react only while the game is on the main screen.
 * Looping idles run on layer 1 and one-shot happy, sad and slot clips on layer 2, so when a
 * one-shot ends, the idle underneath shows again. Index fields pick reserved clips out of the
 * lists, and random picks avoid the reserved happy and sad ones.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharController : MonoBehaviour
{
    public GameController gameController;
    public Animation animationController;
    public List<AnimationClip> clipsIdle;
    public List<AnimationClip> clipsHappy;
    public List<AnimationClip> clipsSad;
    public List<AnimationClip> clipsSlot;

    /// <summary>
    /// Indices into clipsIdle; each must be within that list's range, or the CrossFade lookups
    /// throw.
    /// </summary>
    public int idle_watchTable;
    public int idle_watchSlots;

    public int sad_noSlotWin;

    public int happy_jackPot;

    public bool titleMode = false;
    // Use this for initialization
    void Start ()
    {
        // These events are static, so the handlers stay registered until unHook runs, at the
        // latest when this object is destroyed.
        DropPoolProfile.CoinKilled += CoinDestroyedEvent;
        SlotMachine.SlotMachineEvent += SlotMachineEvent;
        ConfigureAnimations();
        playSpecificAnimation(clipsIdle, idle_watchTable, true);
    }

    // Update is called once per frame
    void Update()
    {
        // About a 0.5% chance each frame, which at 60 frames per second plays a happy clip roughly
        // every three seconds on the title screen.
        if (titleMode && Random.Range(0f, 1f) > 0.995f)
        {
            playRandomAnimation(clipsHappy, true);
        }
    }

    void OnDestroy()
    {
        unHook();
    }

    public void unHook()
    {
        DropPoolProfile.CoinKilled -= CoinDestroyedEvent;
        SlotMachine.SlotMachineEvent -= SlotMachineEvent;
    }

    public void CoinDestroyedEvent(KillerMode killerMode, CoinController cC)
    {
        if (gameController.gameState == GameController.GameState.MainScreen)
        {
            switch (killerMode)
            {
                case KillerMode.CollectCoin:
                    playRandomAnimation(clipsHappy, true);
                    break;
                case KillerMode.KillCoin:
                    // force is false, so a sad clip never interrupts a happy or sad clip already
                    // playing, while a collected coin always tries to play a happy one.
                    playRandomAnimation(clipsSad, false);
                    break;
                // Slot starts are handled by SlotMachineEvent, which switches to the slot-watching
                // idle.
                case KillerMode.StartSlotMachineL:
                case KillerMode.StartSlotMachineR:
                    break;
                default:
                    break;
            }
        }
    }


    public void SlotMachineEvent(SlotMachine.SlotMachineState state)
    {
        if (gameController.gameState == GameController.GameState.MainScreen)
        {
            switch (state)
            {
                case SlotMachine.SlotMachineState.Started:
                    animationController.CrossFade(clipsIdle[idle_watchSlots].name);
                    break;
                case SlotMachine.SlotMachineState.NoWin:
                    animationController.CrossFade(clipsIdle[idle_watchTable].name);
                    break;
                case SlotMachine.SlotMachineState.NearWin:
                    animationController.CrossFade(clipsIdle[idle_watchTable].name);
                    // Near misses play the reserved sad clip that random picks exclude.
                    playSpecificAnimation(clipsSad, sad_noSlotWin, true);
                    break;
                case SlotMachine.SlotMachineState.Win:
                    animationController.CrossFade(clipsIdle[idle_watchTable].name);
                    playRandomAnimation(clipsHappy, true);
                    break;
            }
        }
    }

    public void playSuperHappy()
    {
        animationController.CrossFade(clipsHappy[happy_jackPot].name);
    }

    public void PlayHappy()
    {
        animationController.CrossFade(clipsIdle[idle_watchTable].name);
        playRandomAnimation(clipsHappy, true);
    }

    public void playLookAtJackpotWheel()
    {
        animationController.CrossFade(clipsIdle[idle_watchSlots].name);
    }

    public void playAfterJackPotWheel()
    {
        animationController.CrossFade(clipsIdle[idle_watchTable].name);
        playRandomAnimation(clipsHappy, true);
    }

    public void playSlotsAnim(int index){
        animationController.CrossFade(clipsSlot[index].name);
    }

    void ConfigureAnimations()
    {
        foreach (AnimationClip clip in clipsIdle)
        {
            animationController[clip.name].wrapMode = WrapMode.Loop;
            // Speed is divided by timeScale once, at Start, so the clips play at real-time speed:
            // at timeScale 2, a speed of 0.5 cancels the doubling. A later timeScale change is not
            // compensated.
            animationController[clip.name].speed = 1f / Time.timeScale;
            // Higher layers take precedence, so a one-shot on layer 2 covers the layer-1 idle
            // while it plays.
            animationController[clip.name].layer = 1;
        }
        foreach (AnimationClip clip in clipsHappy)
        {
            animationController[clip.name].wrapMode = WrapMode.Once;
            animationController[clip.name].speed = 1f / Time.timeScale;
            animationController[clip.name].layer = 2;
        }
        foreach (AnimationClip clip in clipsSad)
        {
            animationController[clip.name].wrapMode = WrapMode.Once;
            animationController[clip.name].speed = 1f / Time.timeScale;
            animationController[clip.name].layer = 2;
        }
        foreach (AnimationClip clip in clipsSlot)
        {
            animationController[clip.name].wrapMode = WrapMode.Once;
            animationController[clip.name].speed = 1f / Time.timeScale;
            animationController[clip.name].layer = 2;
        }
    }

    public void playRandomAnimation(List<AnimationClip> anims, bool force)
    {
        playAnimation(getRandomAnimation(anims), force);
    }

    public void playSpecificAnimation(List<AnimationClip> anims, int index, bool force)
    {
        playAnimation(anims[index].name, force);
    }

    public void playAnimation(string clipName, bool force)
    {
        if (!force)
        {
            foreach (AnimationClip cClip in clipsHappy)
            {
                if (animationController.IsPlaying(cClip.name))
                {
                    return;
                }
            }
            foreach (AnimationClip cClip in clipsSad)
            {
                if (animationController.IsPlaying(cClip.name))
                {
                    return;
                }
            }
        }
        // Even a forced happy clip waits if any happy clip is already playing. The test is whether
        // the clip name contains "happy", so clip naming matters here.
        if (clipName.Contains("happy"))
        {
            foreach (AnimationClip cClip in clipsHappy)
            {
                if (animationController.IsPlaying(cClip.name))
                {
                    return;
                }
            }
        }
        // CrossFade fades out other clips on the same layer, so a new one-shot replaces the
        // current one-shot but leaves the layer-1 idle in place.
        animationController.CrossFade(clipName);
    }
    string getRandomAnimation(List<AnimationClip> anims)
    {
        // Lists must be non-empty: Range(0, 0) returns 0, and the index then throws.
        int rnd = Random.Range(0, anims.Count);
        // Lists are compared by reference, so only the clipsSad and clipsHappy fields themselves
        // trigger the exclusion.
        if (anims == clipsSad && rnd == sad_noSlotWin)
        {
            // A reserved index is replaced by 0, so clip 0 is picked twice as often: with five
            // happy clips and happy_jackPot at 3, index 0 has a 2 in 5 chance. If the reserved
            // index is itself 0, it still plays.
            rnd = 0;
        }
        if (anims == clipsHappy && rnd == happy_jackPot)
        {
            rnd = 0;
        }
        return anims[rnd].name;
    }
}
