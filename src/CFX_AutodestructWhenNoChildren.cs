/*
 * Destroys its own GameObject as soon as it has no child transforms.
 */
using UnityEngine;

/// <summary>
/// Checks every frame, so removal happens on the first frame the last child is gone; an object that
/// starts with no children is removed on its first Update.
/// </summary>
public class CFX_AutodestructWhenNoChildren : MonoBehaviour {
	
	void Update ()
	{
		if (transform.GetChildCount() == 0)
		{
			GameObject.Destroy(this.gameObject);
		}
	}
}
