using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
	// If true, the object will be deactivated (to be easily reused in a pool)
	// If false, the object will be permanentley destructed.
	public bool OnlyDeactivate;

	// Removes itself once the particle system is done; runs again each time a pooled copy is reactivated.
	void OnEnable()
	{
		// Check periodically whether the particle system is still alive.
		StartCoroutine("CheckIfAlive");
	}

	IEnumerator CheckIfAlive()
	{
		while (true)
		{
			// Checked every half second, so removal can come up to 0.5 s after the particles end.
			yield return new WaitForSeconds(0.5f);
	
			// Passing true also waits for child particle systems.
			if (!GetComponent<ParticleSystem>().IsAlive(true))
			{
				if (OnlyDeactivate)
				{
					this.gameObject.SetActiveRecursively(false);
				}
				else
				{
					GameObject.Destroy(this.gameObject);
				}
				break;
			}
		}
	}
}
