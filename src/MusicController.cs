/*
 * Chooses a background clip from musicMode every frame and crossfades to it. While the current
 * clip differs from the chosen one, the volume eases toward 0, and once it is at or below 0.05 the
 * new clip is swapped in and started. When the clip matches, the volume eases back toward 0.5 and
 * playback restarts if it stopped. Update does nothing until enableBGM(true) is called, which also
 * sets the volume on as_BGM.
 */
using UnityEngine;

public class MusicController : MonoBehaviour
{
    public AudioClip music_Normal;
    public AudioClip music_Odie;
    public AudioClip music_Arlene;
    public AudioClip music_Orson;
    public AudioClip music_Jackpot;
    public AudioClip music_JackpotTapBox;
    public AudioClip music_JackpotSlot;
    /// <summary>
    /// Update reads this every frame, so changing it from elsewhere is enough to switch tracks.
    /// </summary>
    public MusicMode musicMode = MusicMode.Normal;
    /// <summary>
    /// Only enableBGM sets this gate; it starts false.
    /// </summary>
    bool _canPlayBGM = false;

    public AudioSource as_BGM;

    public enum MusicMode
    {
        Normal,
        Odie,
        Arlene,
        Orson,
        Jackpot,
        JackpotTapBox,
        JackpotSlot
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (!_canPlayBGM)
            return;
        AudioClip ac = null;
        switch (musicMode)
        {
            case MusicMode.Normal:
                ac = music_Normal;
                break;
            case MusicMode.Odie:
                ac = music_Odie;
                break;
            case MusicMode.Arlene:
                ac = music_Arlene;
                break;
            case MusicMode.Orson:
                ac = music_Orson;
                break;
            case MusicMode.Jackpot:
                ac = music_Jackpot;
                break;
            case MusicMode.JackpotTapBox:
                ac = music_JackpotTapBox;
                break;
            case MusicMode.JackpotSlot:
                ac = music_JackpotSlot;
                break;
            default:
                break;
        }
        // The clip is never swapped at full volume: the old clip fades out over several frames
        // first, then the new one fades in through the else branch.
        if (audio.clip != ac)
        {
            if (audio.volume > 0.05f)
            {
                // Lerp by Time.deltaTime closes a fraction of the gap each frame; at 60 fps from
                // 0.5 it drops about 1/60 of the remaining amount, so it never reaches 0 exactly,
                // hence the 0.05 cutoff.
                audio.volume = Mathf.Lerp(audio.volume, 0, Time.deltaTime);
            }
            else {
                // If the chosen field is unassigned, ac is null and the clip becomes null.
                audio.clip = ac;
                audio.Play();
            }
        }
        else
        {
            audio.volume = Mathf.Lerp(audio.volume, 0.5f, Time.deltaTime);
            if (!audio.isPlaying)
            {
                audio.Play();
            }
        }
    }

    /// <summary>
    /// Sets the gate and writes the volume directly on as_BGM, without easing.
    /// </summary>
    public void enableBGM(bool b)
    {
        _canPlayBGM = b;
        if (b)
        {
            as_BGM.volume = 0.5f;
        }
        else
        {
            as_BGM.volume = 0f;
        }
    }
}
