/*
 * A tappable box that hands itself to its BoxesController to be awarded when the player clicks or
 * touches it. Update polls touchDetected every frame, which raycasts from the pointer and matches
 * the hit against this object by name.
 */
using UnityEngine;

public class BoxController : MonoBehaviour
{


    public BoxesController boxesController;
    public GameObject specialEffect;
    /// <summary>
    /// Coin amount this box pays; BoxesController rewrites it on each reset.
    /// </summary>
    public int jackPotAmount;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // This can fire on many frames in a row, but awardBox ignores every call after the first
        // award.
        if (touchDetected())
        {
            boxesController.awardBox(this);
        }
    }

    bool touchDetected()
    {
        RaycastHit hit = new RaycastHit();

        // Fallback ray pointing straight ahead from the camera, used when no pointer position is
        // read.
        Ray ray = new Ray(Camera.main.transform.position, Vector3.forward);

        if (Application.platform == RuntimePlatform.OSXEditor ||
           Application.platform == RuntimePlatform.WindowsEditor ||
           Application.platform == RuntimePlatform.WindowsPlayer)
        {

            float x = Input.mousePosition.x;
            float y = Input.mousePosition.y;
            ray = Camera.main.ScreenPointToRay(new Vector3(x, y, 0));
        }

        else if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {

            if (Input.touchCount > 0)
            {

                Vector3 tempTouchPosition = new Vector3((Input.GetTouch(0).position.x), (Input.GetTouch(0).position.y), 0);
                ray = Camera.main.ScreenPointToRay(tempTouchPosition);



            }
        }
        if (Physics.Raycast(ray, out hit, Mathf.Infinity))
        {
            if (hit.rigidbody != null)
            {

                // Matching is by name rather than by object, so any box with the same name also
                // counts as this one.
                if (hit.rigidbody.gameObject.name == this.transform.gameObject.name)
                {
                    if (Application.platform == RuntimePlatform.OSXEditor ||
                        Application.platform == RuntimePlatform.WindowsEditor ||
                        Application.platform == RuntimePlatform.WindowsPlayer)
                    {
                        // On desktop only the frame the button goes down counts, so hovering does
                        // not award. On mobile, any frame with a touch over the box counts.
                        if (Input.GetMouseButtonDown(0))
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    return true;
                }
            }
        }
        return false;
    }
}
