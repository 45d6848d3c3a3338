/*
 * Drives one enemy mob each frame. It picks a target (the player or a tower found by a sphere
 * search), walks toward it on the XZ plane, and moves between walking, close attack, far attack
 * and an ability mode. Start does one of two things: with setDataContainer set, it copies the
 * inspector tuning into dataGO's MobDataContainer and stops; otherwise it fetches or creates the
 * shared MobDataContainer for this mob's id in the MainSettingsController registry. Most later
 * tuning is read through data, so data must be assigned before Start's animation setup and before
 * Update runs. Update polls CheckSwichMode every frequency seconds and then acts on mode;
 * CloseAttack runs as a coroutine and switches the attackPoints objects on and off.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class MobScript : MonoBehaviour
{
	public GameObject dataGO;

	public bool setDataContainer;

	/// <summary>
	/// When set, and col is non-null, Update resizes col according to distanceToEnemy.
	/// </summary>
	public bool SurvivalMode;

	public Transform target;

	/// <summary>
	/// targetPosition and currentPosition are XZ positions that MoveTo refreshes just before Seek
	/// reads them.
	/// </summary>
	private Vector2 targetPosition;

	private Vector2 currentPosition;

	public bool freezeRotation;

	public float movingSpeed;

	/// <summary>
	/// When set, the mob deals 1000 damage to itself as soon as CheckSwichMode enters close attack.
	/// </summary>
	public bool killMyself;

	private bool moving;

	public bool farAttack;

	public float farAttackRange;

	public float farAttackPause;

	public WeaponScript[] Guns;

	public bool nearAttack;

	public bool attackOnMove;

	/// <summary>
	/// Squared distance to the target, written by CheckSwichMode; attackDistance and farAttackRange
	/// are compared against it directly, so they work on the same squared scale.
	/// </summary>
	public float distanceToEnemy;

	public float attackDistance;

	public float attackShift;

	public int atackOnMoveShift;

	public float attackPause;

	public float attackDamage;

	public Transform[] attackPoints;

	/// <summary>
	/// lastAttackTime starts at -100 in the constructor, so the first attack is never held back by
	/// a pause.
	/// </summary>
	private float lastAttackTime;

	private bool attackPointsSwichedOn;

	public float attackSpeedCoeficient;

	public float runAnimationSpeedCoeff;

	public Mode mode;

	public float frequency;

	private float lastFreqTime;

	private float colsizeX;

	private float colsizeZ;

	private float randsize;

	private BoxCollider col;

	/// <summary>
	/// TryToSwichTarget switches only when a roll of 1 to 9 exceeds this value; with 7, only rolls
	/// of 8 or 9 switch, a 2 in 9 chance.
	/// </summary>
	public int targetFocus;

	/// <summary>
	/// Ascending thresholds that ChooseTarget compares a roll of 1 to 9 against.
	/// </summary>
	public int[] priority;

	public float farAttackSpeedCoeficient;

	public GameObject player;

	public MobDataContainer data;

	public bool targetIsPlayer;

	private Collider[] towers;

	public LayerMask TowersLayer;

	public int nearestSeachRadius;

	public GameObject nearestTower;

	public bool activateAttackPointsDelay;

	public float APDelayTIme;

	public float turningSpeed;

	public bool noThink;

	private float lastSwichModeTime;

	public bool someoneHere;

	public bool gravityOn;

	public Vector3 gravGotoPoint;

	public string animationToPlay;

	/// <summary>
	/// Read in pairs as (start, end] time windows within animationToPlay; see checkTrigger.
	/// </summary>
	public float[] perkOnOffArray;

	public Boo.Lang.ICallable abilFunction;

	/// <summary>
	/// With noThink true by default, Update re-evaluates the mode only for mobs whose data has
	/// farAttack.
	/// </summary>
	public MobScript()
	{
		movingSpeed = 2f;
		attackShift = 2;
		atackOnMoveShift = 2;
		attackPause = 0.5f;
		attackDamage = 10;
		lastAttackTime = -100f;
		attackSpeedCoeficient = 1f;
		runAnimationSpeedCoeff = 1f;
		frequency = 0.8f;
		farAttackSpeedCoeficient = 1;
		turningSpeed = 2;
		noThink = true;
		someoneHere = true;
	}

	public virtual IEnumerator Start()
	{
		// Template mode copies the tuning into the container and ends the coroutine, so none of
		// the setup below runs.
		if (setDataContainer)
		{
			MobDataContainer mobDataContainer = (MobDataContainer)dataGO.GetComponent(typeof(MobDataContainer));
			mobDataContainer.mobName = gameObject.name;
			mobDataContainer.movingSpeed = movingSpeed;
			mobDataContainer.farAttack = farAttack;
			mobDataContainer.farAttackRange = farAttackRange;
			mobDataContainer.farAttackPause = farAttackPause;
			mobDataContainer.nearAttack = nearAttack;
			mobDataContainer.attackOnMove = attackOnMove;
			mobDataContainer.attackDistance = attackDistance;
			mobDataContainer.attackShift = attackShift;
			mobDataContainer.atackOnMoveShift = atackOnMoveShift;
			mobDataContainer.attackPause = attackPause;
			mobDataContainer.attackDamage = attackDamage;
			mobDataContainer.attackSpeedCoeficient = attackSpeedCoeficient;
			mobDataContainer.runAnimationSpeedCoeff = runAnimationSpeedCoeff;
			mobDataContainer.frequency = frequency;
			mobDataContainer.turningSpeed = turningSpeed;
			mobDataContainer.targetFocus = targetFocus;
			mobDataContainer.priority = priority;
			mobDataContainer.farAttackSpeedCoeficient = farAttackSpeedCoeficient;
			mobDataContainer.activateAttackPointsDelay = activateAttackPointsDelay;
			mobDataContainer.APDelayTIme = APDelayTIme;
			yield break;
		}
		// Each gun is enabled but told to stop shooting until FarAttack starts it.
		if (Guns != null)
		{
			int gunIndex = 0;
			WeaponScript[] guns = Guns;
			int gunCount = guns.Length;
			while (gunIndex < gunCount)
			{
				guns[gunIndex].enabled = true;
				guns[gunIndex].StartCoroutine(guns[gunIndex].setShootingStatus(false));
				gunIndex++;
			}
		}
		MainSettingsController msc = MainSettingsController.registry.msc;
		if (!data)
		{
			MobDataContainer mobData = (MobDataContainer)dataGO.GetComponent(typeof(MobDataContainer));
			// Grows the registry so the id is a valid index; for example, id 3 with length 2
			// becomes length 4.
			if (mobData.id >= msc.mobDataContainers.length)
			{
				msc.mobDataContainers.length = mobData.id + 1;
			}
			if (RuntimeServices.ToBool(msc.mobDataContainers[mobData.id]))
			{
				mobData = msc.mobDataContainers[mobData.id] as MobDataContainer;
				mobData.SetMe(gameObject);
			}
			else
			{
				// Waits two frames and checks again, so a container that another mob of the same
				// id registers in the meantime is reused rather than duplicated.
				yield return null;
				yield return null;
				if (!RuntimeServices.ToBool(msc.mobDataContainers[mobData.id]))
				{
					// Creates a new container from dataGO; one more frame passes before SetMe is
					// called on it.
					GameObject mobContainerObject = (GameObject)Instantiate(dataGO, Vector3.zero, Quaternion.identity);
					mobData = (MobDataContainer)mobContainerObject.GetComponent(typeof(MobDataContainer));
					mobData.SetMobType(mobData.referenceMobPrefab);
					yield return null;
					mobData.SetMe(gameObject);
				}
				else
				{
					mobData = msc.mobDataContainers[mobData.id] as MobDataContainer;
					mobData.SetMe(gameObject);
				}
			}
		}
		if (animation)
		{
			if (animation["idle"])
			{
				animation["idle"].wrapMode = WrapMode.Loop;
				animation["idle"].layer = -1;
			}
			if (animation["run"])
			{
				animation["run"].wrapMode = WrapMode.Loop;
				animation["run"].speed = data.assignedRunAnimWithSpeed;
			}
			if (animation["attack"])
			{
				animation["attack"].wrapMode = WrapMode.Loop;
				animation["attack"].speed = data.animSpeedEquialAttackPause;
				// The attack clip ends up with WrapMode.Once, so each attack plays a single time.
				animation["attack"].wrapMode = WrapMode.Once;
				// Attack-on-move mobs play the attack additively on layer 20 so it overlays the
				// run clip.
				if (data.attackOnMove)
				{
					animation["attack"].layer = 20;
					animation["attack"].blendMode = AnimationBlendMode.Additive;
					animation["attack"].wrapMode = WrapMode.Once;
				}
			}
			if (animation["farAttack"])
			{
				animation["farAttack"].wrapMode = WrapMode.Loop;
				animation["farAttack"].wrapMode = WrapMode.Once;
				animation["farAttack"].speed = data.animSpeedEquialFarAttackPause;
				// farAttack speed uses animSpeedEquialAttackPause when that exceeds
				// attackSpeedCoeficient, and farAttackSpeedCoeficient otherwise.
				if (data.animSpeedEquialAttackPause > data.attackSpeedCoeficient)
				{
					animation["farAttack"].speed = data.animSpeedEquialAttackPause;
				}
				else
				{
					animation["farAttack"].speed = data.farAttackSpeedCoeficient;
				}
			}
			// The run speed is applied again only when the model has a "run" clip.
			if (animation["run"])
			{
				animation["run"].speed = data.assignedRunAnimWithSpeed;
			}
		}
		someoneHere = true;
		ChooseTarget();
		// Yields one frame per attack point, so the damage hand-off (truncated to int) and
		// deactivation are spread over frames.
		if (data.nearAttack)
		{
			int i = 0;
			while (i < attackPoints.Length)
			{
				yield return null;
				AttackPointScript attackPointScript = (AttackPointScript)attackPoints[i].gameObject.GetComponent(typeof(AttackPointScript));
				if (attackPointScript)
				{
					attackPointScript.attackDamage = (int)data.attackDamage;
				}
				attackPoints[i].gameObject.active = false;
				i++;
			}
		}
	}

	/// <summary>
	/// Sets target and attackDistance. For the player the distance is 4 + attackShift, plus 2 when
	/// the shift is under 4: a shift of 2 gives 8, a shift of 5 gives 9. attackOnMove mobs then add
	/// atackOnMoveShift.
	/// </summary>
	public virtual void SetTarget(Transform summoner)
	{
		if (player)
		{
			CharacterController contrComp = (CharacterController)player.GetComponent(typeof(CharacterController));
			float radius = contrComp.radius;
			if (summoner == player.transform)
			{
				target = player.transform;
				targetIsPlayer = true;
				attackDistance = 4 + data.attackShift;
				if (data.attackShift < 4)
				{
					attackDistance += 2;
				}
			}
			else
			{
				target = summoner.transform;
				targetIsPlayer = false;
				SphereCollider color = (SphereCollider)target.GetComponent(typeof(SphereCollider));
				float hasColSize;
				if (color)
				{
					hasColSize = color.radius;
				}
				else
				{
					hasColSize = ((Collider)target.GetComponent(typeof(Collider))).bounds.extents.z;
				}
				// hasColSize comes from the SphereCollider radius or, failing that, the collider's
				// z extent; both feed attackDistance below.
				{
					// Sizes are squared so their sum matches the squared distanceToEnemy; a target
					// radius of 1.5 (2.25), an own sphere radius of 1 at scale 2 (4) and a shift
					// of 2 give 8.25.
					hasColSize *= hasColSize;
					float thisColSize = 0;
					if ((SphereCollider)gameObject.GetComponent(typeof(SphereCollider)))
					{
						thisColSize = ((SphereCollider)gameObject.GetComponent(typeof(SphereCollider))).radius;
					}
					else
					{
						if ((BoxCollider)gameObject.GetComponent(typeof(BoxCollider)))
						{
							thisColSize = ((BoxCollider)gameObject.GetComponent(typeof(BoxCollider))).size.z;
						}
					}
					thisColSize *= transform.localScale.z;
					thisColSize *= thisColSize;
					attackDistance = thisColSize + hasColSize + data.attackShift;
				}
			}
			if (data.attackOnMove)
			{
				attackDistance += data.atackOnMoveShift;
			}
		}
	}

	/// <summary>
	/// The loop stops at the first i where the roll lies in (priority[i], priority[i+1]] and scans
	/// only i &lt; Length - 2. With {0,5,9}, a roll of 3 gives i = 0 and targets the player; a roll
	/// of 7 leaves i = 1 and picks a tower. Any other i leaves target unchanged.
	/// </summary>
	public virtual void ChooseTarget()
	{
		int maxPriority = UnityEngine.Random.Range(1, 10);
		int i = 0;
		for (; i < priority.Length - 2; i++)
		{
			if (maxPriority > priority[i] && maxPriority <= priority[i + 1])
			{
				break;
			}
		}
		if (i == 0 && player)
		{
			SetTarget(player.transform);
		}
		if (i == 1)
		{
			FindNearestTower();
			if (nearestTower)
			{
				SetTarget(nearestTower.transform);
			}
			else
			{
				if (player)
				{
					SetTarget(player.transform);
				}
			}
		}
	}

	public virtual void TryToSwichTarget(Transform targ)
	{
		int maxAttempt = UnityEngine.Random.Range(1, 10);
		if (maxAttempt > targetFocus)
		{
			SetTarget(targ);
		}
	}

	/// <summary>
	/// nearestSeachRadius is a field that grows by 10 per attempt across calls; from 0 it tries 10
	/// to 50 and then 250, and the next call starts at 60. The first collider returned is taken.
	/// </summary>
	public virtual void FindNearestTower()
	{
		nearestTower = null;
		for (int i = 0; i < 5; i++)
		{
			nearestSeachRadius += 10;
			towers = Physics.OverlapSphere(transform.position, nearestSeachRadius, data.TowersLayer);
			if (towers.Length > 0)
			{
				nearestTower = towers[0].gameObject;
				return;
			}
		}
		towers = Physics.OverlapSphere(transform.position, 250, data.TowersLayer);
		if (towers.Length > 0)
		{
			nearestTower = towers[0].gameObject;
		}
	}

	/// <summary>
	/// Animation speed = movSpeed / clip length * runAnimationSpeedCoeff; for example, 3 / 1.5 * 1
	/// = 2.
	/// </summary>
	public virtual void SetRunSpeed(float movSpeed)
	{
		if ((AnimationState)animation["run"])
		{
			movingSpeed = movSpeed;
			float newAnimSpeed = movSpeed / animation["run"].clip.length * data.runAnimationSpeedCoeff;
			animation["run"].speed = newAnimSpeed;
		}
	}

	/// <summary>
	/// Speed = clip length / pause * coefficient, with the coefficient as a floor: length 1 and
	/// pause 0.5 give 2, while pause 2 gives 0.5, which is raised to 1.
	/// </summary>
	public virtual void SetCloseAttackSpeed(float atcPause)
	{
		if ((AnimationState)animation["attack"])
		{
			attackPause = atcPause;
			float newAnimSpeed = animation["attack"].clip.length / atcPause * data.attackSpeedCoeficient;
			if (newAnimSpeed > data.attackSpeedCoeficient)
			{
				animation["attack"].speed = newAnimSpeed;
			}
			else
			{
				animation["attack"].speed = data.attackSpeedCoeficient;
			}
		}
		if (activateAttackPointsDelay)
		{
			// The delay scales inversely with the playback speed. This divides on every call, so
			// calling it twice compounds the delay.
			APDelayTIme /= animation["attack"].speed;
		}
	}

	/// <summary>
	/// Writes the same attackPause field that close attacks use, with the same formula and floor
	/// applied to the far attack clip.
	/// </summary>
	public virtual void SetFarAttackSpeed(float farAtcPause)
	{
		if ((AnimationState)animation["farAttack"])
		{
			attackPause = farAtcPause;
			float newAnimSpeed = animation["farAttack"].clip.length / farAtcPause * data.farAttackSpeedCoeficient;
			if (newAnimSpeed > data.farAttackSpeedCoeficient)
			{
				animation["farAttack"].speed = newAnimSpeed;
			}
			else
			{
				animation["farAttack"].speed = data.farAttackSpeedCoeficient;
			}
		}
	}

	public virtual Vector2 V3ToV2(Transform v3)
	{
		return new Vector2(v3.position.x, v3.position.z);
	}

	public virtual Vector3 V2ToV3(Vector2 v2)
	{
		return new Vector3(v2.x, 0, v2.y);
	}

	/// <summary>
	/// Returns a vector of length movingSpeed from currentPosition toward targetPosition, or zero
	/// when the two coincide.
	/// </summary>
	public virtual Vector2 Seek(Vector2 targetPosition, float weight)
	{
		return (targetPosition - currentPosition).normalized * movingSpeed;
	}

	/// <summary>
	/// Slow turners (turningSpeed under 2) idle instead of walking while facing more than 30
	/// degrees away, so they finish turning first. Each step moves movingSpeed * deltaTime on XZ.
	/// </summary>
	public virtual void MoveTo(Transform target)
	{
		if (!freezeRotation)
		{
			RotateTowards(target.position);
		}
		if (data.turningSpeed < 2)
		{
			float ang = Vector3.Angle(target.position - transform.position, transform.forward);
			if (ang > 30)
			{
				if (animation && (AnimationState)animation["idle"])
				{
					animation.Stop("run");
				}
				animation.CrossFade("idle", 0.2f);
				return;
			}
		}
		if (animation && (AnimationState)animation["run"])
		{
			animation.CrossFade("run", 0.2f);
		}
		currentPosition = V3ToV2(transform);
		targetPosition = V3ToV2(target.transform);
		transform.position = transform.position + V2ToV3(Seek(targetPosition, 1f)) * Time.deltaTime;
	}

	/// <summary>
	/// Each frame closes a turningSpeed * deltaTime fraction of the remaining turn, for example 2 *
	/// 0.02 = 4%; resetting the Euler angles keeps only the yaw.
	/// </summary>
	public virtual void RotateTowards(Vector3 position)
	{
		Vector3 direction = position - transform.position;
		direction.y = 0;
		transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(direction), data.turningSpeed * Time.deltaTime);
		transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
	}

	/// <summary>
	/// Walk is requested first and is subject to SwichMode's one-second hold, but close and far
	/// attack are assigned directly and so take effect at once. When neither range applies, the
	/// guns are told to stop.
	/// </summary>
	public virtual void CheckSwichMode()
	{
		distanceToEnemy = (target.position - transform.position).sqrMagnitude;
		SwichMode(Mode.walk);
		if (data.nearAttack && !(distanceToEnemy > attackDistance))
		{
			mode = Mode.closeAttack;
			if (killMyself && (bool)transform.collider)
			{
				LifeControl enemyLifeScript = (LifeControl)gameObject.GetComponent("LifeControl");
				if (enemyLifeScript)
				{
					// Swaps in the self-kill death object before the lethal damage, so this death
					// uses that replacement.
					enemyLifeScript.deathReplacement = new DeathObject[]
					{
						enemyLifeScript.deathReplacementKillSelf
					};
					enemyLifeScript.ApplyDamage(1000);
				}
				else
				{
					PlayerScript plScript = (PlayerScript)gameObject.GetComponent("PlayerScript");
					if (plScript)
					{
						plScript.ApplyDamage(1000);
					}
				}
			}
		}
		else
		{
			if (data.farAttack && !(distanceToEnemy > data.farAttackRange))
			{
				mode = Mode.farAttack;
			}
			else
			{
				if (Guns != null)
				{
					int gunIndex = 0;
					WeaponScript[] guns = Guns;
					int gunCount = guns.Length;
					while (gunIndex < gunCount)
					{
						guns[gunIndex].StartCoroutine(guns[gunIndex].setShootingStatus(false));
						gunIndex++;
					}
				}
			}
		}
		// Attack points are switched off once the attack clip stops or the mob leaves close
		// attack.
		if (attackPointsSwichedOn && (!animation.IsPlaying("attack") || mode != Mode.closeAttack))
		{
			int i = 0;
			while (i < attackPoints.Length)
			{
				attackPoints[i].gameObject.active = false;
				i++;
			}
			attackPointsSwichedOn = false;
		}
	}

	/// <summary>
	/// Ignores requests within one second of the last switch: after a switch at 10.0 s, a request
	/// at 10.8 s is dropped and one at 11.01 s is accepted.
	/// </summary>
	public virtual void SwichMode(Mode mod)
	{
		if (mode != mod)
		{
			if (!(Time.time <= lastSwichModeTime + 1))
			{
				lastSwichModeTime = Time.time;
				mode = mod;
			}
		}
	}

	/// <summary>
	/// Update starts this coroutine on every close-attack frame, so several can be running at once.
	/// The first block starts a swing once the clip's duration has passed since lastAttackTime
	/// (length 1 at speed 2 gives 0.5 s) and exits early while the clip is mid-play. The second
	/// block repeats the swing gated by attackPause and switches on every attack point.
	/// </summary>
	public virtual IEnumerator CloseAttack()
	{
		if ((bool)target)
		{
			transform.LookAt(target);
			Quaternion rotation = transform.rotation;
			// Clearing the quaternion's x and z components removes pitch and roll from the LookAt
			// result.
			rotation.x = 0;
			transform.rotation = rotation;
			rotation = transform.rotation;
			rotation.z = 0;
			transform.rotation = rotation;
			if (attackOnMove && !(distanceToEnemy < attackDistance))
			{
				animation["attack"].blendMode = AnimationBlendMode.Additive;
				MoveTo(target);
			}
			else
			{
				animation.Stop("run");
				if ((AnimationState)animation["attack"])
				{
					animation["attack"].blendMode = AnimationBlendMode.Blend;
				}
				if ((AnimationState)animation["idle"])
				{
					animation.CrossFade("idle");
				}
			}
			if (Time.time >= lastAttackTime + animation["attack"].length / animation["attack"].speed)
			{
				if (animation["attack"].normalizedTime == 0)
				{
					if ((AnimationState)animation["attack"])
					{
						if (attackOnMove && !(distanceToEnemy <= attackDistance))
						{
							animation.Blend("attack");
						}
						else
						{
							animation.CrossFade("attack");
						}
					}
					lastAttackTime = Time.time;
					// Player targets are hit through the attack point objects; any other target
					// receives attackDamage directly through ApplyDamage.
					if (targetIsPlayer)
					{
						if (activateAttackPointsDelay)
						{
							yield return new WaitForSeconds(APDelayTIme);
						}
						SetAttackPointsActive(true);
					}
					else
					{
						target.gameObject.SendMessage("ApplyDamage", attackDamage, SendMessageOptions.DontRequireReceiver);
					}
				}
				else
				{
					yield break;
				}
			}
		}
		if ((bool)target)
		{
			transform.LookAt(target);
			Quaternion rotation = transform.rotation;
			rotation.x = 0;
			transform.rotation = rotation;
			rotation = transform.rotation;
			rotation.z = 0;
			transform.rotation = rotation;
			if (data.attackOnMove && !(distanceToEnemy < attackDistance))
			{
				animation["attack"].blendMode = AnimationBlendMode.Additive;
			}
			else
			{
				if (animation.IsPlaying("run"))
				{
					animation.Stop("run");
				}
				if ((AnimationState)animation["attack"])
				{
					animation["attack"].blendMode = AnimationBlendMode.Blend;
				}
				if ((AnimationState)animation["idle"])
				{
					animation.CrossFade("idle");
				}
			}
			if (Time.time > lastAttackTime + attackPause)
			{
				if ((AnimationState)animation["attack"])
				{
					if (data.attackOnMove && !(distanceToEnemy <= attackDistance))
					{
						animation.Blend("attack");
					}
					else
					{
						animation.CrossFade("attack");
					}
				}
				lastAttackTime = Time.time;
				if (activateAttackPointsDelay)
				{
					yield return new WaitForSeconds(APDelayTIme);
				}
				int i = 0;
				while (i < attackPoints.Length)
				{
					attackPoints[i].gameObject.active = true;
					i++;
				}
				attackPointsSwichedOn = true;
			}
		}
	}

	/// <summary>
	/// A slow turner that faces more than 30 degrees away crossfades to idle, but in the same frame
	/// it still rotates, starts shooting and plays farAttack; the angle is also printed to the log.
	/// </summary>
	public virtual void FarAttack()
	{
		if ((bool)target)
		{
			if (data.turningSpeed < 2)
			{
				float ang = Vector3.Angle(target.position - transform.position, transform.forward);
				print(ang);
				if (ang > 30)
				{
					if (animation && (AnimationState)animation["idle"])
					{
						animation.Stop("run");
					}
					animation.CrossFade("idle", 0.2f);
				}
			}
			RotateTowards(target.position);
			triggerWeaponShoot(true);
			if ((AnimationState)animation["farAttack"])
			{
				animation.CrossFade("farAttack");
			}
		}
	}

	/// <summary>
	/// Dereferences target for every gun, so callers must have a non-null target.
	/// </summary>
	public virtual void triggerWeaponShoot(bool state)
	{
		if (Guns != null)
		{
			int gunIndex = 0;
			WeaponScript[] guns = Guns;
			int gunCount = guns.Length;
			while (gunIndex < gunCount)
			{
				guns[gunIndex].target = target.gameObject;
				guns[gunIndex].StartCoroutine(guns[gunIndex].setShootingStatus(state));
				gunIndex++;
			}
		}
	}

	public virtual void Update()
	{
		// While gravityOn is set, the mob drifts toward gravGotoPoint, covering deltaTime/5 of the
		// remaining gap each frame, and all other logic is skipped.
		if (gravityOn)
		{
			transform.Translate((gravGotoPoint - transform.position) * Time.deltaTime / 5, Space.World);
			return;
		}
		// Every frame, height is pinned to this fixed y and any rigidbody velocity is cleared, so
		// physics never moves the mob.
		float Yfix = -5.65987f;
		Vector3 position = transform.position;
		position.y = Yfix;
		transform.position = position;
		if (transform.gameObject.rigidbody)
		{
			transform.gameObject.rigidbody.velocity = Vector3.zero;
		}
		if (!someoneHere)
		{
			if ((AnimationState)animation["idle"])
			{
				animation.CrossFade("idle");
			}
			return;
		}
		// Collider scale depends on squared distance: within attackDistance + 50 it uses the base
		// size, beyond that x1 and z1.5, and beyond + 300 x1.2 and z2. With attackDistance 8, a
		// distance of 400 gives x1.2 and z2.
		if (SurvivalMode && col)
		{
			if (!(distanceToEnemy < attackDistance + 50))
			{
				Vector3 size = col.size;
				size.x = colsizeX * 1;
				col.size = size;
				size = col.size;
				size.z = colsizeZ * 1.5f;
				col.size = size;
			}
			else
			{
				Vector3 size = col.size;
				size.x = colsizeX;
				col.size = size;
				size = col.size;
				size.z = colsizeZ;
				col.size = size;
			}
			if (!(distanceToEnemy < attackDistance + 300))
			{
				Vector3 size = col.size;
				size.x = colsizeX * 1.2f;
				col.size = size;
				size = col.size;
				size.z = colsizeZ * 2;
				col.size = size;
			}
		}
		if (target)
		{
			// Only targets on layer 15 or tagged Player get throttled mode checks; any other
			// target triggers ChooseTarget each frame, though the current mode still runs.
			if (target.gameObject.layer == 15 || target.gameObject.CompareTag("Player"))
			{
				if ((!noThink || data.farAttack) && !(mode == Mode.AbilityMode) && !(Time.time < lastFreqTime + frequency))
				{
					lastFreqTime = Time.time;
					CheckSwichMode();
				}
			}
			else
			{
				ChooseTarget();
			}
			switch (mode)
			{
			case Mode.walk:
				MoveTo(target);
				break;
			case Mode.closeAttack:
				if (animation && (AnimationState)animation["idle"])
				{
					animation.CrossFade("idle", 0.2f);
				}
				// Starts a new CloseAttack coroutine every frame spent in this mode.
				StartCoroutine(CloseAttack());
				break;
			case Mode.farAttack:
				if (animation && (AnimationState)animation["idle"])
				{
					animation.CrossFade("idle", 0.2f);
				}
				FarAttack();
				break;
			case Mode.AbilityMode:
				AbilityBehaviour();
				break;
			}
			return;
		}
		// If ChooseTarget still finds nothing, someoneHere is cleared, so later frames only idle
		// until it is set again.
		ChooseTarget();
		if (!target)
		{
			someoneHere = false;
			if (animation && (AnimationState)animation["run"])
			{
				if (animation.IsPlaying("run"))
				{
					animation.Stop("run");
				}
			}
		}
	}

	public virtual void SetAttackPointsActive(bool setting)
	{
		int i = 0;
		while (i < attackPoints.Length)
		{
			attackPoints[i].gameObject.active = setting;
			i++;
		}
		attackPointsSwichedOn = setting;
	}

	/// <summary>
	/// Each frame it plays animationToPlay and passes abilFunction one argument: whether the clip
	/// time is inside a perk window.
	/// </summary>
	public virtual void AbilityBehaviour()
	{
		if (!freezeRotation)
		{
			RotateTowards(target.position);
		}
		animation.CrossFade(animationToPlay);
		if (!RuntimeServices.EqualityOperator(abilFunction, null))
		{
			abilFunction.Call(new object[]
			{
				checkTrigger()
			});
		}
	}

	/// <summary>
	/// Scans (start, end] pairs; with {0.2, 0.5, 1.0, 1.3}, a time of 0.4 gives true and 0.7 gives
	/// false, and an unpaired last element is ignored.
	/// </summary>
	public virtual bool checkTrigger()
	{
		int i = 0;
		while (i < perkOnOffArray.Length - 1)
		{
			if (animation[animationToPlay].time > perkOnOffArray[i] && animation[animationToPlay].time <= perkOnOffArray[i + 1])
			{
				return true;
			}
			i += 2;
		}
		return false;
	}

	public virtual void Main()
	{
	}
}
