/*
 * While a collider is inside this trigger and its tag and layer match an ObjectId entry, it is
 * moved toward this object at dragInLinearStep units per second.
 */
using UnityEngine;

[System.Serializable]
public class BH_dragIn : MonoBehaviour
{
	public ObjectId[] objectsToDragIn;
	public float dragInLinearStep=1;
	public void DragIn ( Collider @object  )
	{
		Transform objTr = @object.transform;
		foreach(var objectInList in objectsToDragIn){
			if(@object.gameObject.tag==objectInList.tag && @object.gameObject.layer==objectInList.layer){
				// A collider matching several entries is moved once per match in the same frame.
				Vector3 dragForce=(transform.position-objTr.position).normalized*dragInLinearStep;
				objTr.Translate(dragForce*Time.deltaTime, Space.World);
			}
		}
	}
	public void OnTriggerEnter ( Collider @object   ){
		DragIn(@object);
	}
	public void OnTriggerStay ( Collider @object   ){
		DragIn(@object);
	}
}
