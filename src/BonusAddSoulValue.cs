/*
 * Sets the player's score multiplier to perSoulValue when it starts, then destroys its own object.
 */
using System;

[Serializable]
public class BonusAddSoulValue : UnityEngine.MonoBehaviour
{
	public float perSoulValue;

	public virtual void Start()
	{
		var player = UnityEngine.GameObject.FindWithTag("Player").transform;
		var playerScr = (PlayerScript)player.gameObject.GetComponent(typeof(PlayerScript));
		playerScr.scoreMultyply = perSoulValue;
		UnityEngine.Object.Destroy(gameObject);
	}
}
