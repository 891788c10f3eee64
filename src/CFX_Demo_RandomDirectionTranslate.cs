/*
 * Moves the object every frame along a direction randomized once in Start, optionally also
 * drifting by Physics.gravity.
 */
using System;
using UnityEngine;


public class CFX_Demo_RandomDirectionTranslate : MonoBehaviour {

public float speed = 30f;
public Vector3 baseDir = Vector3.zero;
public Vector3 axis = Vector3.forward;
public bool gravity = false;

private Vector3 dir;
	
	void	Start () {

		// All three random components are non-negative, so the normalized vector always points
		// into the positive octant before masking.
		dir = new Vector3(UnityEngine.Random.Range(0f, 360f), UnityEngine.Random.Range(0f, 360f), UnityEngine.Random.Range(0f, 360f)).normalized;
		
		// Component-wise scaling by axis masks the direction; with the default forward axis only z
		// survives, e.g. (0.4, 0.7, 0.6) becomes (0, 0, 0.6).
		dir.Scale(axis);
		
		// Added after normalizing and scaling, so baseDir also changes the move speed, not just
		// its heading.
		dir += baseDir;
	}
	
	void	Update () {
		
		// Translate with no Space argument moves in the object's local space, so its own rotation
		// changes the world direction.
		transform.Translate(dir * speed * Time.deltaTime);
		
		// Adds a constant per-frame displacement of gravity * deltaTime, a steady velocity rather
		// than an accelerating fall.
		if (gravity) transform.Translate((Physics.gravity) * Time.deltaTime);
		
		}
}
