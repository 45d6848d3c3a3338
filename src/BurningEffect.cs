using UnityEngine;

/// <summary>
/// Fire on a mob or on the player: it burns the object's LifeControl (or PlayerScript) by
/// damagePerSecond for burnTime seconds, then goes out, letting its burningVisual die down.
/// The work is spread over frames by MainSettingsController.burningController, which flags one
/// registered effect per frame through process; index is this effect's place in its list.
/// LifeControl leaves it enabled on a dead mob, and ActivePerkPortal puts it out by destroying it.
/// </summary>
[System.Serializable]
public class BurningEffect : MonoBehaviour
{
	[HideInInspector]
	public int index = -1;
	[HideInInspector]
	public bool process;
	public float damagePerSecond = 10;
	public float burnTime = 5;
	public BurningVisual burningVisual;
	private float burnt;
	private float lastProcessTime;
	private burnController controller;

	public virtual void Start()
	{
		lastProcessTime = Time.time;
		controller = MainSettingsController.burningController;
		if (controller)
			controller.StartCoroutine(controller.AddToProcess(this));
	}

	public virtual void Update()
	{
		// Without a controller every frame is a turn.
		if (!controller)
			process = true;
		if (!process)
			return;
		process = false;
		// The damage of all the time since the last turn is dealt at once.
		float passed = Time.time - lastProcessTime;
		lastProcessTime = Time.time;
		if (burnt + passed > burnTime)
			passed = burnTime - burnt;
		burnt += passed;
		Burn(damagePerSecond * passed);
		if (burnt >= burnTime)
			Destroy(this);
	}

	public virtual void Burn(float damage)
	{
		LifeControl lifeControl = GetComponent(typeof(LifeControl)) as LifeControl;
		if (lifeControl)
		{
			lifeControl.ApplyDamage(damage);
			return;
		}
		PlayerScript playerScript = GetComponent(typeof(PlayerScript)) as PlayerScript;
		if (playerScript)
			playerScript.ApplyDamage(damage);
	}

	public virtual void OnDestroy()
	{
		if (controller && index >= 0)
			controller.StartCoroutine(controller.DelFromProcess(index));
		if (burningVisual)
			burningVisual.StartCoroutine(burningVisual.Fade());
	}
}
