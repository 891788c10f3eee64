/*
 * Drives the wall power-up. addSeconds extends a countdown, and Update eases the wall toward the
 * up position while time remains, otherwise back down. setWallMode activates exactly one of the
 * four wall sets.
 */
using UnityEngine;

public class WallController : MonoBehaviour {
	
	//===================================================================================
	// STATIC
	//===================================================================================
	public enum wallMode
	{
		Normal = 0,
		Odie = 1,
		Arlene = 2,
		Orson = 3

	}
	
	
	public GameController gameController;
	Vector3 POS_DOWN = new Vector3(0,-32,0);
	Vector3 POS_UP = new Vector3(0,0,0);
	public GameObject walls_Normal;
	public GameObject walls_Odie;
	public GameObject walls_Arlene;
	public GameObject walls_Orson;
	
	float _wallUpTime = 0;
	public float wallUpTime
	{
		get { return _wallUpTime; }
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (_wallUpTime > 0)
		{
			// Dividing by timeScale turns scaled frame time back into real time, so slow motion
			// does not stretch the wall's duration.
			_wallUpTime -= Time.deltaTime/Time.timeScale;
		}
		if (_wallUpTime > 0)
		{
			// Using deltaTime as the Lerp factor moves a fraction of the remaining distance each
			// frame, an ease-out that approaches the target without landing on it exactly.
			this.gameObject.transform.position = Vector3.Lerp(transform.position, POS_UP, Time.deltaTime);
		}else
		{
			this.gameObject.transform.position = Vector3.Lerp(transform.position, POS_DOWN, Time.deltaTime);
			// This is called on every frame the timer is out, not once.
			gameController.showWallPromotion();
		}
	}

	public void addSeconds (int seconds) {
		_wallUpTime += seconds;
		// Zero or negative amounts still change the timer but are not logged.
		if (seconds > 0) {
			FlurryController.LogEvent("Powerup - Wall - Activated");
		}
	}

	public void setWallMode (wallMode mode)
	{
		walls_Normal.SetActiveRecursively(mode == wallMode.Normal);
		walls_Odie.SetActiveRecursively(mode == wallMode.Odie);
		walls_Arlene.SetActiveRecursively(mode == wallMode.Arlene);
		walls_Orson.SetActiveRecursively(mode == wallMode.Orson);

	}
}
