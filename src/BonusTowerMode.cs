/*
 * Pickup that, for OnTimeActivityTime seconds, repeatedly finds colliders on layer 15 within 200
 * units and broadcasts a mode change to them. It then sends TurnToMainMode to the colliders from
 * the last sweep. CareModeAll takes precedence over ManualAimingMode, and with neither set Pick
 * only strips the components. Nothing in this class destroys the object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BonusTowerMode : MonoBehaviour {

	public bool OnTime;
	public float OnTimeActivityTime;

	public bool CareModeAll;
	public bool ManualAimingMode;

	public BonusTowerMode()
	{
		OnTimeActivityTime = 5;
	}

	public void Start()
	{
		Vector3 pos = transform.position;
		pos.y += 1;
		transform.position = pos;
	}

	public IEnumerator Pick()
	{
		Destroy((BonusBahaviourLifetime)GetComponent(typeof(BonusBahaviourLifetime)));
		Destroy((BonusBehaviourRotation)GetComponent(typeof(BonusBehaviourRotation)));
		Destroy(gameObject.renderer);

		float startToChangeMode = Time.time;
		int towersLayer;
		Collider[] towers;

		if(CareModeAll)
		{
			startToChangeMode = Time.time;
			while(true)
			{
				// The mask has only bit 15 set, so OverlapSphere returns colliders on layer 15
				// alone.
				towersLayer = 1 << 15;
				towers = Physics.OverlapSphere(transform.position, 200, towersLayer);
				foreach (Collider tower in towers) 
				{
				        tower.gameObject.BroadcastMessage("TurnModeToCare", false, SendMessageOptions.DontRequireReceiver);
				}

				yield return new WaitForSeconds (2);

				// The check follows each 2-second wait, so with the default 5 seconds broadcasts
				// go out at 0, 2 and 4 seconds and the loop ends at about 6.
				if(!(Time.time < startToChangeMode + OnTimeActivityTime))
					break;
			}
			
			// The restore reaches only the colliders found by the final sweep.
			foreach (Collider tower in towers) 
			{
				tower.gameObject.BroadcastMessage("TurnToMainMode", SendMessageOptions.DontRequireReceiver);
			}
			
			yield break;
		}
		else
		if(ManualAimingMode)
		{
			startToChangeMode = Time.time;

			while(true)
			{
				towersLayer = 1 << 15;
				towers = Physics.OverlapSphere(transform.position, 200, towersLayer);
				foreach (Collider tower in towers) 
				{
				        tower.gameObject.BroadcastMessage("TurnModeToFollowPlayerAim", SendMessageOptions.DontRequireReceiver);
				}

				yield return new WaitForSeconds (2);
				
				if(!(Time.time < startToChangeMode + OnTimeActivityTime))
					break;
			}
			
			foreach (Collider tower in towers) 
			{
				tower.gameObject.BroadcastMessage("TurnToMainMode", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.CompareTag("Player"))
		{
			Destroy(GetComponent<BoxCollider>());
			StartCoroutine(Pick());
		}
	}
}
