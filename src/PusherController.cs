using UnityEngine;

/// <summary>
/// The pusher slides forward (+z) from where it starts and back again, without end. Speed items
/// make it faster for a while; each extend item makes one stroke reach further.
/// </summary>
public class PusherController : MonoBehaviour {
    public float speedTime = 0;
    public int extendCount = 0;

    public float strokeLength = 4f;
    public float extendedStrokeLength = 8f;
    public float normalSpeed = 2f;
    public float fastSpeed = 5f;

    private Vector3 _startPosition;
    private float _stroke = 0;
    private float _strokeTarget;
    private bool _movingForward = true;

    void Start () {
        _startPosition = transform.localPosition;
        _strokeTarget = strokeLength;
    }

    void Update () {
        if (speedTime > 0) {
            // Counts real seconds, like the other power-up timers.
            speedTime -= Time.deltaTime/Time.timeScale;
        }

        float speed = speedTime > 0 ? fastSpeed : normalSpeed;

        if (_movingForward) {
            _stroke += speed * Time.deltaTime;
            if (_stroke >= _strokeTarget) {
                _stroke = _strokeTarget;
                _movingForward = false;
            }
        } else {
            _stroke -= speed * Time.deltaTime;
            if (_stroke <= 0) {
                _stroke = 0;
                _movingForward = true;
                // Each new stroke uses up one extend item, if any are left.
                if (extendCount > 0) {
                    extendCount--;
                    _strokeTarget = extendedStrokeLength;
                } else {
                    _strokeTarget = strokeLength;
                }
            }
        }

        transform.localPosition = _startPosition + new Vector3(0, 0, _stroke);
    }
}
