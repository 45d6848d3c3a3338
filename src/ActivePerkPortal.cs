/*
 * Dashes the player in a straight horizontal line toward the gun aim point while this portal rides
 * along as a child trigger. Pick sets up the collider, the path and the material swap. Update then
 * moves the player each frame until the lifetime ends or NeedToStop finds an obstacle or no ground
 * ahead. Exit restores materials and speed, spawns the explosion and destroys the portal. Building
 * and tower contacts hold the dash open through Lock and Unlock. A portal picked while another is
 * active takes over its saved materials and speed instead of capturing the swapped ones.
 */
using System;

[Serializable]
public class ActivePerkPortal : UnityEngine.MonoBehaviour
{
	private UnityEngine.Transform player;

	private UnityEngine.Vector3 teleportPath;

	/// <summary>
	/// Cleared only by Exit, which stops Update from moving the player.
	/// </summary>
	private bool teleporting = true;

	private UnityEngine.Vector3 gunAimGroundedPos;

	public float startTime;

	public float lifeTime = 0.4f;

	public float speed = 0.4f;

	public UnityEngine.Material teleportMaterial;

	private UnityEngine.Material[] GGMaterials;

	private float playerColliderRadius;

	private PlayerScript playerScr;

	/// <summary>
	/// Parallel to texturedParts: entry n holds the material that part n had before the swap, and
	/// both restore loops rely on this indexing.
	/// </summary>
	private UnityScript.Lang.Array mats = new UnityScript.Lang.Array();

	private UnityScript.Lang.Array texturedParts = new UnityScript.Lang.Array();

	public bool applyDamageByTouch;

	public float damage = 100;

	private bool touched;

	public float subPerkBarByTouch = 3;

	public UnityEngine.GameObject explodeEffect;

	public float normalPlayerSpeed;

	public bool needToExplode = true;

	/// <summary>
	/// Set by Lock on building or tower contact; while true, Update keeps running past lifeTime.
	/// </summary>
	private bool inCollider;

	public UnityEngine.Collider[] allAround;

	private float playerY;

	public UnityEngine.LayerMask TWlayer;

	public UnityEngine.LayerMask Buildingslayer;

	public UnityEngine.LayerMask impassableLayer;

	/// <summary>
	/// Guards Exit so restoring and exploding happen once, even though NeedToStop and Update can
	/// both start Exit in one frame.
	/// </summary>
	private bool exited;

	/// <summary>
	/// Unlock clears inCollider only after this many seconds have passed since the last Lock, so
	/// repeated OnTriggerStay calls keep it set.
	/// </summary>
	public float lockPause = 0.05f;

	public float lastLockTime;

	public bool nonCollide;

	public UnityEngine.GameObject activeGO;

	public object forceUnlock;

