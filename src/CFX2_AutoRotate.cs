using UnityEngine;

// Rotates continuously by the specified speed per axis.
public class CFX2_AutoRotate : MonoBehaviour 
{
    /// <summary>
    /// Degrees per second for each axis. The default is 40 about local Y.
    /// </summary>
    public Vector3 speed = new Vector3(0f, 40f, 0f);

    void Start()
    {  
    }

    void Update()
    {
        transform.Rotate(speed * Time.deltaTime);
    }
}
