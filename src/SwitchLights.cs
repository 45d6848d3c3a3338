/*
 * Applies one light fade through the scene's LightManage at start, on or off according to on, then
 * removes itself.
 */
using UnityEngine;

public class SwitchLights : MonoBehaviour{
	public bool on;
	public float fadeLong = 100;
	
	

	public void Start(){
		LightManage LManage = (LightManage)GameObject.Find("LightManage").GetComponent(typeof(LightManage));
		// The cast drops any fraction, so 100.7 becomes 100.
		LManage.fadeLong = (int)fadeLong;
		if (on)
			LManage.FadeLightOn();
		else	
			LManage.FadeLightOff();
		
		Destroy(this);
	}
}
