/*
 * Pushes a rigidbody rocket forward once, with gravity off, after a delay from Awake and adds a
 * roll torque. On a collision it is destroyed and spawns an explosion at its position.
 */
using UnityEngine;

[System.Serializable]
public class rocket : MonoBehaviour {
	
public int  ForceCoefficient;
int timeAwake;
public float timeAddForce;
bool flagForced=false;
public int torqueCoefficient;


    void Awake(){
    
        // Time is truncated to whole seconds: awake at 2.7 s stores 2, so a 1 s delay ends at 3.0
        // s.
        timeAwake=(int)Time.time;
        rigidbody.useGravity=false;
    
    }
    
	void Update () {
        if(!flagForced && ((Time.time - timeAwake) > timeAddForce)){
        
            rigidbody.AddRelativeForce(0,0, ForceCoefficient);
            constantForce.relativeTorque=Vector3.forward*torqueCoefficient;
            flagForced=true;
        }
	}
	
	public Transform explosion;
	void OnCollisionEnter (Collision collision) {
	    rigidbody.useGravity=true;
	    constantForce.relativeTorque=Vector3.forward*0;
	    Destroy(gameObject);
		Instantiate(explosion, transform.position, Quaternion.identity);
	}	

}
