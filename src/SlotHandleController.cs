/*
 * Turns a press on the slot handle into a spin: the first hit picks a weighted random result,
 * starts slotWheel with it, and animates the handle down and back up. _handleState moves from 0 to
 * 1, 2 and then 3, and nothing in this class sets it back to 0, so the handle spins once unless
 * the public field is reset.
 */
using UnityEngine;

public class SlotHandleController : MonoBehaviour {
	public SlotWheelJackPot slotWheel;
	public int _handleState = 0;
	private float _handleTimeOut = 0;
	
	public AudioClip audio_slotSpin;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(touchDetected() && _handleState == 0){
			SFXController.PlayOneShot(audio_slotSpin);
			_handleState = 1;
			_handleTimeOut = 1f;
			// The odds are cumulative: 50% Win100, 25% Win200, 10% Win300, 10% Win500 and 5%
			// jackpot. For example, 0.9 is above 0.85 and at most 0.95, so it gives Win500.
			float _rand = Random.value;
			if(_rand <= 0.5f){
				slotWheel.StartSpin(SlotWheelJackPot.SlotValue.Win100);
			}else if(_rand <= 0.75f){
				slotWheel.StartSpin(SlotWheelJackPot.SlotValue.Win200);
			}else if(_rand <= 0.85f){
				slotWheel.StartSpin(SlotWheelJackPot.SlotValue.Win300);
			}else if(_rand <= 0.95f){
				slotWheel.StartSpin(SlotWheelJackPot.SlotValue.Win500);
			}else{
				slotWheel.StartSpin(SlotWheelJackPot.SlotValue.WinJackPot);
			}
			
		}
		
		if(_handleState == 1){
			transform.rotation = Quaternion.Lerp( transform.rotation, Quaternion.Euler(90,0,0), Time.deltaTime*5);
			// Dividing by timeScale makes the countdown follow real time, and the factor of 2
			// makes this pull phase last about half a second. The return phase below lasts about
			// one second, while both rotation lerps use scaled time.
			_handleTimeOut -= Time.deltaTime/Time.timeScale * 2;
			if(_handleTimeOut <= 0){
				_handleState = 2;
				_handleTimeOut = 1f;
			}
		}
		
		if(_handleState == 2){
			transform.rotation = Quaternion.Lerp( transform.rotation, Quaternion.Euler(0,0,0), Time.deltaTime);
			_handleTimeOut -= Time.deltaTime/Time.timeScale;
			if(_handleTimeOut <= 0){
				_handleState = 3;
				_handleTimeOut = 0;
			}
		}
	}
	
	bool touchDetected(){
		RaycastHit hit;
		hit = new RaycastHit();
		
		// Default ray straight along +Z from the camera. It is used when no mouse or touch
		// platform matches or no finger is down; a hit there is no pull.
		Ray ray = new Ray(Camera.main.transform.position,Vector3.forward);
		
		if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer){
			float mouse_xPos = Input.mousePosition.x;
			float mouse_yPos = Input.mousePosition.y;
			ray = Camera.main.ScreenPointToRay( new Vector3(mouse_xPos, mouse_yPos, 0) );
		}else if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer){
			//Touch ==============================================================================================
			if(Input.touchCount>0) {				
				Vector3 touchPos= new Vector3(Input.GetTouch(0).position.x,Input.GetTouch(0).position.y, 0);
				ray = Camera.main.ScreenPointToRay(touchPos);
			}
		}
		
		// The match is made by GameObject name, so the handle needs a collider with a rigidbody
		// and a name that no other hittable object shares.
		if( Physics.Raycast(ray, out hit, Mathf.Infinity) && hit.rigidbody!=null 
		&& hit.rigidbody.gameObject.name == transform.gameObject.name){
			if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer){
				// Desktop counts only the frame the button goes down, while touch accepts any
				// finger that is down. The state-0 check in Update keeps a held finger from
				// starting more spins.
				if(Input.GetMouseButtonDown(0)){
					return true;
				}else{
					return false;
				}
			}else{
				return Input.touchCount > 0;
			}
		}
		return false;
	}
}