	public virtual void Pick()
	{
		// Update reads player, playerScr and teleportPath, so this must run first.
		startTime = UnityEngine.Time.time;
		player = UnityEngine.GameObject.FindWithTag("Player").transform;
		transform.parent = ((UnityEngine.Transform)player);
		// Raises the portal by half the controller height times Y scale; height 2 at scale 1.5
		// lifts it by 1.5.
		var portalY = transform.position.y+player.gameObject.GetComponent<UnityEngine.CharacterController>().height/2*player.localScale.y;
		var pos = transform.position;
		pos.y = portalY;
		transform.position = pos;
		// The trigger sphere matches the controller radius times X scale, so trigger contacts
		// follow the player's footprint.
		gameObject.AddComponent<UnityEngine.SphereCollider>();
		var playerColider = (UnityEngine.SphereCollider)gameObject.GetComponent(typeof(UnityEngine.SphereCollider));
		playerColider.isTrigger = true;
		playerColliderRadius = player.gameObject.GetComponent<UnityEngine.CharacterController>().radius*player.localScale.x;
		playerColider.radius = playerColliderRadius;
		// The kinematic body lets the trigger receive OnTrigger events without physics moving it.
		gameObject.AddComponent<UnityEngine.Rigidbody>();
		((UnityEngine.Rigidbody)gameObject.GetComponent<UnityEngine.Rigidbody>()).isKinematic = true;
		UnityEngine.Physics.IgnoreCollision(collider, player.collider);
		playerScr = ((PlayerScript)player.GetComponent(typeof(PlayerScript)));
		playerScr.scrollLock = true;
		var gunAim = UnityEngine.GameObject.FindWithTag("GunAim").transform;
		gunAimGroundedPos = gunAim.position;
		// Flattening the aim point to the player's height keeps the path horizontal; player at
		// (0,0,0) and aim at (3,5,4) give a path of (0.6,0,0.8).
		gunAimGroundedPos.y = player.position.y;
		teleportPath = (gunAimGroundedPos-player.position).normalized;
		var burningEffect = player.gameObject.GetComponent<BurningEffect>();
		if (burningEffect)
			UnityEngine.Object.Destroy(burningEffect);
		var isLastUserPortal = false;
		var i = 0;
		// An existing portal means the materials are already swapped, so its saved lists and speed
		// are reused and it no longer spawns an explosion.
		while (i < player.childCount)
		{
			if (player.GetChild(i).gameObject.GetComponent<ActivePerkPortal>() && player.GetChild(i)!=transform)
			{
				texturedParts = player.GetChild(i).GetComponent<ActivePerkPortal>().texturedParts;
				mats = player.GetChild(i).GetComponent<ActivePerkPortal>().mats;
				normalPlayerSpeed = player.GetChild(i).GetComponent<ActivePerkPortal>().normalPlayerSpeed;
				player.GetChild(i).GetComponent<ActivePerkPortal>().needToExplode = false;
				isLastUserPortal = true;
				break;
			}
			i++;
		}
		// First portal: swaps every renderer child that is not a portal, then the active gun
		// (except index 0) and its children without particle emitters.
		if (!isLastUserPortal)
		{
			var j = 0;
			while (j < player.childCount)
			{
				if (player.GetChild(j).gameObject.renderer && player.GetChild(j)!=transform && !player.GetChild(j).gameObject.GetComponent<ActivePerkPortal>())
				{
					texturedParts[texturedParts.length] = player.GetChild(j);
					mats[mats.length] = player.GetChild(j).gameObject.renderer.material;
					var newMaterial = teleportMaterial;
					var part = player.GetChild(j);
					var partObject = part.gameObject;
					var partRenderer = partObject.renderer;
					partRenderer.material = newMaterial;
				}
				j++;
			}
			var activeGun = player.gameObject.GetComponent<InventoryScript>().ActiveGun;
			if (activeGun && player.gameObject.GetComponent<InventoryScript>().ActiveGunIndex!=0)
			{
				if (activeGun.gameObject.renderer.material)
				{
					texturedParts[texturedParts.length] = activeGun;
					mats[mats.length] = activeGun.gameObject.renderer.material;
					var gunMaterial = teleportMaterial;
					var gunPart = activeGun;
					var gunObject = gunPart.gameObject;
					var gunRenderer = gunObject.renderer;
					gunRenderer.material = gunMaterial;
				}
				var k = 0;
				while (k < activeGun.childCount)
				{
					var childObject = activeGun.GetChild(k).gameObject;
					var gunChild = (UnityEngine.GameObject)childObject;
					if (gunChild.renderer && !(UnityEngine.ParticleEmitter)gunChild.GetComponent(typeof(UnityEngine.ParticleEmitter)))
					{
						texturedParts[texturedParts.length] = activeGun.GetChild(k);
						mats[mats.length] = activeGun.GetChild(k).gameObject.renderer.material;
						var childMaterial = teleportMaterial;
						var childPart = activeGun.GetChild(k);
						var childPartObject = childPart.gameObject;
						var childRenderer = childPartObject.renderer;
						childRenderer.material = childMaterial;
					}
					k++;
				}
			}
			// Recorded before changeSpeed alters the speed.
			normalPlayerSpeed = playerScr.speed;
			playerScr.changeSpeed(5, 1);
			playerScr.lockDamage = true;
		}
		// lifeTime becomes the smaller of travel time and the configured value; distance 0.2 at
		// speed 0.4 gives 0.5 s, which is clamped to 0.4.
		var dist = (player.position-gunAim.position).magnitude;
		var travelTime = dist/speed;
		lifeTime = UnityEngine.Mathf.Clamp(travelTime, 0, lifeTime);
		playerY = player.position.y;
	}

