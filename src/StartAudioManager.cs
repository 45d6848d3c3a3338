/*
 * Starts background music on scene start by finding the audio manager object by name and calling
 * PlayMusic with the chosen mode; if the object or its AudioManager is absent, nothing happens.
 */
using UnityEngine;

[System.Serializable]
public class StartAudioManager : MonoBehaviour
{
	public string audioManagerName;
	private AudioManager audioManagerScr;		
	public musicMode mmode;
	
	public StartAudioManager()
	{
		audioManagerName = "AudioManager";
		mmode = musicMode.normal;
	}
	
	public virtual void Start()
	{
		var audioManager = GameObject.Find(audioManagerName);
		
		if(audioManager)
		{
			audioManagerScr = audioManager.GetComponent(typeof(AudioManager)) as AudioManager;
			
			if(audioManagerScr)
			{
				audioManagerScr.PlayMusic(mmode);
			}
		}
	}
}
