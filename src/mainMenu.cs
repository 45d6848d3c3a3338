using UnityEngine;
using System.Collections;

/// <summary>
/// Menu button that recolours and plays a sound on hover, then on release either loads scene 1 or
/// handles quitting.
/// </summary>
[System.Serializable]
public class mainMenu : MonoBehaviour {
	
	public Color hoverColor;
	public Color unHoverColor;
	
	public bool isQuitBtn;
	
	public AudioClip hoverSound;  // звук, который срабатывает при наведении мыши на кнопку
	public AudioClip buttonOnSound;
	
	public GameObject objectOnQuit;

    void Awake()
    {
        // Added here so the audio property has a source for the hover and click clips.
        this.gameObject.AddComponent<AudioSource>();  // создаёт на объекте AudioSource
        
        renderer.material.color = unHoverColor;
		renderer.material.color = unHoverColor;  // color - менять цвет при старте
    }

	void OnMouseEnter () {
		audio.clip = hoverSound;        	// на основе clip из AudioSource звук, заложенный в переменную hoverSound в данный момент
		audio.Play();					// ока играется - функция проигрывания наведения мыши на кнопку
        renderer.material.color = hoverColor;
	}
	
	void OnMouseExit () {
        renderer.material.color = unHoverColor;
	}
	
	 /// <summary>
	 /// A coroutine so a quit button can wait one frame after starting the click sound.
	 /// </summary>
	 IEnumerator OnMouseUp () {
		audio.clip = buttonOnSound;
		audio.Play();
			
		if(isQuitBtn){
			yield return null;
			
			if(objectOnQuit){
				GameObject objOQ = Instantiate(objectOnQuit, transform.position, transform.rotation) as GameObject;
				}
			else{
				
				// Assumes an object named XHair with a Crosshair component exists; without it this
				// line throws before Application.Quit.
				var crosshair_Scr = GameObject.Find("XHair").gameObject.GetComponent(typeof(Crosshair)) as Crosshair;
				 if(crosshair_Scr.crosshairTexture){crosshair_Scr.crosshairTexture = null;}
				 Application.Quit();
				}
			}
			else{Application.LoadLevel(1);}
	
	}
}
