using UnityEngine;

public class MedKitSecondLife : MonoBehaviour {

	public virtual void Pick()  {
			// write here what to do with player after pick
		PlayerScript playerScr = GameObject.FindWithTag("Player").GetComponent("PlayerScript")  as PlayerScript;
		// Only sets the flag; consuming the second life is left to PlayerScript.
		playerScr.secondLife = true;
		
		Destroy(gameObject);
	}				

 	public virtual void OnTriggerEnter(Collider col)	{
		if ( col.gameObject.CompareTag("Player") )
			Pick();
	}


}
