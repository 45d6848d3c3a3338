/*
 * Chooses, for each configured effect, between its standard and child variant and prepares it for
 * playback. Start first resolves audio channel IDs for the sounds on both variants, then picks the
 * variant from the main settings controller's mode and precomputes each effect's rotation.
 * ChangeEffectType repeats only the variant choice, so it can switch mode at runtime without
 * touching audio or rotation.
 */
using UnityEngine;
using System;

[System.Serializable]
public class PersonalEffects : MonoBehaviour
{
	/// <summary>
	/// Each entry carries a standard and a child variant, the chosen one in its effect field, a
	/// rotationAngle in Euler degrees and the rotation derived from it.
	/// </summary>
	public Effects[] effects;
	public string mainSettingsControllerName;
	
	public PersonalEffects()
	{
		mainSettingsControllerName = "MainSettingsController";
	}
	
	public virtual void Start()
	{
		// The controller is looked up by object name, so renaming that scene object means changing
		// mainSettingsControllerName too.
		var mainSettingsController = GameObject.Find(mainSettingsControllerName);
		MainSettingsController mainSettingsControllerScr = mainSettingsController.GetComponent(typeof(MainSettingsController)) as MainSettingsController;
		AudioForEffects sfe = null;
		RandomSoundOnAwake rsoa = null;
		if(effects.Length > 0)
		{
			foreach(var effect in effects)
			{
				sfe = null;
				rsoa = null;
				// Both variants are prepared here whichever mode is active, so a later
				// ChangeEffectType switch finds the other variant's sounds already registered.
				if(effect.standartEffect != null)
				{
					// AudioForEffects takes precedence; RandomSoundOnAwake is consulted only when
					// the object has no AudioForEffects.
					sfe = effect.standartEffect.gameObject.GetComponent(typeof(AudioForEffects)) as AudioForEffects;
					if(sfe != null)
					{
						if(sfe.sound.Length > 0)
						{
							foreach(var sfeSound in sfe.sound)
							{
								// A negative index marks an unresolved sound; an index that is
								// already set is kept as is.
								if(sfeSound.index < 0)
								{
									sfeSound.index = MainSettingsController.registry.audioManager.getChannelID(sfeSound.audio);
								}
							}
						}
						
					}
					else
					{
						rsoa = effect.standartEffect.gameObject.GetComponent(typeof(RandomSoundOnAwake)) as RandomSoundOnAwake;
						if(rsoa != null)
						{
							if(rsoa.soundArray.Length > 0)
							{
								foreach(var rsoaSound in rsoa.soundArray)
								{
									if(rsoaSound.index < 0)
									{
										rsoaSound.index = MainSettingsController.registry.audioManager.getChannelID(rsoaSound.clip);
									}
								}
							}
							
						}
					}
				}
				if(effect.childEffect != null)
				{
					sfe = effect.childEffect.gameObject.GetComponent(typeof(AudioForEffects)) as AudioForEffects;
					if(sfe != null)
					{
						if(sfe.sound.Length > 0)
						{
							foreach(var sfeSound in sfe.sound)
							{
								if(sfeSound.index < 0)
								{
									sfeSound.index = MainSettingsController.registry.audioManager.getChannelID(sfeSound.audio);
								}
							}
						}
						
					}
					else
					{
						rsoa = effect.childEffect.gameObject.GetComponent(typeof(RandomSoundOnAwake)) as RandomSoundOnAwake;
						if(rsoa != null)
						{
							if(rsoa.soundArray.Length > 0)
							{
								foreach(var rsoaSound in rsoa.soundArray)
								{
									if(rsoaSound.index < 0)
									{
										rsoaSound.index = MainSettingsController.registry.audioManager.getChannelID(rsoaSound.clip);
									}
								}
							}
							
						}
					}
				}
			}
		}
		
		// With a controller, a mode other than standart or child leaves every effect field
		// unchanged.
		if(mainSettingsControllerScr)
		{
			if(effects != null)
			{
				if(mainSettingsControllerScr.modeOfEffects == ModeOfEffects.standart)
				{
					foreach(var effect in effects)
					{
						if(effect.standartEffect)
						{
							effect.effect = effect.standartEffect;
						}
					}					
				}
				else if(mainSettingsControllerScr.modeOfEffects == ModeOfEffects.child)
				{
					foreach(var effect in effects)
					{
						if(effect.childEffect)
						{
							effect.effect = effect.childEffect;
						}
					}	
				}
			}
		}
		else
		{
			// With no controller script found, the standard variant is used.
			foreach(var effect in effects)
			{
				if(effect.standartEffect)
				{
					effect.effect = effect.standartEffect;
				}
			}
		}
		
		if(effects != null)
        {
			foreach(var effect in effects)
			{     
           		// For example, a rotationAngle of (0, 90, 0) gives a quarter turn about Y.
           		effect.rotation = Quaternion.Euler(effect.rotationAngle);
			}
        }
	}
	
	/// <summary>
	/// Entries lacking the requested variant keep their current effect instead of being cleared.
	/// </summary>
	public virtual void ChangeEffectType(ModeOfEffects mode)
	{
		if(effects != null)
		{
			if(mode == ModeOfEffects.standart)
			{
				foreach(var effect in effects)
				{
					if(effect.standartEffect)
					{
						effect.effect = effect.standartEffect;
					}
				}					
			}
			else if(mode == ModeOfEffects.child)
			{
				foreach(var effect in effects)
				{
					if(effect.childEffect)
					{
						effect.effect = effect.childEffect;
					}
				}	
			}
		}
	}
}