	public virtual void Update()
	{
		// A timed-out exit is not forced, so Exit can still abort if a lock begins within two
		// frames.
		if (UnityEngine.Time.time <= startTime+lifeTime || inCollider)
		{
			if (teleporting)
			{
				if (NeedToStop(inCollider))
				{
					StartCoroutine(Exit(true));
					return;
				}
				player.Translate(teleportPath*UnityEngine.Time.deltaTime*speed, UnityEngine.Space.World);
				var playerPos = player.position;
				// Pins the player to the registry ground height after each step.
				playerPos.y = MainSettingsController.registry.groundPosY;
				player.position = playerPos;
				player.animation.CrossFade("run");
			}
			if (inCollider)
				CheckColliderExit();
		}
		else
		{
			StartCoroutine(Exit(false));
		}
	}

	private bool NeedToStop(bool dontCheckStopByImpassible)
	{
		// Probes 5 units ahead by moving the portal. When a stop is found it stays there, so
		// Exit's explosion spawns at the probe point. Otherwise it moves back.
		transform.Translate(teleportPath*5, UnityEngine.Space.World);
		var pos = transform.position;
		// The impassable check is skipped while inside a building or tower.
		if (!dontCheckStopByImpassible)
		{
			var impassible = UnityEngine.Physics.OverlapSphere(pos, playerColliderRadius, impassableLayer);
			if (impassible.Length>0)
			{
				StartCoroutine(Exit(true));
				return true;
			}
		}
		var hit = default(UnityEngine.RaycastHit);
		var posUp = pos;
		posUp.y++;
		// Casts down up to 10 units on layer 21 only. No hit means no ground ahead, so a stopper
		// is placed at ground height and the dash ends.
		if (!UnityEngine.Physics.CapsuleCast(pos, posUp, playerColliderRadius, -UnityEngine.Vector3.up, out hit, 10, (1<<21)))
		{
			var stopper = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(MainSettingsController.registry.assetBase.teleportStopper, transform.position, transform.rotation);
			UnityEngine.MonoBehaviour.print("MainSettingsController.registry.groundPosY "+MainSettingsController.registry.groundPosY);
			stopper.transform.position = pos;
			var groundY = MainSettingsController.registry.groundPosY;
			var pos1 = stopper.transform.position;
			pos1.y = groundY;
			stopper.transform.position = pos1;
			StartCoroutine(Exit(true));
			return true;
		}
		transform.Translate(-teleportPath*5, UnityEngine.Space.World);
		return false;
	}

	private void CheckColliderExit()
	{
		if (inCollider)
		{
			// Both branches try Unlock, which succeeds only once lockPause has passed since the
			// last Lock.
			if (forceUnlock == null || forceUnlock.Equals(false))
				Unlock();
			if (nonCollide)
				Unlock();
		}
	}

	private System.Collections.IEnumerator Exit(bool forceExit)
	{
		// A non-forced exit waits two frames and aborts if a lock started meanwhile; Update then
		// starts another Exit later.
		if (!forceExit)
		{
			yield return null;
			yield return null;
			if (inCollider)
				yield break;
		}
		if (exited)
			yield break;
		exited = true;
		teleporting = false;
		// Detaching first keeps this portal out of ReturnMaterialsBack's child scan, so only other
		// active portals block restoration.
		transform.parent = null;
		playerScr.scrollLock = false;
		ReturnMaterialsBack();
		if (explodeEffect && needToExplode)
		{
			UnityEngine.Object.Instantiate(explodeEffect, transform.position, transform.rotation);
			needToExplode = false;
		}
		var lastGroundedPos = player.position;
		// After one second, a capsule cast from 3–5 units above the player checks for ground. If
		// none is found, the player is moved back toward the saved position until the cast hits.
		yield return new UnityEngine.WaitForSeconds(1);
		var hit = default(UnityEngine.RaycastHit);
		var posUp = player.position;
		posUp.y += 3;
		var pos = posUp;
		pos.y += 2;
		if (!UnityEngine.Physics.CapsuleCast(pos, posUp, playerColliderRadius, -UnityEngine.Vector3.up, out hit, 10, (1<<21)))
		{
			var playerPos = player.position;
			while (true)
			{
				player.position = UnityEngine.Vector3.Lerp(playerPos, lastGroundedPos, UnityEngine.Time.time/3);
				posUp = player.position;
				posUp.y += 3;
				pos = posUp;
				pos.y += 2;
				if (UnityEngine.Physics.CapsuleCast(pos, posUp, playerColliderRadius, -UnityEngine.Vector3.up, out hit, 10, (1<<21)))
				{
					break;
				}
				yield return null;
			}
		}
		UnityEngine.Object.Destroy(gameObject);
	}

