using UnityEngine;
using System;

public class csCountDown : MonoBehaviour
{
public const long TicksPerDay = 864000000000;
public const long TicksPerHour = 36000000000;
public const long TicksPerMinute = 600000000;
public const long TicksPerSecond = 10000000;
public const long TicksPerMillSec = 10000;

private string countDown = string.Empty;

    // Use this for initialization
    void Start()
    {
		
	}
	
    // Update is called once per frame
    void Update()
    {
		// The target date (of unspecified kind, compared with the local DateTime.Now) is rebuilt
		// from its own tick count, which gives the same value.
		DateTime launchDate = new DateTime(2013,1,1);
		long longtemp = launchDate.Ticks;
		launchDate = new DateTime(longtemp);
		
		DateTime now = DateTime.Now;
		
		// Positive before the target date and negative afterwards. After the date every field
		// is zero or negative, because the integer division truncates before Floor.
		long ticksLeft = launchDate.Ticks - now.Ticks;
	     
		// Each step takes whole units and keeps the remainder, e.g. 1 day 2 h 3 min 4 s splits
		// into 1, 2, 3, 4.
		long numOfDays   = (long)Math.Floor((double)(ticksLeft / TicksPerDay));   ticksLeft -= numOfDays   * TicksPerDay;
		long numOfHours  = (long)Math.Floor((double)(ticksLeft / TicksPerHour));  ticksLeft -= numOfHours  * TicksPerHour;
		long numOfMins   = (long)Math.Floor((double)(ticksLeft / TicksPerMinute)); ticksLeft -= numOfMins   * TicksPerMinute;
		long numOfSecs   = (long)Math.Floor((double)(ticksLeft / TicksPerSecond)); ticksLeft -= numOfSecs   * TicksPerSecond;
		
        countDown = string.Format("{0} Days, {1} Hours, {2} Minutes, {3} Seconds " + "til launch.", numOfDays, numOfHours, numOfMins, numOfSecs);
        
    }

    void OnGUI()
    {
        // This changes the shared skin's Label style, so every GUI label drawn after this is
        // centred as well.
        GUIStyle style = GUI.skin.GetStyle("Label");
        style.alignment = TextAnchor.MiddleCenter;
        // Draws a 200x100 box centred on the screen.
        GUI.Label(new Rect((Screen.width/2) - 100,(Screen.height/2) - 50,200,100), countDown,style);
     
    }

}
