/*
 * Keeps the pause menu facing the main camera while mouse motion tilts it. Start finds the camera
 * and colours each child; Update turns the menu back toward the camera and then adds the mouse
 * offsets.
 */
using UnityEngine;

[System.Serializable]
public class GamePauseHead : MonoBehaviour {
	public GameObject resumeGO;
	public GameObject settingsGO;
	public GameObject mainMenuGO;
	public GameObject quitGO;
	
	public Color hoverColor;
	public Color idleColor;
	public Color childColor;
	/// <summary>
	/// Set in Start; OnEnable checks it because it can run before Start.
	/// </summary>
	private object cam;
	
	private bool mouseFollow = false;
	
	public GameObject selectLevelGO;


	private float maxZ = -26;


	/// <summary>
	/// Вызывается когда объект становится активным
	/// </summary>
	public void OnEnable () {
		if (cam as GameObject) {
			Quaternion rot = Quaternion.LookRotation(this.transform.position - (cam as GameObject).transform.position, (cam as GameObject).transform.up);
			this.transform.rotation = rot;
		}
	}

	/// <summary>
	/// The F start function.
	/// </summary>
	public void Start () {
		cam = GameObject.FindWithTag("MainCamera");
		
		// Each child needs a GamePauseElements component and a renderer.
		for (int i = 0; i < this.transform.childCount; i++) {
			Transform child = this.transform.GetChild(i);
			(child.gameObject.GetComponent("GamePauseElements") as GamePauseElements).hoverColor = hoverColor;
			(child.gameObject.GetComponent("GamePauseElements") as GamePauseElements).idleColor = idleColor;
			child.gameObject.renderer.material.color = idleColor;
			if(child.childCount > 0)
				child.GetChild(0).gameObject.renderer.material.color = childColor;
		}
	}
	
	public void Update () {
		SlowTurnToCamera();
		
		if (Mathf.Abs(Input.GetAxis("Mouse X")) != 0) {
			Quaternion rotY = this.transform.localRotation;
			Vector3 anglesY = rotY.eulerAngles;
			// Horizontal mouse motion yaws by a third of the axis value, vertical motion pitches
			// by a quarter.
			anglesY.y = this.transform.localRotation.eulerAngles.y - Input.GetAxis("Mouse X")/3;
			rotY.eulerAngles = anglesY;
			this.transform.localRotation = rotY;
		}
		
		if (Mathf.Abs(Input.GetAxis("Mouse Y")) != 0) {
			Quaternion rotX = this.transform.localRotation;
			Vector3 anglesX = rotX.eulerAngles;
			anglesX.x = this.transform.localRotation.eulerAngles.x + Input.GetAxis("Mouse Y")/4;
			rotX.eulerAngles = anglesX;
			this.transform.localRotation = rotX;
		}
	}
	
	public void OnMouseEnter () {
		mouseFollow = true;
	}
	
	public void OnMouseExit () {
		mouseFollow = false;
	}
	
	public void SlowTurnToCamera () {
		Quaternion rot = Quaternion.LookRotation(this.transform.position - (cam as GameObject).transform.position, (cam as GameObject).transform.up);
		// fixedDeltaTime does not scale with timeScale, so turning continues while paused; with a
		// 0.02 step, each frame closes 4% of the remaining angle.
		this.transform.rotation = Quaternion.Slerp(this.transform.rotation, rot, Time.fixedDeltaTime*2);
	}
	
}
