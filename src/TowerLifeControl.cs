using UnityEngine;

/// <summary>
/// Hit points of a tower, and of the home portal's slot (defendObject). Mobs, ammo, explosions and
/// fire take them down with ApplyDamage; a negative amount heals up to maxHP (the home's
/// regeneration) and Infinity destroys the tower outright. Death is reached when the hit points
/// run out or by the "Death" message that selling a tower sends: the tower leaves the scene and
/// its weight leaves MainSettingsController.currentWeight, freeing room in the store's weight bar.
/// Losing the home slot disables its PortalHomeScript, whose OnDisable opens the death menu.
/// </summary>
[System.Serializable]
public class TowerLifeControl : MonoBehaviour
{
	public float hitPoints = 100;
	// Zero takes the starting hitPoints as the maximum.
	public float maxHP;
	// The home slot: it cannot be sold, and losing it loses the game.
	public bool defendObject;
	// Whether the hit point bar is drawn (GamePauseGUI hides it during the pause by
	// SetHPBarVision, DestructibleFloor when the floor under the tower falls).
	public bool visualiseHP = true;
	public Texture textureHP;
	public float pixelsWidthHP = 50;
	public float pixelsHeightHP = 5;
	// The bar is drawn above this transform (the tower's own one when unset), moved by
	// shiftVisualisationHP in the world and by shiftOnScreenHP on the screen.
	public Transform shiftFromTransform;
	public Vector3 shiftVisualisationHP = new Vector3(0, 5, 0);
	public Vector2 shiftOnScreenHP;
	private bool dead;

	public virtual void Awake()
	{
		if (maxHP <= 0)
			maxHP = hitPoints;
	}

	public virtual void ApplyDamage(float damage)
	{
		if (dead)
			return;
		hitPoints -= damage;
		if (hitPoints > maxHP)
			hitPoints = maxHP;
		if (!(hitPoints > 0))
		{
			hitPoints = 0;
			Death();
		}
	}

	/// <summary>
	/// Restores saved hit points (MainSettingsController.Load) and whether the bar shows. The
	/// ApplyDamage(0) the loader sends next clamps them to maxHP and kills a tower saved at zero.
	/// </summary>
	public virtual void SetHP(float hp, bool visualise)
	{
		hitPoints = hp;
		visualiseHP = visualise;
	}

	public virtual void SetHPBarVision(bool turnSet)
	{
		visualiseHP = turnSet && !dead;
	}

	public virtual void Death()
	{
		if (dead)
			return;
		dead = true;
		visualiseHP = false;
		// The weight was added when the tower was placed (TowerStore.PlaceTower) or loaded
		// (MainSettingsController.Load), from the same TowerScript.
		TowerScript towerScript = GetComponent(typeof(TowerScript)) as TowerScript;
		if (towerScript)
			MainSettingsController.registry.msc.currentWeight -= towerScript.weight;
		if (defendObject)
			foreach (Object found in Resources.FindObjectsOfTypeAll(typeof(PortalHomeScript)))
			{
				PortalHomeScript home = found as PortalHomeScript;
				if (home && home.enabled && home.potalHomeSLot == gameObject)
					home.enabled = false;
			}
		Destroy(gameObject);
		if (MainSettingsController.registry.towerStore)
			MainSettingsController.registry.towerStore.ResetTowersAvialabliance();
	}

	public virtual void OnGUI()
	{
		if (!visualiseHP || textureHP == null || Camera.main == null)
			return;
		Camera cam = Camera.main;
		Transform from = shiftFromTransform ? shiftFromTransform : transform;
		Vector3 screenPos = cam.WorldToScreenPoint(from.position + shiftVisualisationHP);
		// Behind the camera the bar is not drawn.
		if (screenPos.z < 0)
			return;
		// As LifeControl's bar: the group, HPWidth wide, clips the full-width texture to the share
		// of hit points left; GUI y runs down, screen y up.
		float HPWidth = pixelsWidthHP * hitPoints / maxHP;
		GUI.BeginGroup(new Rect(screenPos.x - pixelsWidthHP / 2 + shiftOnScreenHP.x, cam.pixelHeight - screenPos.y - pixelsHeightHP / 2 + shiftOnScreenHP.y, HPWidth, pixelsHeightHP));
		GUI.DrawTexture(new Rect(0, 0, pixelsWidthHP, pixelsHeightHP), textureHP, ScaleMode.ScaleAndCrop);
		GUI.EndGroup();
	}
}
