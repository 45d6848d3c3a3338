/*
 * Holds the tunable settings of one mob type, and SetMobType turns them into derived values that
 * are copied onto mob instances. SetMobType adds the container to the shared mobDataContainers
 * list by id and spawns an inactive reference copy of the prefab. It then squares the range
 * values, builds a cumulative priority table, scales speed by difficulty and works out animation
 * playback speeds from clip lengths. SetMe pushes the current values into a MobScript and points
 * it back at this container, so before SetMobType runs it hands out the raw inspector values.
 */
using UnityEngine;

public class MobDataContainer : MonoBehaviour {
	public string mobName;
	public int id;
	
	public GameObject referenceMobPrefab;
	[HideInInspector]
	public bool SurvivalMode;
	public float movingSpeed = 2.0f;
	public bool farAttack;
	public float farAttackRange;
	public float farAttackPause;
	public bool 	nearAttack;
	
	public bool attackOnMove;
	public float attackDistance;
	public float attackShift =2;
	public int atackOnMoveShift =2;
	public float attackPause= 0.5f; // подбираеться к скорости анимации 
	public float attackDamage= 10;
	public float attackSpeedCoeficient= 1; // скорость анимации атаки
	public float runAnimationSpeedCoeff= 1;
	public float frequency=0.8f;
	[HideInInspector]
	public float colsizeX;
	[HideInInspector]
	public float colsizeZ;
	[HideInInspector]
	public float randsize;
	public float turningSpeed  = 2;
	public BoxCollider col;
	public int targetFocus;
	public int[] priority;
	public float farAttackSpeedCoeficient = 1;
	
	public GameObject player;
	public LayerMask				TowersLayer;
	public bool activateAttackPointsDelay;
	public float APDelayTIme = 1;
	[HideInInspector]
	public float assignedRunAnimWithSpeed;
	[HideInInspector]
	public float animSpeedEquialAttackPause;
	[HideInInspector]
	public float animSpeedEquialFarAttackPause;
	[HideInInspector]
	public GameObject referenceMobInstance;
	
	

 	public virtual void SetMobType(GameObject mob)	{
		MainSettingsController msc = MainSettingsController.registry.msc;
		GPTypeController gptc = MainSettingsController.registry.gptc;
		
		// The list grows to id+1 so index id exists; the first container stored for an id stays,
		// and later ones with the same id are not stored.
		if (id >= msc.mobDataContainers.length)  msc.mobDataContainers.length = id+1;
		if (msc.mobDataContainers[id] == null)  msc.mobDataContainers[id] = this;
		referenceMobInstance = Instantiate(referenceMobPrefab, new Vector3(-273,0,0), Quaternion.identity) as GameObject;
		referenceMobInstance.name = referenceMobPrefab.name;
		// Unless the spawned copy's LifeControl has dontPlus1 set, the alive-mob count in
		// MemManagementScr is lowered by one for this reference copy.
		if (!(referenceMobInstance.GetComponent(typeof(LifeControl)) as LifeControl).dontPlus1)(GameObject.Find("MemoryManagement").GetComponent(typeof(MemManagementScr)) as MemManagementScr).AliveMobsOnScene -= 1;
		referenceMobInstance.SetActiveRecursively(false);
		player = MainSettingsController.registry.player;
		// Squaring happens in place, so each further call squares again: a far range of 5 becomes
		// 25, then 625.
		farAttackRange*=farAttackRange;
		attackShift*=attackShift;
		atackOnMoveShift*=atackOnMoveShift;
		
		// Rush and Survival both set survival mode; every other gameplay type clears it.
		if ((gptc.GameplayType == GPType.Rush)||(gptc.GameplayType == GPType.Survival)) SurvivalMode = true; else SurvivalMode = false;
		
		TowersLayer = 1 << 15;
		// Builds the cumulative table {0, p0, p0+p1}: priority {4,6} becomes {0,4,10}. Only the
		// first two entries are read, and an empty priority falls back to {0,3,10} in tower
		// defence or {0,5,10} otherwise.
		UnityScript.Lang.Array a = new UnityScript.Lang.Array(typeof(int));	
		
		if (gptc.GameplayType == GPType.TowerDefence)
		if (priority.Length==0) 
		{	a[0]=0; a[1]=3; a[2]=10;			
		}	else 		{	a.length = 3; a[0]=0; a[1]=priority[0]; a[2]=(priority[0]+priority[1]);		}
		else 
			if (priority.Length==0)
		{	a[0]=0; a[1]=5; a[2]=10;}
		else {	a.length = 3; a[0]=0; a[1]=priority[0]; a[2]=(priority[0]+priority[1]);};		


		priority = a.ToBuiltin(typeof(int)) as int[];
		// A zero targetFocus takes the second table entry, for example 5 with the default used
		// outside tower defence.
		if (targetFocus == 0) targetFocus=priority[1];

		// Speed 2 with coefficient 1.5 and cap 2.5 gives 3, clamped to 2.5.
		movingSpeed = Mathf.Clamp (movingSpeed * msc.currentDifficulitySettings.mobSpeedCoeff,0 ,msc.currentDifficulitySettings.mobMaxSpeedCoef);
		// Clips are read from the mob argument, not from the reference copy: speed 2, a 1 s run
		// clip and coefficient 1 give 2.
		if(mob.animation["run"]) assignedRunAnimWithSpeed= movingSpeed/ mob.animation["run"].clip.length* runAnimationSpeedCoeff;
		if (mob.animation["attack"])
		{	animSpeedEquialAttackPause = mob.animation["attack"].clip.length/ attackPause*attackSpeedCoeficient;
			// A 1 s attack clip with attackPause 0.5 and coefficient 1 gives 2, so APDelayTIme 1
			// becomes 0.5; a 0.4 s clip gives 0.8, which is raised to 1.
			if (animSpeedEquialAttackPause <= attackSpeedCoeficient) animSpeedEquialAttackPause = attackSpeedCoeficient;
			// The attack point delay scales inversely with the same playback factor.
			if (activateAttackPointsDelay) 	APDelayTIme/=animSpeedEquialAttackPause;
		}
		// Far attack uses the same ratio with farAttackPause, but with no lower bound.
		if (mob.animation["farAttack"]) animSpeedEquialFarAttackPause = mob.animation["farAttack"].clip.length / farAttackPause* farAttackSpeedCoeficient;
		SetMe(referenceMobInstance);
		
		}
	
	public virtual void SetMe(GameObject mob){ // согласование параметров в mobScript конкретного экземпляра с текущими значениями в *Setup заданного типа (в виде префаба)
	
		// The data back-reference lets the instance reach this container's other settings.
		MobScript curMobScript=  mob.GetComponent(typeof( MobScript)) as MobScript;
		curMobScript.player =    player;
		curMobScript.farAttackRange = farAttackRange;
		curMobScript.attackShift = attackShift;
		curMobScript.atackOnMoveShift = atackOnMoveShift;
		curMobScript.SurvivalMode = SurvivalMode;
		curMobScript.TowersLayer = 1 << 15; // 15 - пика с целью атаки
		curMobScript.priority =priority;
		curMobScript.targetFocus = targetFocus;
		curMobScript.movingSpeed = movingSpeed;
		curMobScript.attackPause = attackPause;
		curMobScript.APDelayTIme= APDelayTIme;
		curMobScript.data = this;
	}
}
