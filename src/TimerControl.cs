/*
 * Counts frame time and, once it exceeds timer, disables collected audio behaviours and destroys
 * its own GameObject. Start walks this object's transform hierarchy depth-first, gathering
 * AudioForEffects and RandomSoundOnAwake components by type name into the arrays that Update
 * reads. Start must run before Update.
 */
using UnityEngine;
using System;

[System.Serializable]
public class TimerControl : MonoBehaviour 
{
	public float timer;
	private float timePassed;

	public AudioForEffects[] audioForEffects;

	public RandomSoundOnAwake[] randomSoundOnAwake;

	public virtual void Start()
	{
		UnityScript.Lang.Array array;
		UnityScript.Lang.Array array2;
		// The search includes this object itself as well as every descendant.
		getComponentsInChildren("AudioForEffects", transform, array = new UnityScript.Lang.Array());
		getComponentsInChildren("RandomSoundOnAwake", transform, array2 = new UnityScript.Lang.Array());
		audioForEffects = (object)array.ToBuiltin(typeof(AudioForEffects)) as AudioForEffects[];
		randomSoundOnAwake = (object)array2.ToBuiltin(typeof(RandomSoundOnAwake)) as RandomSoundOnAwake[];
		timePassed = 0;
	}

	public virtual void getComponentsInChildren(string _type, Transform _tf, UnityScript.Lang.Array _arr)
	{
		UnityEngine.Component component;
		// A missing component yields null, which converts to false, so nothing is added.
		if ((bool)((component = _tf.gameObject.GetComponent(_type))))
		{
			_arr.Add((object)_tf.gameObject.GetComponent(_type));
		}
		System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(_tf);
		while (enumerator.MoveNext())
		{
			object obj = enumerator.Current;
			if (!(obj is UnityEngine.Transform))
			{
				obj = Boo.Lang.Runtime.RuntimeServices.Coerce(obj, typeof(UnityEngine.Transform));
			}
			UnityEngine.Transform child = (UnityEngine.Transform)obj;
			// Recursing before moving on visits the hierarchy depth-first, parents before
			// children.
			getComponentsInChildren(_type, child, _arr);
			UnityScript.Lang.UnityRuntimeServices.Update(enumerator, child);
		}
	}

	public virtual void Update()
	{
		// Example: timer 2 with 0.5 s frames gives 0.5, 1, 1.5, 2, 2.5; at 2 the test still
		// passes, so destruction happens at 2.5.
		if (!(timePassed <= timer))
		{
			// RandomSoundOnAwake components are disabled only when no AudioForEffects were found.
			if ((UnityScript.Lang.Extensions.get_length((System.Array)audioForEffects) != 0))
			{
				int i = 0;
				AudioForEffects[] array2 = audioForEffects;
				for (int length = array2.Length; i < length; i = i + 1)
				{
					((UnityEngine.Behaviour)array2[i]).enabled = false;
				}
			}
			else if ((UnityScript.Lang.Extensions.get_length((System.Array)randomSoundOnAwake) != 0))
			{
				int j = 0;
				RandomSoundOnAwake[] array3 = randomSoundOnAwake;
				for (int length2 = array3.Length; j < length2; j = j + 1)
				{
					((UnityEngine.Behaviour)array3[j]).enabled = false;
				}
			}
			UnityEngine.Object.Destroy((UnityEngine.Object)gameObject);
		}
		else
		{
			timePassed += UnityEngine.Time.deltaTime;
		}
	}
}
