using UnityEngine;

/// <summary>
/// One way a mob can die (LifeControl.deathReplacement*): the effect spawned in its place, whether
/// its death animation plays, whether the body vanishes at once, the renderers that are hidden
/// or made bloody, and the death animation.
/// </summary>
[System.Serializable]
public class DeathObject
{
	public GameObject deathEffect;
	public bool animationPresence = true;
	public bool momentalDestroyEnabled;
	public Renderer[] renderers = new Renderer[0];
	public DeathAnimation deathAnimation = new DeathAnimation();

	/// <summary>
	/// Copies another DeathObject's settings into this one. The death animation is copied into a
	/// new DeathAnimation, so setting this copy's animation (as the AutoFill scripts do for each
	/// mob) leaves the source untouched.
	/// </summary>
	public virtual void Assign(DeathObject source)
	{
		deathEffect = source.deathEffect;
		animationPresence = source.animationPresence;
		momentalDestroyEnabled = source.momentalDestroyEnabled;
		renderers = source.renderers;
		deathAnimation = new DeathAnimation();
		if (source.deathAnimation != null)
		{
			deathAnimation.animation = source.deathAnimation.animation;
			deathAnimation.animationClipNames = source.deathAnimation.animationClipNames;
		}
	}
}
