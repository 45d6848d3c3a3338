using UnityEngine;

/// <summary>
/// Deals damageValue on first contact with a matching object, then again every deltaTime seconds
/// while that same object stays in contact. Only one object is tracked at a time.
/// </summary>
[System.Serializable]
public class Trip : MonoBehaviour {
     //the tag of the gameobject to search for
	public string aimTag = "Player";
	
	//the layer of the gameobject to search for
	public int aimLayer = 13;
	
	//whether or not the script should search for the gameobject by tag or by name
	public bool checkByName;
	
	//the name of the gameobject to search for, if checkByName is true
	public string aimName = string.Empty;
	
	//whether or not the current gameobject has a collider with Is Trigger enabled; if set to false, the regular OnCollisionEnter(),
	//OnCollisionStay() and OnCollisionExit() functions will be called
	public bool isTrigger = true;
	
	//the value to apply as damage
	public float damageValue = 15.0f;
	
	//the delta time between applying two Damages (if being constantly in contact with the harmful object)
	public float deltaTime = 1.3f;
	
	private Collider otherCollider;
	private GameObject trippedObject; //will be set as null if there's nothing stuck with the harmful object, or will contain the gameobject that is in contact with the harmful object	
	/// <summary>
	/// Starts at -1 so no interval is pending before the first contact; each hit pushes it to
	/// Time.time + deltaTime.
	/// </summary>
	private float nextApplyDamage = -1.0f;
	
	//whether to spawn objectToInstance when contact begins
	public bool instantiateObjectOnEnter = false;
	public GameObject objectToInstance;
	
	void Awake() {
		// Forces the collider's trigger flag to match isTrigger, so only one of the two callback
		// families ever fires and deals damage.
		otherCollider  = gameObject.GetComponent(typeof(Collider)) as Collider;
		if (otherCollider)
			otherCollider.isTrigger = isTrigger;
	}

	void OnTriggerEnter(Collider other) {
		if (isTrigger) {
			GameObject otherObject = other.gameObject;
			// By tag, both tag and layer must match; by name, tag and layer are ignored.
			if ((!checkByName && otherObject.tag == aimTag && otherObject.layer == aimLayer) ||
			(checkByName && otherObject.name == aimName)) {
					// A new matching contact replaces the tracked object, so an earlier one stops
					// taking repeat damage.
					trippedObject = otherObject;
					PlayerScript playerScript = otherObject.GetComponent(typeof(PlayerScript)) as PlayerScript;
					if (playerScript) { // A player particle struck the player and the damage was caught by playerScript
					playerScript.ApplyDamage(damageValue);
					
						// The effect spawns only when the object carries PlayerScript or
						// LifeControl, not on every matching contact.
						if(instantiateObjectOnEnter)
						Instantiate(objectToInstance, transform.position, Quaternion.identity); // Spawn the incidence area ops.
					}
					else { // the enemy's particle struck the enemy and the damage was caught by LifeControl
						LifeControl lifeControl = otherObject.GetComponent(typeof(LifeControl)) as LifeControl;
						if (lifeControl) {
							lifeControl.ApplyDamage(damageValue);
							
							if(instantiateObjectOnEnter)
						Instantiate(objectToInstance, transform.position, Quaternion.identity); // Spawn the incidence area ops.

						}
					}
					// Set even when neither component was found, which still delays the first
					// repeat hit.
					nextApplyDamage = Time.time + deltaTime;
				}
		}
	}
	
	void OnTriggerStay(Collider other) {
		if (isTrigger) {
			GameObject otherObject = other.gameObject;
			// Only the object recorded on enter takes repeat damage.
			if (otherObject == trippedObject) {
				// Strictly greater, so with deltaTime 1.3 and a hit at 10.0, the next hit comes on
				// the first stay callback after 11.3.
				if (Time.time > nextApplyDamage) {
					PlayerScript playerScript = otherObject.GetComponent(typeof(PlayerScript)) as PlayerScript;
					if(playerScript) // A player was struck by the Other (particle) and the damage was caught by playerScript
						playerScript.ApplyDamage(damageValue);
					else { // An enemy was struck by the Other (particle) that will cost damage
						LifeControl lifeControl  = otherObject.GetComponent(typeof(LifeControl)) as LifeControl;
						if (lifeControl)
							lifeControl.ApplyDamage(damageValue);
					}
					
					nextApplyDamage = Time.time + deltaTime;
				}
			}
		}
	}
	
	void OnTriggerExit(Collider other) {
		if (isTrigger) {
			// Clears tracking only when the tracked object itself exits.
			if (other.gameObject == trippedObject)
				trippedObject = null;
		}
	}
	
	/// <summary>
	/// Same rules as OnTriggerEnter, used when isTrigger is false.
	/// </summary>
	void OnCollisionEnter(Collision other) {
		if (!isTrigger) {
			GameObject otherObject = other.gameObject;
			if ((!checkByName && otherObject.tag == aimTag && otherObject.layer == aimLayer) ||
			(checkByName && otherObject.name == aimName)) {
					trippedObject = otherObject;

					PlayerScript playerScript = otherObject.GetComponent(typeof(PlayerScript)) as PlayerScript;
					if (playerScript) {
						playerScript.ApplyDamage(damageValue);
						
						if(instantiateObjectOnEnter)
						Instantiate(objectToInstance, transform.position, Quaternion.identity);
					}
					else { 
						LifeControl lifeControl = otherObject.GetComponent(typeof(LifeControl)) as LifeControl;
						if (lifeControl) {
							lifeControl.ApplyDamage(damageValue);
							
							if(instantiateObjectOnEnter)
						Instantiate(objectToInstance, transform.position, Quaternion.identity);

						}
					}
					nextApplyDamage = Time.time + deltaTime;
				}
		}
	}
	
	void OnCollisionStay(Collision other) {
		if (!isTrigger) {
			GameObject otherObject = other.gameObject;
			if (otherObject == trippedObject) {
				if (Time.time > nextApplyDamage) {
					PlayerScript playerScript = otherObject.GetComponent(typeof(PlayerScript)) as PlayerScript;
					if(playerScript)
						playerScript.ApplyDamage(damageValue);
					else {
						LifeControl lifeControl = otherObject.GetComponent(typeof(LifeControl)) as LifeControl;
						if (lifeControl)
							lifeControl.ApplyDamage(damageValue);
					}
					
					nextApplyDamage = Time.time + deltaTime;
				}
			}
		}
	}
	
	void OnCollisionExit(Collision other) {
		// The tracked object leaving clears the tracked object.
		if (!isTrigger && other.gameObject == trippedObject)
			trippedObject = null;
	}
}
