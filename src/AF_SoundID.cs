/*
 * Whenever enabled, even in the editor, fills the audio manager's clip list with every AudioClip
 * currently loaded.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class AF_SoundID : MonoBehaviour
{
	public  AudioManager audioManager;
	
	void  OnEnable ()
	{
		audioManager.audioClips = (Resources.FindObjectsOfTypeAll(typeof(AudioClip))) as AudioClip[];
	}

}
