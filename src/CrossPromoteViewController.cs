/*
 * Keeps one scene instance with a pop-up root. A second instance destroys its own object in Awake.
 * The static calls report whether the pop-up is active and hide it, setting the flag to match the
 * root's active state.
 */
using UnityEngine;

public class CrossPromoteViewController : MonoBehaviour {
    public GameObject root;
    static CrossPromoteViewController _Instance;
    bool _isCrossPromoting = false;

    void Awake() {
        if (FindObjectsOfType(typeof(CrossPromoteViewController)).Length > 1) {
            Debug.LogWarning("More than 1 CrossPromoteViewController");
            DestroyImmediate(this.gameObject);
            return;
        }
        _Instance = this;
    }

    public static bool IsCrossPromoting() {
        return _Instance._isCrossPromoting;
    }
    public static void ClosePopUp() {
        _Instance.enablePopUp(false);
    }
    void enablePopUp(bool b) {
        root.SetActive(b);
        _isCrossPromoting = b;
    }
}