	private void ReturnMaterialsBack()
	{
		// Restores only when no other portal is still a child, so overlapping dashes keep the
		// teleport look until the last one exits.
		var noMoreTeleport = true;
		var childIndex = 0;
		while (childIndex<player.childCount)
		{
			if (player.GetChild(childIndex).gameObject.GetComponent<ActivePerkPortal>())
			{
				noMoreTeleport = false;
				break;
			}
			childIndex++;
		}
		if (noMoreTeleport)
		{
			if (texturedParts.length>0)
			{
				var partIndex = 0;
				while (partIndex<mats.length)
				{
					// Parts whose Transform has been destroyed test false and are skipped.
					if ((UnityEngine.Transform)texturedParts[partIndex])
					{
						var savedMaterial = (UnityEngine.Material)mats[partIndex];
						var part = (UnityEngine.Transform)texturedParts[partIndex];
						var partObject = part.gameObject;
						var partRenderer = partObject.renderer;
						partRenderer.material = savedMaterial;
					}
					partIndex++;
				}
			}
			// Speed and damage lock are reset only by the last portal, which mirrors the first
			// portal setting them.
			playerScr.turnNormalSpeed(5);
			playerScr.lockDamage = false;
		}
	}

	/// <summary>
	/// Damage goes to every building or AimedLayer collider touched, but the perk bar is charged
	/// only once per portal.
	/// </summary>
	public virtual void OnTriggerEnter(UnityEngine.Collider col)
	{
		CheckLock(col);
		activeGO = col.gameObject;
		if (applyDamageByTouch)
		{
			if (col.gameObject.layer == UnityEngine.LayerMask.NameToLayer("buildings") || col.gameObject.layer == UnityEngine.LayerMask.NameToLayer("AimedLayer"))
			{
				col.SendMessage("ApplyDamage", damage, UnityEngine.SendMessageOptions.DontRequireReceiver);
				if (!touched)
				{
					touched = true;
					playerScr.AddPerkValue(-subPerkBarByTouch);
				}
			}
		}
	}

	public virtual void OnDestroy()
	{
		// Normal exits restore through ReturnMaterialsBack. Here restoration runs only when the
		// player script is gone or has no hit points left.
		if (!playerScr || playerScr.hitPoints<=0)
		{
			var partIndex = 0;
			while (partIndex<mats.length)
			{
				if ((UnityEngine.Transform)texturedParts[partIndex])
				{
					var savedMaterial = (UnityEngine.Material)mats[partIndex];
					var part = (UnityEngine.Transform)texturedParts[partIndex];
					var partObject = part.gameObject;
					var partRenderer = partObject.renderer;
					partRenderer.material = savedMaterial;
				}
				partIndex++;
			}
		}
	}

	public virtual void OnTriggerStay(UnityEngine.Collider col)
	{
		CheckLock(col);
	}

	/// <summary>
	/// nonCollide stays true until the next Lock clears it.
	/// </summary>
	public virtual void OnTriggerExit()
	{
		Unlock();
		nonCollide = true;
	}

	public virtual bool CheckLock(UnityEngine.Collider col)
	{
		// Only buildings and TowersLayer lock; the return value reports whether a lock happened.
		if (col.gameObject.layer == UnityEngine.LayerMask.NameToLayer("buildings") || col.gameObject.layer == UnityEngine.LayerMask.NameToLayer("TowersLayer"))
		{
			Lock();
			return true;
		}
		else
		{
			return false;
		}
	}

	public virtual void Lock()
	{
		if (!inCollider)
			inCollider = true;
		// Refreshed on every enter and stay, so Unlock waits lockPause after the last contact.
		lastLockTime = UnityEngine.Time.time;
		nonCollide = false;
	}

	public virtual void Unlock()
	{
		if (UnityEngine.Time.time >= lastLockTime + lockPause && inCollider)
			inCollider = false;
	}
}
