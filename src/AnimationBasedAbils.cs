/*
 * Runs a mob's ability as a sequence of animation-timed steps taken from abilities. Activate
 * stores the summoner and its MobScript, then nextAbil loads the next AbilParams: it sets the
 * mob's animation and AbilityMode, resolves the step's behaviour to a callable, and, when that
 * resolves, installs abilUpdate as the MobScript's abilFunction. abilUpdate runs the behaviour
 * with a state flag and uses animationLoopEnd to count clip loops before moving to the next step.
 * When the steps run out, Deactivate undoes shield, speed, gun and mode, resets the index and may
 * call SNA on the summoner's MobAbilitiesScript.
 */
using UnityEngine;

[System.Serializable]
public class AnimationBasedAbils : MonoBehaviour
{
	public bool showAnimationTime;	
	public AbilParams ability;

	/// <summary>
	/// Set by Activate and read by nextAbil, Deactivate and the behaviour methods, so Activate must
	/// run before any of them.
	/// </summary>
	private GameObject summonerGO;


	public AbilParams[] abilities;
	/// <summary>
	/// Index of the next step to load; nextAbil increments it and Deactivate resets it to 0.
	/// </summary>
	public int curAbilIndex  = 0;
	
	
	/// if true - premanently active OnUpdate
	/// if false - single shot from abilFoo (later null)
	/// state - from MobScript.gun state
	public bool curFunctionRequireStateOnUpdate  = false;
	
	public bool animationBasedAbil  = false;	
	
	/// <summary>
	/// Built by nextAbil as 0, 15%, 80% and 100% of the clip length; [0] to [1] is the start window
	/// and [2] to [3] the end window.
	/// </summary>
	public float [] animationStartEndPares;
	/// <summary>
	/// Which window animationLoopEnd is waiting for; set true at each step start and after each end
	/// window.
	/// </summary>
	private bool listenAnimationStart  = true;

	/// <summary>
	/// Loops still to play; the step ends once it drops below zero.
	/// </summary>
	public int animationLoopsToDeactivate;
	private MobScript ms;
	
	//instantiates a sheild object if applicable
	public bool sheild  = false;

	
	private GameObject sheildInst;
	
	public bool speedUp  = false;
	
	public float [] perkOnOffArray;
	
	public GameObject sheildGO;
	
	public string animationToPlayName;
	
	/// <summary>
	/// Behaviour of the current step; cleared after a one-shot call so it runs only once.
	/// </summary>
	public Boo.Lang.ICallable abilFoo;
			
	/// <summary>
	/// Adapts a delegate to ICallable by invoking it dynamically, so the argument array must match
	/// the delegate's parameters.
	/// </summary>
	private class CallableFunction : Boo.Lang.ICallable
	{
		private System.Delegate function;
		
		public CallableFunction ( System.Delegate  function ){
			this.function = function;
		}
		
		public object Call ( object[]  args ){
			return function.DynamicInvoke(args);
		}
	}

	public virtual void  Activate ( GameObject  summoner ){
			print (name+" Activate");
			this.summonerGO = summoner;
			ms = summonerGO.GetComponent<MobScript>();
			// Loads the step at curAbilIndex, which is 0 at first and after each Deactivate.
			this.nextAbil();
	}




