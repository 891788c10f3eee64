/*
 * Gives the object a random starting orientation, each Euler angle drawn between the matching min
 * and max components.
 */
using System;
using UnityEngine;

// Sets a random rotation on start
public class CFX_Demo_RandomDir : MonoBehaviour {

public Vector3 min = new Vector3(0f,0f,0f);
public Vector3 max = new Vector3(0f, 360f, 0f);

	void Start () {
		// Each axis is drawn independently with Random.Range(min, max); with the defaults x and z
		// stay 0 and only the Y angle varies over 0–360.
		transform.eulerAngles = new Vector3(UnityEngine.Random.Range(min.x, max.x), UnityEngine.Random.Range(min.y, max.y), UnityEngine.Random.Range(min.z, max.z));
}
}
