using UnityEngine;

/// <summary>
/// Start-screen button: a click or touch on this object's rigidbody opens the main screen.
/// </summary>
public class StartButtonController : MonoBehaviour 
{
	public GameController gameController;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		Vector3 touchPos = Vector3.zero;
		if(touchDetected(ref touchPos))
		{
			gameController.setGameState(GameController.GameState.MainScreen);
		}
	}
	
	bool touchDetected(ref Vector3 touchPos)
	{	
		RaycastHit hitInfo;
		hitInfo = new RaycastHit();
		
		// This default ray is used only if neither platform branch below replaces it, for example
		// on mobile with no touch; a hit on it does not count.
		Ray touchRay = new Ray(Camera.main.transform.position, Vector3.forward);
		
		if(Application.platform == RuntimePlatform.OSXEditor 
			|| Application.platform == RuntimePlatform.WindowsEditor 
			|| Application.platform == RuntimePlatform.WindowsPlayer) 
		{	
			float touchX = Input.mousePosition.x;
			float touchY = Input.mousePosition.y;
			
			touchRay = Camera.main.ScreenPointToRay(new Vector3(touchX, touchY, 0));
		}
		else if(Application.platform == RuntimePlatform.Android 
			|| Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if(Input.touchCount > 0)
			{
				Vector3 tap = new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0);
				touchRay = Camera.main.ScreenPointToRay(tap);
			}
		}

		bool didTouch = Physics.Raycast(touchRay, out hitInfo, Mathf.Infinity);
		if(didTouch)
		{
			// Matched by GameObject name, so any rigidbody whose object shares this name counts as
			// the button.
			if(hitInfo.rigidbody != null && hitInfo.rigidbody.gameObject.name == transform.gameObject.name)
			{
				touchPos = hitInfo.point;
				
				if(Application.platform == RuntimePlatform.OSXEditor 
					|| Application.platform == RuntimePlatform.WindowsEditor 
					|| Application.platform == RuntimePlatform.WindowsPlayer)
				{
					// On desktop the ray follows the mouse every frame, so a press is required as
					// well; on mobile any touch on the button counts.
					if(Input.GetMouseButtonDown(0))
					{
						return true;
					}
					
					return false;
				}
				
				return Input.touchCount > 0;
			}
		}
		
		return false;
	}
}
