/*
 * Pushes a newly started object one unit along z per frame while anything on shiftLayer lies
 * within radius 1, stopping once clear or after 20 steps.
 */
using UnityEngine;
using System.Collections;

public class ShiftGO : MonoBehaviour {
	public LayerMask shiftLayer;

	public virtual IEnumerator Start() {
		for (int i = 0; i < 20; i++) 
			{ 
				Collider[] hitColliders = Physics.OverlapSphere(transform.position,  1,shiftLayer);
				if (hitColliders.Length > 0)
					
					{	float shiftZ = transform.position.z + 1;
						Vector3 v = transform.position;	v.z = shiftZ;	transform.position= v;
						yield return null;}
				else	break;
			}
	}
}
