/*
 * Sets this object's material render queue to 5000 on awake.
 */
using UnityEngine;

public class testRenderQueque : MonoBehaviour{
	
	public void Awake(){
		gameObject.renderer.material.renderQueue = 5000;
	}
}