	public virtual void nextAbil (){
		// Applied on every step, not only the first; an existing shield instance is reactivated
		// instead of being created again.
		if(sheild){
			if(sheildInst==null){
				sheildInst = (GameObject)Instantiate(sheildGO, transform.position, transform.rotation);
				sheildInst.transform.parent = summonerGO.transform;
			}else{
				sheildInst.SetActiveRecursively(true);
			}
			summonerGO.GetComponent<LifeControl>().lockDamage = true;

		}
				
		// Sets five times the base speed rather than multiplying the current one, so repeated
		// steps do not compound; Deactivate restores movingSpeed.
		if(speedUp) ms.SetRunSpeed(ms.data.movingSpeed * 5);
		
		
		if(animationBasedAbil){
			print(curAbilIndex + " " + abilities.Length);
			// After the last step the sequence ends through Deactivate, which also notifies the
			// summoner.
			if(curAbilIndex >= abilities.Length) {
				print("if (curAbilIndex >= abilities.length)");
				Deactivate(false);
			}else{

				ability = abilities[curAbilIndex];
				curAbilIndex++	;

				ms.perkOnOffArray = ability.bahaviourOnOffArray;
				
				ms.animationToPlay = ability.animationName;
				// If the clip's time passes its length, animationLoopEnd calls Play again.
				summonerGO.animation[ability.animationName].wrapMode = WrapMode.Once;
				ms.mode = Mode.AbilityMode;		
				// An unknown name yields null, which leaves the previous abilFoo, flag and
				// abilFunction unchanged.
				Boo.Lang.ICallable foo = getFunctionByName(ability.behaviourFunction.ToString());
				
				if(foo!=null){
					abilFoo = foo;
					curFunctionRequireStateOnUpdate = false;
					ms.abilFunction = new CallableFunction(new System.Action<bool>(this.abilUpdate));
					
					
				}
				
				// Gun steps get the state flag on every update, and each AbilParams creates its
				// gun instance once and reuses it.
				if(ability.behaviourFunction.ToString() == "ActivateGun"){
					curFunctionRequireStateOnUpdate = true;
					
					if(ability.behaviourGOInst==null)
						ability.behaviourGOInst = (GameObject)Instantiate(ability.behaviourGO, transform.position, transform.rotation);
					
					pickGun(summonerGO, ability.behaviourGOInst);
				}
				
				
				listenAnimationStart = true;
				animationLoopsToDeactivate = ability.animationLoopsToExit;
				// The counter has to drop below zero, so one loop is subtracted here:
				// animationLoopsToExit 3 gives 2, and the step changes at the end of the third
				// loop.
				animationLoopsToDeactivate--;
				
				if(animationLoopsToDeactivate<0) animationLoopsToDeactivate= 0;
				
				// For a 2-second clip this gives {0, 0.3, 1.6, 2}.
				var b = new float[]{0,0,0,0};
				b[0] = 0;
				b[1] = summonerGO.animation[ability.animationName].length *0.15f;
				b[2] = summonerGO.animation[ability.animationName].length *0.8f;
				b[3] = summonerGO.animation[ability.animationName].length;
				animationStartEndPares = b;
			}
		} //animation based
	}
	
	
	public virtual Boo.Lang.ICallable getFunctionByName ( string  name ){
				Boo.Lang.ICallable function = null;
		
				switch(name){
					case "InstBehaviourGO":
						function = new CallableFunction(new System.Action(this.instBehaviourGO));
					break;
					case "ActivateGun":
						function = new CallableFunction(new System.Action<bool>(this.setMobGunsState));
					break;
					case "Teleport":
						function = new CallableFunction(new System.Action(this.teleportMob));
					break;				
					case "DodgeTeleport":
						function = new CallableFunction(new System.Action(this.dodgeTeleport));
					break;										
					case "Deactivate":
						function = new CallableFunction(new System.Action(this.deactivate));
					break;						
					case "setActiveRecursivelySummoner_False":					
						function = new CallableFunction(new System.Action(this.setActiveRecursivelySummoner_False));
					break;					
					case "setActiveRecursivelySummoner_True":		
						function = new CallableFunction(new System.Action(this.setActiveRecursivelySummoner_True));
					break;					
				}
				return function;
	
	}
	
	public virtual void abilUpdate ( bool  state ){
		// animationLoopEnd is evaluated first because it decrements the counter that is tested
		// next.
		if(this.animationLoopEnd() && animationLoopsToDeactivate < 0)
			nextAbil();
		
		// State-driven behaviours get the flag on each call; others run only when the state is
		// true, and triggerFunctionOnce clears abilFoo after the first run.
		if(curFunctionRequireStateOnUpdate){
			abilFoo.Call(new object[]{state});
		}else{
			if(state==false) return;	
			if(abilFoo!=null){
				
				abilFoo.Call(new object[0]);
				
				if(ability.triggerFunctionOnce) abilFoo=null;
				}
		}
	}
	
