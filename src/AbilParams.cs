/*
 * Serializable settings for one step of an ability sequence, read by AnimationBasedAbils when it
 * advances to that step.
 */
using UnityEngine;

	[System.Serializable]
	public class AbilParams
	{
		public GameObject behaviourGO;
		public BehaviourFunction behaviourFunction;
		public bool triggerFunctionOnce;
		
		public float[] bahaviourOnOffArray;
		
		public bool lockHP = false;
		
		public string exitAnimationName;
	
		public GameObject behaviourGOInst;
		
		/// animationName : animaton clip name as you declare in unityEditor
		public string animationName;
		
		/// <summary>
		/// Both 0 and 1 end the step after one loop.
		/// </summary>
		public int animationLoopsToExit = 0;
		public bool loopEndOnlyOnNextLoop = false;
	}
