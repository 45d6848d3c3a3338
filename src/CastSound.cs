/*
 * Plays soundClass entries on their AudioSources as frame-driven coroutines: Play claims a channel
 * from the AudioManager and sets pitch and volume. It then runs fade-in, timed playback and
 * fade-out loops. Pause and Stop set the sound's status (Stop also fades out), and the running
 * Play loops react to that status on their next frame, so the status field is the state they
 * share. While the player's pause menu is open, non-music sounds are paused, and they resume when
 * it closes. A sound marked playOnce has its GameObject destroyed when it ends.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]

public class CastSound : MonoBehaviour
{
	[HideInInspector]
	public GamePauseGUI pauseGUI;
	public AudioManager audioManager;

	public virtual void Start()
	{
		// If no object tagged Player exists, pauseGUI stays unset and the pause-menu checks in the
		// loops never fire.
		GameObject playerGO = GameObject.FindWithTag("Player");
		if(playerGO)
		 {PlayerScript playerScr = playerGO.GetComponent(typeof(PlayerScript)) as PlayerScript;
		  pauseGUI = playerScr.PauseGUIScr;
		 }
	}

	  //Проигрывание звука
	public virtual IEnumerator Play(soundClass sound)
	{
		// Gives the sound 20 frames to become initiated; after that the call ends without playing.
		int counter = 20;
		while(!sound.initiated)
		 {counter--;
		  if(counter == 0)
		   yield break;
		  yield return null;
		 }
		// A sound that is already playing or paused only gets its status set to Playing, and the
		// coroutine already driving it resumes it on its next frame.
		if(sound.initiated && sound.status !=  soundStatus.Stopped)
		 {sound.status = soundStatus.Playing;
		  yield break;
		 }
		sound.status = soundStatus.Playing;
		 //узнавние позиции в массиве
		int addStatus;
		// Result 1 means no channel was found and ends the call. Result 2 means all channels are
		// busy, and the add is retried each frame for up to 0.1 s before giving up. Any other
		// value goes on to play.
		addStatus = audioManager.AddAudioSourceToChannel(sound, sound.id);
		 //обработка не найденного канала
		if(addStatus == 1)
		 {sound.status = soundStatus.Stopped;
		  yield break;
		 }
		 //обработка не найденных свободных каналов занятое
		if(addStatus == 2)
		 {float timeStartWaiting = Time.time;
		  //ждем освободдения канала
		  while(sound.audioSource != null && audioManager.AddAudioSourceToChannel(sound, sound.id) != 0)
		   {if(Time.time - timeStartWaiting > 0.1f)
			 {sound.status = soundStatus.Stopped;
			  yield break;
			 }
		    yield return null;
		   }
		  if(sound.audioSource == null)
		   {sound.status = soundStatus.Stopped;
		    yield break;
		   }
		 }
		if(sound.audioSource == null)
		 {sound.status = soundStatus.Stopped;
		  yield break;
		 }
		 //настраиваюм параметры pitch - подсоответствие музыке
		sound.audioSource.pitch = 1;
		sound.pitch = 1;
		// Only a non-looping sound with no set time falls back to the clip length; a looping one
		// with playTime 0 skips the timed wait below and keeps looping after this coroutine ends.
		if(sound.playTime == 0 && !sound.audioSource.loop)
		 sound.playTime = sound.audioSource.clip.length;
		switch(sound.pitchSettings.pitchChange)
		 {case PitchChangeMode.SetConstant:
		  	sound.audioSource.pitch = sound.pitchSettings.pitchConstant;
		  	// The length is scaled by the pitch, so with pitch 2 a 3 second clip gives playTime 1.5.
		  	sound.playTime = sound.playTime/sound.audioSource.pitch;
		  	break;
		  case PitchChangeMode.SetRandomize:
		  	sound.audioSource.pitch = MainSettingsController.registry.Randomize(sound.pitchSettings.minPitch, sound.pitchSettings.maxPitch);
		  	sound.playTime = sound.playTime/sound.audioSource.pitch;
		  	break;
		  // Here the pitch is fitted to the time instead: a 4 s clip with playTime 2 gets pitch 2,
		  // and playTime is left as is.
		  case PitchChangeMode.SetDependOnLength:
		  	if(sound.playTime != 0)
		  	 sound.audioSource.pitch = sound.audioSource.clip.length/sound.playTime;
		  	break;
		  default:
		  	break;
		 }
		// The base pitch is kept so the loops below can set the pitch to it times Time.timeScale
		// for non-music sounds, following slow motion.
		sound.pitch = sound.audioSource.pitch;
		 //звуковые параметры
		sound.audioSource.rolloffMode = sound.rollOffMode;
		sound.audioSource.dopplerLevel = 0;
		sound.audioSource.Stop();
		sound.audioSource.volume = sound.maxVolume;
		// Volume units per second for both fades: maxVolume 1 and changeVolumeTime 0.5 give 2, so
		// each fade lasts 0.5 s. With a positive maxVolume, a changeVolumeTime of 0 gives an
		// infinite step, and the fade ends in one frame.
		sound.stepVolume = sound.maxVolume/sound.changeVolumeTime;
		  //проигрывание
		if(sound.audioSource.enabled)
		 sound.audioSource.Play();
		else
		 {sound.status = soundStatus.Stopped;
		  if(sound.audioSource != null)
		   sound.audioSource.Stop();
		  if(sound.playOnce)
		   Destroy(sound.audioSource.gameObject);
		  yield break;
		 }
		  //нарастание громкости
		float step;
		if(sound.increaseVolume)
		 {sound.audioSource.volume = 0;
		  // Each frame, non-music sounds switch to Paused while the pause menu is open. A Paused
		  // sound resumes only once pauseGUI is set and closed, and Stopped ends the coroutine.
		  // The wait and fade-out loops repeat this pattern.
		  while(sound.audioSource && sound.audioSource.volume < sound.maxVolume)
		   {if(!sound.isMusic())
		   	 sound.audioSource.pitch = sound.pitch * Time.timeScale;
		    if(sound.status == soundStatus.Playing)
		     {if(pauseGUI != null && pauseGUI.flActive && !sound.isMusic())
			   {sound.status = soundStatus.Paused;
			    sound.audioSource.Pause();
			    yield return null;
			    continue;
			   }
		      step = sound.stepVolume*Time.deltaTime;
		      if(sound.maxVolume - sound.audioSource.volume <= step)
		       sound.audioSource.volume = sound.maxVolume;
		      else
		       sound.audioSource.volume += step;
		      // Restarts the source if something halted it while the status still says Playing.
		      if(!sound.audioSource.isPlaying)
		       sound.audioSource.Play();
		     }
		    else
		     {if(sound.status == soundStatus.Stopped)
		       yield break;
		      else if(sound.status == soundStatus.Paused && pauseGUI != null && !pauseGUI.flActive)
		       {sound.status = soundStatus.Playing;
		        sound.audioSource.Play();
			    yield return null;
		        continue;
		       }
		     }
		    yield return null;
		   }
		  if(sound.audioSource == null)
		   {sound.status = soundStatus.Stopped;
		    yield break;
		   }
		 }
		  //ожидание проигрывания
		if(!sound.audioSource.loop || (sound.audioSource.loop && sound.playTime != 0))
		 {float t = 0;
		  // t counts only unpaused frames, and the target leaves room for both fades. With both
		  // fades on, playTime 3 and changeVolumeTime 0.5 wait 2 s, so the 0.5 s fade-in, the 2 s
		  // wait and the 0.5 s fade-out add up to 3.
		  while(sound.audioSource != null && t < sound.playTime - 2*sound.changeVolumeTime)
		   {if(!sound.isMusic())
		   	 sound.audioSource.pitch = sound.pitch * Time.timeScale;
		    if(sound.status == soundStatus.Playing)
		     {if(pauseGUI != null && pauseGUI.flActive && !sound.isMusic())
			   {sound.status = soundStatus.Paused;
			    sound.audioSource.Pause();
			    yield return null;
			    continue;
			   }
		      t += Time.deltaTime;
		      if(!sound.audioSource.isPlaying)
		       sound.audioSource.Play();
		     }
		    else
		     {if(sound.status == soundStatus.Stopped)
		       yield break;
		      else if(sound.status == soundStatus.Paused && pauseGUI != null && !pauseGUI.flActive)
		       {sound.status = soundStatus.Playing;
		        sound.audioSource.Play();
			    yield return null;
		        continue;
		       }
		     }
		    yield return null;
		   }
		  if(sound.audioSource == null)
		   {sound.status = soundStatus.Stopped;
		    yield break;
		   }
		    //ожидание затухания
		  if(sound.decreaseVolume)
		   {while(sound.audioSource != null && sound.audioSource.volume > 0)
		     {if(!sound.isMusic())
		   	   sound.audioSource.pitch = sound.pitch * Time.timeScale;
		      if(sound.status == soundStatus.Playing)
		       {if(pauseGUI != null && pauseGUI.flActive && !sound.isMusic())
			     {sound.status = soundStatus.Paused;
			      sound.audioSource.Pause();
			      yield return null;
			      continue;
			     }
		        step = sound.stepVolume*Time.deltaTime;
		        if(sound.audioSource.volume <= step)
		         sound.audioSource.volume = 0.0f;
		        else
		         sound.audioSource.volume -= step;
		        if(!sound.audioSource.isPlaying)
		         sound.audioSource.Play();
		       }
		      else
		       {if(sound.status == soundStatus.Stopped)
		         yield break;
		        else if(sound.status == soundStatus.Paused && pauseGUI != null && !pauseGUI.flActive)
		         {sound.status = soundStatus.Playing;
				  sound.audioSource.Play();
				  yield return null;
		          continue;
		         }
		       }
		      yield return null;
		     }
		     if(sound.audioSource == null)
		      {sound.status = soundStatus.Stopped;
		       yield break;
		      }
		   }
		    //останавливаем проигрывание
		  sound.status = soundStatus.Stopped;
		  // playOnce sources are single-use, so their GameObject is destroyed once the sound ends.
		  if(sound.audioSource != null)
		   {sound.audioSource.Stop();
		    if(sound.playOnce)
		     Destroy(sound.audioSource.gameObject);
		   }
		 }
	}

	/// <summary>
	/// A trigger's sound (SoundTrigger calls it by name): after delay seconds, plays the source's
	/// clip for playTime seconds (0: the whole clip), fading in and out over maxVolume divided by
	/// the rise per second.
	/// </summary>
	public virtual IEnumerator PlaySound(AudioSource audioSource, int id, bool increaseVolume, bool decreaseVolume, float minVolumeIncr, float minVolumeDecr, float maxVolume, float stepVolumeIncrPerSecond, float stepVolumeDecrPerSecond, float playTime, AudioRolloffMode rollOffMode, float delay)
	{
		yield return new WaitForSeconds(delay);
		// Builds the soundClass with default pitch settings and sets maxVolume after construction;
		// this coroutine ends when Play does.
		soundClass sound = new soundClass(audioSource, id, playTime, increaseVolume, decreaseVolume, maxVolume / stepVolumeIncrPerSecond, default(PitchSettings), rollOffMode, false);
		sound.maxVolume = maxVolume;
		yield return StartCoroutine(Play(sound));
	}

	  //Пауза проигрывания
	public virtual void Pause(soundClass sound)
	{
		// Only a Playing sound can be paused. A running Play loop moves a Paused sound back to
		// Playing on its next frame whenever pauseGUI is set and not active.
		if(sound.initiated && sound.status == soundStatus.Playing)
		 {sound.status = soundStatus.Paused;
		  sound.audioSource.Pause();
		 }
	}

	  //Остановка проигрывания
	public virtual IEnumerator Stop(soundClass sound)
	{
		// Setting Stopped first makes a running Play coroutine exit at its next status check, so
		// this fade-out runs alone; without decreaseVolume the source stops at once.
		if(sound.initiated && sound.status != soundStatus.Stopped)
		 {sound.status = soundStatus.Stopped;
      	  sound.stepVolume = sound.maxVolume/sound.changeVolumeTime;
		  float step;
		  // If the status turns back to Playing during the fade, for example when Play starts
		  // again, this coroutine leaves the source as it is.
		  if(sound.decreaseVolume)
		    while(sound.audioSource != null && sound.audioSource.volume > 0)
		     {if(sound.status == soundStatus.Playing)
		       yield break;
		      else if(sound.status == soundStatus.Stopped)
		       {if(pauseGUI != null && pauseGUI.flActive && !sound.isMusic())
			     {sound.status = soundStatus.Paused;
			      sound.audioSource.Pause();
			      yield return null;
			      continue;
			     }
		        step = sound.stepVolume*Time.deltaTime;
		        if(sound.audioSource.volume <= step)
		         sound.audioSource.volume = 0.0f;
		        else
		         sound.audioSource.volume -= step;
		       }
		      else if(sound.status == soundStatus.Paused && pauseGUI != null && !pauseGUI.flActive)
		       {sound.status = soundStatus.Stopped;
		        // Resumes the paused fade-out once the pause menu closes, returning the status to
		        // Stopped.
		        sound.audioSource.Play();
				yield return null;
		        continue;
		       }
		      yield return null;
		     }
		  if(sound.audioSource != null)
		   {sound.audioSource.volume = sound.maxVolume;
		    sound.audioSource.Stop();
		    if(sound.playOnce)
		     Destroy(sound.audioSource.gameObject);
		   }
		 }
	}

	public virtual void Main(){}
}