	private bool animationLoopEnd (){
		float curAnimationTime = summonerGO.animation[this.ability.animationName].time;

		if(this.listenAnimationStart)
		{
			// A time strictly inside the start window marks the start of a new loop; with
			// loopEndOnlyOnNextLoop, this moment is reported as the loop end.
			if(!(curAnimationTime <= animationStartEndPares[0] || curAnimationTime >= animationStartEndPares[1]))
			{
				this.listenAnimationStart = false;

				if(this.ability.loopEndOnlyOnNextLoop)
					return true;
			}
		}else{
			// A time strictly inside the end window counts one finished loop; without
			// loopEndOnlyOnNextLoop, it is reported here.
			if(!(curAnimationTime <= animationStartEndPares[2] || curAnimationTime >= animationStartEndPares[3]))
			{
				this.listenAnimationStart = true;
	
				this.animationLoopsToDeactivate--;
				if(!ability.loopEndOnlyOnNextLoop)
					return true;
			}
		}
		
		if(curAnimationTime > summonerGO.animation[this.ability.animationName].length)
			summonerGO.animation.Play(this.ability.animationName);
		
		return false;
		
	}
		
	public virtual void instBehaviourGO (){
		
		// Spawns the prefab at the world origin and clears abilFoo so it spawns only once.
		Instantiate(ability.behaviourGO, Vector3.zero, Quaternion.identity);	
		abilFoo = null;
	
	}
	
	public virtual void dodgeTeleport (){
		print("dodgeTeleport function");
		
		// If no point is found, Vector3.zero comes back and becomes the summoner's position.
		var possiblePos = calcTeleportPosition(40, true);
		summonerGO.transform.position = possiblePos;
	}
	
	private Vector3 calcTeleportPosition ( float  radius,   bool  playerOriented ){
		var possiblePos = Vector3.zero;
		
		// Tries up to ten random points; a point is rejected if colliders in mask 1 or 1024 lie
		// within 2 units of it, or if it is closer than 4 units to the player (squared distance
		// 16).
		for(var i=0; i<10; i++){
			Vector2 circleRandom = Random.insideUnitCircle*radius;
			
			if(playerOriented)
				possiblePos = MainSettingsController.registry.player.transform.position + new Vector3(circleRandom.x, 0, circleRandom.y);
			else
				possiblePos = summonerGO.transform.position + new Vector3(circleRandom.x, 0, circleRandom.y);
			
			// These overlap checks test the candidate position.
			if(Physics.OverlapSphere(possiblePos, 2, 1).Length > 0) continue;
			if(Physics.OverlapSphere(possiblePos, 2, 1024).Length > 0) continue;
			if((possiblePos - MainSettingsController.registry.player.transform.position).sqrMagnitude < 16) continue;
			
			// The point is raised: a capsule from y+5 to y+3 is cast 10 units down against mask
			// 2097152, only a hit accepts the point, and the point returned is 5 units above the
			// sampled height.
			var capsuleBottom = possiblePos;
			capsuleBottom.y += 3;
			possiblePos = capsuleBottom;
			possiblePos.y += 2;
			
			RaycastHit hit;
			if(!Physics.CapsuleCast(possiblePos, capsuleBottom, 0.3f, -Vector3.up, out hit, 10, 2097152)) continue;
			
			return possiblePos;
		}
		
		return Vector3.zero;
	}
	
	public virtual void teleportMob (){
		print("teleport");
		
		var possiblePos = calcTeleportPosition(8, true);
		summonerGO.transform.position = possiblePos;
		// A teleport ends the whole ability right after moving.
		this.Deactivate(false);
	}
	
	public virtual void deactivate (){
		print("deactivate foo");
		// Cleared before ending so the behaviour is not called again.
		abilFoo = null;
		this.Deactivate(false);
	}
	
	//used in NextAbil()
	public virtual void Deactivate ( bool  dontSendNextAbilToSummoner  ){		  
		
		print(name+" Deactivate");

		// Fetched again here so Deactivate works from summonerGO alone.
		ms = summonerGO.GetComponent(typeof(MobScript)) as MobScript;

		
		if(sheild){
			summonerGO.GetComponent<LifeControl>().lockDamage= false;
			if(sheildInst) sheildInst.SetActiveRecursively(false);
		}
		
		if(speedUp) ms.SetRunSpeed(ms.data.movingSpeed);
				
		if(animationBasedAbil){			
			//if our ab. is gun replace the gun first and only then change modes		
			if(ability.behaviourFunction.ToString() == "ActivateGun"){
			
				replaceGun(summonerGO, ability.behaviourGOInst);
			}
		
			ms.mode = Mode.walk;
			// Resetting the index makes the next Activate start again from the first step.
			curAbilIndex = 0;
			
			// Passing true ends the ability without calling SNA; every call in this class passes
			// false.
			if(!dontSendNextAbilToSummoner) ((MobAbilitiesScript)summonerGO.GetComponent(typeof(MobAbilitiesScript))).SNA();
		} //animation based
	}
		
