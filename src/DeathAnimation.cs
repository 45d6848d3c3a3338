using UnityEngine;

/// <summary>
/// The death animation of a DeathObject: the Animation to play and the names of its clips that
/// LifeControl.Death plays (the longest one decides how long the body lies before sinking).
/// </summary>
[System.Serializable]
public class DeathAnimation
{
	public Animation animation;
	public string[] animationClipNames = new string[0];
}
