/*
 * Orbits the menu camera around axisObject as the mouse moves sideways, and eases it back toward
 * its starting angle once the mouse stops.
 */
using UnityEngine;

[System.Serializable]
public class MainMenuCamera : MonoBehaviour {
	
	public Transform axisObject;
	public float rotationSpeed = 20;
	public bool rotate;
	float freezePosX;
	bool prevRotate;
	Vector3 startPos;
	float rotation;
	float totalRotation = 0;
	
	public void Awake(){
		startPos = transform.position;
	}
	
	public void Rotation(){

		// Input is ignored while the cursor is at the left edge or within 2 pixels of the right
		// edge.
		if(Input.mousePosition.x > 0 && Input.mousePosition.x < Screen.width - 2){
			var tmpMode = 1f;
			if(!rotate) tmpMode*=3;
			// Turning is a third as fast when rotate is off, and using fixedDeltaTime makes each
			// step independent of frame time.
			rotation = (Input.GetAxis("Mouse X") * rotationSpeed) / tmpMode * Time.fixedDeltaTime;
			transform.RotateAround(axisObject.position, Vector3.up, rotation);
			totalRotation += rotation;
		}
		
		// While the mouse is nearly still, the camera turns back 0.07 degrees per frame toward
		// zero net turn, and totalRotation tracks that net offset.
		if(Mathf.Abs(Input.GetAxis("Mouse X")) < 0.15f && Mathf.Abs(totalRotation) > 0.1f){
			int rotSideAccel;
			if(totalRotation > 0) rotSideAccel = 1; else rotSideAccel = -1;
			transform.RotateAround(axisObject.position, Vector3.up, (-0.07f * rotSideAccel));
			totalRotation -= (0.07f * rotSideAccel);
		}
	}

	public void SlowTurnToAxisObj(){
	}
	
	public void Update(){

		Rotation();
		
		SlowTurnToAxisObj();
	}

}
