using UnityEngine;

/// <summary>
/// Shows the average of the per-frame rates over each interval, updated every updateInterval
/// seconds.
/// </summary>
public class HUDFPS : MonoBehaviour
{
	public UILabel label;
	public float updateInterval = 0.5f;
	
	private float accum   = 0f;
	private int   frames  = 0;
	private float timeleft = 0f;
	
	void Start()
	{
		timeleft = updateInterval;	
	}
	
	void Update()
	{
		timeleft -= Time.deltaTime;
		// timeScale/deltaTime undoes the scaling in deltaTime, so the reading is the real frame rate
		// whatever the game speed, e.g. 60 at 60 fps with timeScale 0.5.
		accum += Time.timeScale / Time.deltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			float fps = accum / frames;
			string format = System.String.Format("{0:F2} FPS",fps);
			
			label.text = format;
			
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}
}
