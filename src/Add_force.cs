/*
 * Gives the rigidbody one random push at start, optionally with a random uniform scale, then keeps
 * it from sinking below y = -4. Start first lets configSet overwrite the inspector ranges, then
 * draws each force component from MainSettingsController.registry.Randomize.
 */
using UnityEngine;

[System.Serializable]
public class Add_force : MonoBehaviour {

	//enum to configure preset
	public Set configSet;

	public float 	xForceMax;
	public float 	xForceMin;
	public float 	yForceMax;
	public float 	yForceMin;
	public float 	zForceMax;
	public float 	zForceMin;
		
	private float 	xForce;
	private float 	yForce;
	private float 	zForce;

	public bool changeScaleOn;
	public float 	randomScaleMin;
	public float 	randomScaleMax; 
	
	private float randomScale;

	// Use this for initialization
	void Start () {
		
		//CHANGE SETS
		switch (configSet){
			// Preset one replaces the inspector values: x and z between -500 and 500, y between
			// 400 and 800, no rescaling.
			case Set.one:
				xForceMax =  500;
				xForceMin = -500;
				yForceMax =  800;
				yForceMin =  400;
				zForceMax =  500;
				zForceMin = -500;
				changeScaleOn  = false;
				randomScaleMin = 1.0f;
				randomScaleMax = 1.0f;
			break;
			
			case Set.two:
				xForceMax = 1;
				xForceMin = 1;
				yForceMax = 1;
				yForceMin = 1;
				zForceMax = 1;
				zForceMin = 1;
				changeScaleOn= false;
				randomScaleMin = 1.0f;
				randomScaleMax = 1.0f;
			break;
		}
		
		//x
		xForce = MainSettingsController.registry.Randomize(xForceMin, xForceMax);
		
		//y
		yForce = MainSettingsController.registry.Randomize(yForceMin, yForceMax);
	

		//z
		zForce = MainSettingsController.registry.Randomize(zForceMin, zForceMax);

		
		if (changeScaleOn){
			//randomScale
			randomScale = MainSettingsController.registry.Randomize(randomScaleMin, randomScaleMax);
			
			transform.localScale = new Vector3(randomScale, randomScale, randomScale);
		}

		// TransformDirection turns the local force into world space, so a rotated object is pushed
		// along its own axes.
		Vector3 directionF = transform.TransformDirection(xForce, yForce, zForce);
		rigidbody.AddForce(directionF);
		
	}
	
	void FixedUpdate(){
		// Any y below -4 is snapped back to -4 and the velocity is cleared.
		if(!(transform.position.y >= -4)){
			var yFalse = -4;
			var vector3v = transform.position;
			vector3v.y = yFalse; transform.position = vector3v;
			rigidbody.velocity = new Vector3( 0,0,0);
		}
	 }
}
