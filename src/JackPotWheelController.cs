using UnityEngine;

/// <summary>
/// The jackpot wheel: once it is Ready on the wheel screen, a tap spins it; it slows down over
/// spinTime seconds and then sends the player to the box game or the jackpot slot, half and half.
/// </summary>
public class JackPotWheelController : MonoBehaviour {
    public enum jackPotWheelState {
        Ready,
        Spinning,
        Stopped
    }

    public GameController gameController;
    public jackPotWheelState spinState = jackPotWheelState.Stopped;

    public float spinTime = 4f;
    // Degrees per second at the start of a spin.
    public float spinSpeed = 720f;

    public AudioClip audio_spin;

    private float _spinTimeOut = 0;

    void Update () {
        if (gameController.gameState == GameController.GameState.JackPotWheel &&
            spinState == jackPotWheelState.Ready && touchDetected()) {
            startSpin();
        }

        if (spinState == jackPotWheelState.Spinning) {
            _spinTimeOut -= Time.deltaTime;
            // The speed falls off evenly to nothing at the end of the spin.
            float slowDown = _spinTimeOut > 0 ? _spinTimeOut / spinTime : 0;
            transform.Rotate(Vector3.forward * spinSpeed * slowDown * Time.deltaTime);
            if (_spinTimeOut <= 0) {
                stopSpin();
            }
        }
    }

    private void startSpin () {
        spinState = jackPotWheelState.Spinning;
        _spinTimeOut = spinTime;

        SFXController.PlayOneShot(audio_spin);
        FlurryController.LogEvent("Jackpot Wheel - Spin");
        gameController.characterController.playLookAtJackpotWheel();
    }

    private void stopSpin () {
        spinState = jackPotWheelState.Stopped;
        gameController.characterController.playAfterJackPotWheel();

        if (Random.value < 0.5f) {
            FlurryController.LogEvent("Jackpot Wheel - Result", "type", "Box");
            gameController.setGameState(GameController.GameState.JackPotBox);
        } else {
            FlurryController.LogEvent("Jackpot Wheel - Result", "type", "Slot");
            gameController.setGameState(GameController.GameState.JackPotSlot);
        }
    }

    bool touchDetected () {
        RaycastHit hit;
        hit = new RaycastHit();

        Ray ray = new Ray(Camera.main.transform.position, Vector3.forward);

        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer) {
            float mouse_xPos = Input.mousePosition.x;
            float mouse_yPos = Input.mousePosition.y;
            ray = Camera.main.ScreenPointToRay(new Vector3(mouse_xPos, mouse_yPos, 0));
        } else if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
            if (Input.touchCount > 0) {
                Vector3 touchPos = new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0);
                ray = Camera.main.ScreenPointToRay(touchPos);
            }
        }

        // The wheel is matched by name, so no other rigidbody may share it.
        if (Physics.Raycast(ray, out hit, Mathf.Infinity) && hit.rigidbody != null
            && hit.rigidbody.gameObject.name == transform.gameObject.name) {
            if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer) {
                return Input.GetMouseButtonDown(0);
            }
            return true;
        }
        return false;
    }
}
