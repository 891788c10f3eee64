// Stand-in for NGUI's tweens: a behaviour that runs its factor over `duration`; Play(true) toward the
// end, Play(false) toward the start. On arriving it disables itself and sends `callWhenFinished` to
// `eventReceiver` once; a tween already at the end it is played toward arrives on the next frame and
// sends it too, as NGUI does.
using UnityEngine;

public class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;

	float mFactor = 0f;
	bool mForward = true;

	public void Play(bool forward)
	{
		mForward = forward;
		enabled = true;
	}

	public void Reset()
	{
		mFactor = 0f;
	}

	void Update()
	{
		float delta = duration > 0f ? Time.deltaTime / duration : 1f;
		mFactor = Mathf.Clamp01(mFactor + (mForward ? delta : -delta));
		if (mForward ? mFactor < 1f : mFactor > 0f) return;
		enabled = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, this);
	}
}

public class TweenScale : UITweener
{
}

public class TweenColor : UITweener
{
}

public class TweenTransform : UITweener
{
}
