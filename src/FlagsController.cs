using UnityEngine;
using System.Collections.Generic;

public class FlagsController : MonoBehaviour {

	public SlotMachine slotMachine;
	public List<Transform> flagTransforms;
	public List<MeshRenderer> flagRenderers;

	public Material matNormal;
	public Material matOdie;
	public Material matArlene;
	public Material matOrson;

	/// <summary>
	/// Indexed in step with flagTransforms; positions are captured once in Start.
	/// </summary>
	private List<Vector3> _origPos;

	// Use this for initialization
	void Start () {
		_origPos = new List<Vector3>();
		foreach(Transform flagTransform in flagTransforms) {
			_origPos.Add(flagTransform.position);
		}
	}
	
	// Update is called once per frame
	void Update () {

		for(int i = 0; i < flagTransforms.Count; i++) {

			Vector3 newPos = _origPos[i];
			// Flag i stays up only while credits exceed i, so 3 credits raise flags 0 to 2.
			if(slotMachine._credits>i) {} else {
				newPos.y -= 2.5f;
			}

			// Eases by five times the frame time of the remaining distance each frame, so flags approach
			// but never snap; at 60 fps each frame moves about 8% of the gap.
			flagTransforms[i].position = Vector3.Lerp(flagTransforms[i].position, newPos, Time.deltaTime*5f);
		}

	}

	public void setMaterial(WallController.wallMode mode) {
		// A mode matching no branch leaves null assigned.
		Material mat = null;
		if(mode==WallController.wallMode.Normal) {
			mat = matNormal;
		}
		if(mode==WallController.wallMode.Odie) {
			mat = matOdie;
		}
		if(mode==WallController.wallMode.Arlene) {
			mat = matArlene;
		}
		if(mode==WallController.wallMode.Orson) {
			mat = matOrson;
		}

		for(int i = 0; i < flagTransforms.Count; i++)
		flagRenderers[i].renderer.material = mat;
	}

}