		public virtual void setActiveRecursivelySummoner_False (){
			summonerGO.SetActiveRecursively(false);
		}
		
		public virtual void setActiveRecursivelySummoner_True (){
			summonerGO.SetActiveRecursively(true);
		}
		
		public virtual void setMobGunsState ( bool  state ){
			// Serves as abilFoo for ActivateGun steps and receives the update's state flag on each
			// call.
			ms.triggerWeaponShoot(state);
		}


	
	/// this method called only when transferring gun between mobs
	public virtual void pickGun ( GameObject  summoner,   GameObject  gun ){	
		
		MobScript ms = summoner.GetComponent(typeof(MobScript)) as MobScript;
		
		var bone = ((MobAbilitiesScript)(summoner.GetComponent(typeof(MobAbilitiesScript)))).mobGunplaceBone;
	
		// An empty mobGunplaceBone means nothing changes.
		if(bone!=string.Empty){
			var gonnaSlave = false;
			Transform boneT = summoner.transform.Find(bone);
		
			Transform foo = null;
			WeaponScript weapon = null;
			
		
			gun.SetActiveRecursively(true);
						
			// A gun already parented to the bone is shown again in place; any other gun is
			// reparented and aligned to the bone.
			if(gun.transform.parent == boneT) gonnaSlave = true;
			
			// All bone children are hidden first; a gun already among them is shown again by the
			// loop below.
			if((ms.Guns.Length>0) && boneT){	
				for(var i=0; i<boneT.childCount; i++){
					foo = boneT.GetChild(i);
					foo.gameObject.SetActiveRecursively(false);
				}
			}
			
			if(gonnaSlave){
				for(var j=0; j<boneT.childCount; j++){
					foo = boneT.GetChild(j);
					
					if(foo == gun.transform){
						foo.gameObject.SetActiveRecursively(true);
						
						weapon = (WeaponScript)((foo.gameObject.GetComponent(typeof(WeaponScript))));						
						weapon.enabled = true;
						
						var wo = (foo.gameObject.GetComponent(typeof(WeaponScript))) as WeaponScript;
						wo.StartCoroutine(wo.setShootingStatus(false));
					}
				}
			}else{
				gun.transform.parent = boneT;
				gun.transform.position = boneT.position;
				gun.transform.rotation = boneT.rotation;
		
				gun.GetComponent<WeaponScript>().enabled = true;

			}
				// ms.Guns becomes a one-element array that holds only this gun.
				var boo = new UnityScript.Lang.Array();
				boo.push(gun.GetComponent(typeof(WeaponScript)));
				ms.Guns = boo.ToBuiltin(typeof(WeaponScript)) as WeaponScript[];
				
		}
	}
	
	
	public virtual void replaceGun ( GameObject  summoner,   GameObject  gun ){
		
		MobScript ms = summoner.GetComponent(typeof(MobScript)) as MobScript;

		var bone = ((MobAbilitiesScript)(summoner.GetComponent(typeof(MobAbilitiesScript)))).mobGunplaceBone;

		if(bone!=string.Empty){
			Transform boneT = summoner.transform.Find(bone);
		
		
			Transform foo = null;
			WeaponScript weapon = null;
		
			// Every child of the bone has its weapon disabled and is hidden.
			if((ms.Guns.Length>0) && boneT){
				for(var i=0; i<boneT.childCount; i++){
				
					foo = boneT.GetChild(i);
					weapon = (WeaponScript)((foo.gameObject.GetComponent(typeof(WeaponScript))));
				
				weapon.enabled = false;
				foo.gameObject.SetActiveRecursively(false);
			
				}
			}
			 var vector3Array = new UnityScript.Lang.Array();
		
			 // ms.Guns is left empty.
			 ms.Guns = vector3Array.ToBuiltin(typeof(WeaponScript)) as WeaponScript[];
		}



	}



	public virtual void OnDestroy (){
	}
	
	public virtual void Main (){}
}
