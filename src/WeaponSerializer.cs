/*
 * Declares plain serializable groups of weapon settings with no behaviour of their own. They cover
 * overheating, particle measures, sounds, angled throws and animation. Unity serializes their
 * public fields, so they can be edited wherever a component holds one as a field. Values marked
 * HideInInspector are still serialized but are not shown for editing.
 */
using System;
using UnityEngine;

/// <summary>
/// Heat limits and per-step heating and cooling values, plus runtime flags kept out of the
/// inspector.
/// </summary>
[Serializable]
public class Overheat{
	public bool enabled;
	public bool visualise;
	public Texture texture;
	public float pixelWidth;
	public float pixelHeight;
	public Transform shiftFromTransform;
	public Vector3 shiftVisualisation;
	public Vector2 shiftOnScreen;
	public float maxheat;
	public float allowedForShoot;
	public float heatingStep;
	public float coolingStep;
	public float coolingTimeMeasure;
	public float currentHeatLvl;
	[HideInInspector]
	public bool coolingOn;
	[HideInInspector]
	public bool lockShooting;
	[HideInInspector]
	public float coef=1;
}

/// <summary>
/// Default ranges for particle lifetime and emission, with a growth factor.
/// </summary>
[Serializable]
public class MeasureParameters{
	public float minEnergy=0.9f;
	public float maxEnergy=1.0f;
	public float minEmission=50;
	public float maxEmission=100;
	public float sizeGrow=1;
}

/// <summary>
/// Switches for which of the measured values may be overwritten.
/// </summary>
[Serializable]
public class CustomizableParameters{
	public bool energy = true;
	public bool emission = true;
	public bool sizeGrow = true;
}

/// <summary>
/// Groups the three legacy particle components with the shift, angle and tuning values used for a
/// stream of fluid particles.
/// </summary>
[Serializable]
public class FluidParticlesAmmo{
	public Vector2 targetShift;
	public float angle = 45;

	public ParticleEmitter emitter;
	public ParticleAnimator animator;
	public ParticleRenderer renderer;

	public MeasureParameters measureForCorrection;
	public CustomizableParameters customizableParameters;
}

[Serializable]
public class ParticlesEffect{
	public TypeOfParticlesEffect typeOfParticles;
	public FluidParticlesAmmo fluidParticlesAmmo;
}

[Serializable]
public class ChangeLightIntensity{
	public float maxLvl=4;
	public float minLvl;
	public bool changeRandom;
}

[Serializable]
public class ShootingEffect{
	public TypeOfShootingEffect typeOfEffect;
	public Transform effect;
	public ParticlesEffect particles;
	public LightEffect light;
}

/// <summary>
/// Holds playback state and settings for one weapon sound; index starts at -1 and priority at 20.
/// </summary>
[Serializable]
public class WeaponSound {
	public bool isPlaying;
	public AudioSource audio;
	public int index=-1;
	public int priority = 20;
	public bool playOnce;
	public bool controllableByChannels;
	public WeaponSoundMode mode;
	public WeaponSoundMoment moment;
	public float timer;
	public bool incrFlag;
	public bool decrFlag;
	public float changeVolumeTime;
	public PitchSettings pitchSettings;
	public AudioRolloffMode rollOffMode;
	public soundClass soundObject;
}

[Serializable]
public class WeaponSoundMoment{
	public bool begin=false;
	public bool progress=false;
	public bool end=false;
}

/// <summary>
/// Distance limits and launch angle for thrown ammo; v0 is kept out of the inspector.
/// </summary>
[Serializable]
public class ThrowAtAnAngleAmmo{
	public bool enabled;
	public Vector2 targetShift;
	public float maxDistance=15.0f;
	public float minDistance=0.5f;
	public float angle=45.0f;
	[HideInInspector]
	public float v0;
}

/// <summary>
/// Animation states with delay, stop and speed settings for a weapon.
/// </summary>
[System.Serializable]
public class Anima {
	public Animation animation;
	public string[] stateNames;
	public bool playOnStay = false;
	public bool stopOnShooting = false;
	public float delayTime = 0.0f;
	public float timer = 0.0f;
	public float delayStop = 0.0f;
	public bool correctSpeedByRate = false;
	public float speed = 0.0f;
	public float coefLength = 1.0f;
	public float slowCoef = 0.0f;
	public bool animateSingleAttack = false;
}
