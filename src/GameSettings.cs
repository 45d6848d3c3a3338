/*
 * Holds serializable data keyed by a DetalizationLevel, so Unity can store and edit it: one class
 * carries image-effect toggles, scene object limits, projector timings and shaders, the other a
 * set of GameObjects.
 */
using UnityEngine;

[System.Serializable]
public class DetalizationLevelFeatures {
	public DetalizationLevel detalizationLevel;
	public string name;
	public string localizedName;
	
	public bool ssao;
	public bool contrastEnhance;
	public bool sunShafts;
	public bool crease;
	public bool antialiasing;
	public bool tiltShift;
	
	public int[] objectsOnSceneLimits;
	public float projectorsDestroyTimer;
	public float projectorsDestroyLength;
	
	public Shader[] shaders;
}

[System.Serializable]
public class DetalizationLevelObjects {
	public DetalizationLevel detalizationLevel;
	public bool thisLevelOnly;
	public GameObject[] gameObjects;
}
