/*
 * Runs one weapon of the player, a tower or a mob through a shooting state kept in shootingStatus:
 * idle (-2), trigger pressed (0), firing (1) and released (-1). setShootingStatus presses and
 * releases the trigger, and Update turns each state into sounds, animations, reloads and, in state
 * 1, calls to Attack or BurstAttack. Those pace shots with nextAttackTime and start SingleAttack
 * per shot, which launches a projectile, casts a ray or emits particles and stamps
 * se_LastAttackFrame so Update and LateUpdate can show muzzle effects. Clip count, inventory
 * reserve and overheat level are shared counters that gate shooting.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class WeaponScript : MonoBehaviour
{
	//type of weapon
	public int shootingStatus= -2;
	public string helpText = string.Empty;
	/// <summary>
	/// localizeWeapon replaces helpText with the localized string at this index; a negative index
	/// keeps the text set in the inspector.
	/// </summary>
	public int indexInLang=-1;
	/// <summary>
	/// For player guns Awake overwrites this with the scene object named GunAim. Mobs turn to face
	/// it each Update, and fluid particle ammo and tower thrown ammo compute their launch speed
	/// from its position.
	/// </summary>
	public GameObject target;
	public GunType gunType;
	public bool defaultGun=false;
	public bool unlimitedAmmo=false;
    public float minAttackDistance;
    public float maxAttackDistance = 20;
	/// <summary>
	/// Shared heat state: Attack and BurstAttack add heatingStep per shot and set lockShooting at
	/// maxheat, Cooling removes coolingStep per coolingTimeMeasure while coolingOn is set, and
	/// OnGUI draws the level as a bar. While lockShooting is set, setShootingStatus keeps the
	/// weapon idle and Update forces a release.
	/// </summary>
	public Overheat overheat;
	public Texture2D icon;
	public Transform AmmoInitObject;
	/// <summary>
	/// Offset added to the target's position before a mob turns toward it.
	/// </summary>
	public Vector3 TargetShift=Vector3.zero;
	/// <summary>
	/// For active particle effects, true makes SingleAttack spawn a separate copy of the effect per
	/// shot, while false toggles the weapon's own emitter on shot frames in LateUpdate. For lights,
	/// true switches the light off on every firing frame without a shot; false leaves it lit until
	/// the weapon goes idle.
	/// </summary>
	public bool seDiscrete=true;
	public ShootingEffect[] shootingEffect;
	public WeaponSound[] sound;
	/// <summary>
	/// When true, releasing the trigger waits until half a shot period after timeOfShoot before
	/// leaving the firing state, which gives Update's firing state a chance to fire before the
	/// release takes effect.
	/// </summary>
	public bool shootAnyway;
	public Anima[] anima;
	public BurstOrSingleShot burstOrSingleShot;
	public AutoOrNot autoOrNot;
    /// <summary>
    /// Seconds between pressing the trigger and the first shot: setShootingStatus sets timeOfShoot
    /// to Time.time + delay, and Update's firing state only attacks once Time.time has passed
    /// timeOfShoot.
    /// </summary>
    public float delay;
    private float timeOfShoot;
    /// <summary>
    /// Shots per second, so the period is 1/rate (rate 10 gives 0.1 s). Burst guns also use its
    /// whole-number part as the shots per burst, and Start scales animation speed by it when
    /// correctSpeedByRate is set.
    /// </summary>
    public float rate;
    /// <summary>
    /// A burst of (int)rate shots is spread over burstTime, giving Start's spacing deltaTime =
    /// burstTime / rate (rate 5 and burstTime 0.5 give 0.1 s); BurstAttack then adds burstDeltaTime
    /// after the last shot of each burst.
    /// </summary>
    public float burstTime;
	public float burstDeltaTime;
	/// <summary>
	/// Shots still to fire in the current burst; counts down from (int)rate in BurstAttack and is
	/// reset to it when a burst ends or the clip runs dry.
	/// </summary>
	private int nBullet;
	/// <summary>
	/// Spacing between shots inside a burst, not the frame time.
	/// </summary>
	private float deltaTime;
	/// <summary>
	/// When true a whole burst costs one round, taken on the shot where nBullet still equals rate,
	/// which with a whole-number rate is the burst's first shot.
	/// </summary>
	public bool oneBurstOneBullet;
	/// <summary>
	/// BurstAttack plays the attack sound on shots whose index within the burst, rate minus
	/// nBullet, is a multiple of this value (rate 6 and value 2: shots one, three and five);
	/// LateUpdate uses the same test for passive particles and lights. Start raises values of zero
	/// or less to 1 for burst guns.
	/// </summary>
	public int nBurstSound;
	/// <summary>
	/// SingleAttack pairs a random sideways offset in [-spread, spread] with spreadDistance forward
	/// and turns the shot toward that vector; spread 1 at distance 10 deviates at most atan(0.1),
	/// about 5.7 degrees, to either side.
	/// </summary>
	public float spread;
	public float spreadDistance=10;
    private Quaternion spreadRotation;
	public float reloadTime;
	public AmmoMainType ammoMainType;
    public ThrowAtAnAngleAmmo throwAtAnAngle;
	/// <summary>
	/// Prefab instantiated as the projectile for model ammo; Awake and Start also read its
	/// AmmoScript to register sound channels.
	/// </summary>
	public Transform AmmoShape;
	/// <summary>
	/// InitialForce is the configured launch force; initialForce is the per-shot working vector,
	/// first the spread direction and then the force or direction actually applied.
	/// </summary>
	public Vector3 InitialForce;
	private Vector3 initialForce;

	public AmmoScript ammoScript;
	public int bulletsInClip;
	public int maxBulletsPerClip;
	/// <summary>
	/// Game time at which the next shot is due. Attack and BurstAttack advance it by the shot
	/// spacing and restart it one frame back when it has fallen more than one spacing behind, so a
	/// long pause does not release a backlog of shots.
	/// </summary>
	[HideInInspector] public float nextAttackTime=-1;
	/// <summary>
	/// Same pacing for Cooling, stepped by overheat.coolingTimeMeasure.
	/// </summary>
	private float nextCoolingTime=-1;
	/// <summary>
	/// Frame number of the latest SingleAttack dispatch; Update and LateUpdate compare it with
	/// Time.frameCount to tell whether a shot happened this frame.
	/// </summary>
	[HideInInspector] public int se_LastAttackFrame=-1;
	/// <summary>
	/// Projectile spawned ahead of time when initiateBeforeAttack is set; it stays a child of the
	/// weapon with its collider off until SingleAttack launches it.
	/// </summary>
	private Transform ammo;
	/// <summary>
	/// Index into the inventory's Ammo array for this gun's reserve; an index outside the array
	/// skips reloading and the empty-click sound.
	/// </summary>
	public int AmmoType;
	public int Index;
	public int MaxAmmoCount=100;
	/// <summary>
	/// True while the Reload coroutine runs; it blocks shooting in setShootingStatus, Attack and
	/// BurstAttack, and OnGUI draws the reload bar while it is set.
	/// </summary>
	public bool reloading;
	private InventoryScript inv;
	private GUIScript GUI_Scr;
	[HideInInspector] public Transform player;
	private Camera cam;

	/// <summary>
	/// Keeps Update from starting a second BurstAttack while one is running.
	/// </summary>
	private bool burstActive;
    [HideInInspector] public Vector3 initialRotation;
	
	//advance actions
	public bool initiateBeforeAttack;
    public bool advanceActionsEnabled;
    /// <summary>
    /// initiated is true while a pre-spawned projectile waits in ammo. initiateTime is the earliest
    /// game time the next one may be spawned, set to now plus initiateTimer after each launch and
    /// on enable.
    /// </summary>
    public bool initiated;
    private float initiateTimer=1;
    private float initiateTime=-1;
    [HideInInspector] public float normalRate;
    /// <summary>
    /// attackDuration and initiateTimer are derived from rate in Awake and again in SingleAttack:
    /// ppart of the shot period is the working time, attackDurationPartOfAttackTime of it is the
    /// advance-action duration and initiateTimerPartOfAttackTime the delay before the next
    /// pre-spawn. Awake resets parts outside (0,1], (0,1) and (0, 1 - attack part] respectively.
    /// </summary>
    private float attackDuration=1;
    public float attackDurationPartOfAttackTime=0.6f;
    public float initiateTimerPartOfAttackTime=0.4f;
    public float ppart=0.85f;
    /// <summary>
    /// Actions whose time is set to percentOfAttackDuration × attackDuration and that are enabled
    /// on each model shot; entries with time -1 are left out. SingleAttack waits for every entry of
    /// advanceActions to become disabled before launching.
    /// </summary>
    public AdvanceAction[] advanceActions;
    public AdvanceAction[] advanceConstActions;
    
    //cursor shift on weapon
    public bool blockShoot;
    public bool standartCursorShiftEnabled=true;
    public Vector3shift personalCursorShift=new Vector3shift(new Vector3boolean(x:false,y:true,z:false), new Vector3(0,1,0));
    
    public MainSettingsController mainSettingsControllerScr;//current weapon no need to find this controller every frame
    
    /// <summary>
    /// One-pass latch for Update: set on the first pass that sees state 0 or -1, then used on the
    /// next pass to move on to 1 or -2.
    /// </summary>
    private bool changeShootingStatus;
    public ShakeHandsSettings[] shakeHandsSettings;
    public GameObject[] hands;
    /// <summary>
    /// ShakeHands components of the player's hands, one per hand, filled by Start and SetHands; the
    /// first shakeHandsSettings entries configure the matching hands.
    /// </summary>
    private ShakeHands[] shakeHandsScripts;
    [HideInInspector] public CastSound castSound;
    
    /// <summary>
    /// Set in Awake for model ammo and for discrete particle ammo, and in Start when the AmmoScript
    /// is found through AmmoShape; Start then sets ammoScript back to null after using it to
    /// register sound channels.
    /// </summary>
    private bool nullAmmoScript;//ammoScript want to null if there is no need to use it but it is -> set nullAmmoScript to TRUE
    
    public bool shootOnPerkButton=false;
    // The key this gun shoots with, read by name (Chainsaw).
    public KeyCode ShootButton;
    
    public Texture2D reloadTex;
    public Texture2D reloadTexBG;
    /// <summary>
    /// Reload bar state: perSecondReloadBarSub is the width OnGUI removes per second of game time
    /// and reloadTexWidth the width still visible; both are set in Reload.
    /// </summary>
    private float perSecondReloadBarSub;
    private float reloadTexWidth;
    private float guiScale;
    
    /// <summary>
    /// lastTargets holds up to lastTargetsMaxAmount recent target ids, oldest first; RememberTarget
    /// waits while remembering is true before changing it.
    /// </summary>
    public bool rememberLastTargets=false;
    public bool kickTargetOnce=true;
    public int lastTargetsMaxAmount=3;
    public int[] lastTargets;
    public bool hitAim = false;
    public bool remembering = false;
	
	//animations for every animation
    public virtual IEnumerator tempAnimaActivate(Anima anima)
    {
        // Counts anima.timer down by the frame time, one step per frame; the last line turns an
        // overshoot such as 0.01 - 0.016 into exactly 0, which delayAnimaActivate tests for.
        while (anima.timer>0)
        {   anima.timer-=Time.deltaTime;
            yield return null;
        }
        anima.timer = 0;
    }
    
    /// <summary>
    /// Waits anima.delayTime seconds of game time, then plays every listed state if the anima's
    /// timer has reached 0; while the timer is still above 0 it starts tempAnimaActivate instead
    /// and plays nothing. An Anima without an Animation is skipped.
    /// </summary>
    public virtual IEnumerator delayAnimaActivate(Anima anima)
    {
        if(anima.animation)
        {
            // A negative delay is used by its magnitude and stored back, so -0.3 waits 0.3 s now
            // and on later calls.
            if(!(anima.delayTime>=0)) anima.delayTime*=-1;
            float timer = anima.delayTime;
            float timePass = 0;
            // Time is added after each yield, so at least one frame passes even with a delay of 0.
            while(timePass<timer)
            {
                yield return null;
                timePass+=Time.deltaTime;
            }
            if(anima.timer==0)
            {
                if(anima.stateNames!=null)foreach(string a in anima.stateNames) anima.animation.Play(a);
            }
            else
            {
                StartCoroutine(tempAnimaActivate(anima));
            }
        }
    }

    /// <summary>
    /// Stops a looping animation after anima.delayStop seconds, optionally slowing it first; if
    /// firing (state 1) resumes during the wait, the stop becomes a restart. Non-looping animations
    /// are left untouched.
    /// </summary>
    public virtual IEnumerator delayAnimaStop(Anima anima)
    {
        if (anima.animation && anima.animation.wrapMode == WrapMode.Loop)
        {
            float endTime = Time.time + anima.delayStop;
            bool flag = true;
            // With no state names there is nothing to wait on, so the animation stops at once.
            if (anima.stateNames != null)
            {
                // Each frame every state whose speed is at least slowCoef loses slowCoef: speed 1
                // and slowCoef 0.25 gives 0.75, 0.5, 0.25, 0 and then stays at 0 until the wait
                // ends.
                if (anima.slowCoef != 0)
                {
                    while (true)
                    {
                        yield return null;
                        foreach (string a in anima.stateNames)
                            if (anima.animation[a].speed >= anima.slowCoef) anima.animation[a].speed -= anima.slowCoef;
                        // Reaching the firing state again cancels the stop: flag becomes false and
                        // the animation is replayed after the Stop below.
                        if (endTime <= Time.time) break;
                        else if (shootingStatus == 1)
                        {
                            flag = false;
                            break;
                        }
                    }
                    // Speeds go back to anima.speed whichever way the loop ended, so the next
                    // playback starts at normal speed.
                    foreach (string a in anima.stateNames)
                        anima.animation[a].speed = anima.speed;
                }
                else
                    while (true)
                    {
                        yield return null;
                        // Without slowCoef the animation keeps its speed until delayStop elapses
                        // or firing resumes.
                        if (endTime <= Time.time)
                            break;
                        else if (shootingStatus == 1) 
                        {
                            flag=false;
                            break;
                        }
                    }
            }
            // Stop followed by Play restarts the default clip from its start when firing resumed.
            anima.animation.Stop();
            if(!flag) anima.animation.Play();
        }
    }
    //
    public virtual void localizeWeapon()
    {
        // Only runs for a non-negative index; the controller is looked up by its scene path on
        // every call.
        if (indexInLang >= 0)
        {
            GameObject MSCgo=GameObject.Find("Technical/MainSettingsController");
            MainSettingsController MSC=MSCgo.GetComponent(typeof(MainSettingsController)) as MainSettingsController;
            Localization localization = MSC.localization;
            helpText = localization.GetLangString(indexInLang);
        }
    }
    
    /// <summary>
    /// Used when both clip and reserve are empty: switches to the gun below through the mouse-wheel
    /// path, and to the gun above if that switch returns false. With two or fewer guns it does
    /// nothing and this gun stays selected.
    /// </summary>
    private void switchPrevGun()
    {
        if(inv.Guns.length<=2) return;
        if(!inv.SwichGun(inv.ActiveGunIndex-1, but:SwichInputDevice.wheel)) inv.SwichGun(inv.ActiveGunIndex+1, but:SwichInputDevice.wheel);
    }
    
    /// <summary>
    /// Called with true to press the trigger and false to release it. Pressing only acts from idle
    /// and releasing only from firing; a press or release in any other state is ignored.
    /// </summary>
    public virtual IEnumerator setShootingStatus(bool _status)
    {
        // A blocked, reloading or overheated weapon goes straight to idle, skipping the one-pass
        // release state and its sound and animation handling.
        if(blockShoot || reloading || overheat.lockShooting)
        {
            shootingStatus=-2;
        }
        else
        {
            if(_status)
            {
                if(shootingStatus==-2)
                {
                    // The first shot waits delay seconds from the press; Update compares
                    // timeOfShoot against Time.time in the firing state.
                    timeOfShoot=Time.time+delay;
                    shootingStatus=0;
                    changeShootingStatus=false;
                    // Animations that do not play while standing, and single-attack ones, start
                    // after their own delays.
                    if(Extensions.get_length(anima)!=0)
                    {
                        foreach(Anima a in anima)
                            if(!a.playOnStay || a.animateSingleAttack)
                                StartCoroutine(delayAnimaActivate(a));
                    }
                }
            }
            else
            {
                if(shootingStatus==1)
                {
                    // With rate 10 the release waits, one frame at a time, until 0.05 s after
                    // timeOfShoot before the release state is set.
                    if(shootAnyway)
                    {
                        while(true)
                        {
                            yield return null;
                            if(Time.time>=timeOfShoot+(1f/(rate*2f)))
                                break;
                        }
                    }
                    if(Extensions.get_length(anima)!=0)
                        foreach(Anima a in anima)
                        {
                            // Single-attack animations are stopped, rewound, played for one frame
                            // and stopped again, leaving them posed near their first frame instead
                            // of frozen mid-swing. The yield inside this loop spreads the resets
                            // over one frame per animation.
                            if(!a.playOnStay && a.animateSingleAttack)
                            {
                                a.animation.Stop();
                                if(a.stateNames!=null)
                                    foreach(string s in a.stateNames)
                                        a.animation.Rewind(s);
                                else
                                    a.animation.Rewind();
                                a.animation.Play();
                                yield return null;
                                a.animation.Stop();
                            }
                        }
                    // Release completes here; Update turns -1 into -2 after one pass of release
                    // handling.
                    shootingStatus=-1;
                    changeShootingStatus=false;
                }
            }
        }
    }
    
	// Use this for initialization
	public virtual void Awake ()
	{
        normalRate=rate;
        
        // Heat units per bar pixel: maxheat 100 over a 50-pixel bar gives coef 2, so OnGUI draws
        // heat 60 as 30 pixels.
        if(overheat.visualise)
            overheat.coef=(float)overheat.maxheat/(float)overheat.pixelWidth;

		// Awake needs a scene object named GUI with a GUIScript; player guns also need the
		// Player-tagged object with an InventoryScript and an object named GunAim, and other guns
		// need a MainCamera-tagged camera for their heat bar.
		GameObject GUI_Go = GameObject.Find("GUI");
		GUI_Scr= GUI_Go.transform.GetComponent(typeof(GUIScript)) as GUIScript;
		if(gunType==GunType.player)
		{
            GameObject plgo=GameObject.FindWithTag("Player");
			player=plgo.transform;
			inv = plgo.GetComponent(typeof(InventoryScript)) as InventoryScript;
            target = GameObject.Find("GunAim");
		}
        else
        {
            GameObject camGO=GameObject.FindWithTag("MainCamera");
            cam=camGO.camera;
        }

		// A clip configured above capacity is cut to maxBulletsPerClip; a negative count becomes
		// 0.
		bulletsInClip=Mathf.Clamp(bulletsInClip, 0, maxBulletsPerClip);
		// A weapon that starts at or above maxheat starts locked until Cooling brings it down to
		// allowedForShoot.
		if(overheat.currentHeatLvl>=overheat.maxheat)
			overheat.lockShooting=true;
		overheat.coolingOn=true;
		// Picks the AmmoScript that describes the ammo: on AmmoInitObject or on this object for
		// static and raycast ammo, and on the AmmoShape prefab for model ammo, where it is only
		// needed during setup.
		switch(ammoMainType)
		{
		case AmmoMainType.staticModel:
			ammoScript=AmmoInitObject.GetComponent(typeof(AmmoScript)) as AmmoScript;
			if(ammoScript==null)
				ammoScript=GetComponent(typeof(AmmoScript)) as AmmoScript;
			// Static ammo starts inactive; Update raises attackFlag only on frames with a shot.
			ammoScript.attackFlag=false;
			break;
		case AmmoMainType.raycast:
			ammoScript=AmmoInitObject.GetComponent(typeof(AmmoScript)) as AmmoScript;
			if(ammoScript==null)
				ammoScript=GetComponent(typeof(AmmoScript)) as AmmoScript;
			break;
		case AmmoMainType.model:
            if(advanceActionsEnabled)
            {
                // The negated comparisons also reset NaN. With rate 2 and the defaults 0.85, 0.6
                // and 0.4, the working time is 0.5 × 0.85 = 0.425 s, attackDuration 0.255 s and
                // initiateTimer 0.17 s.
                if(ppart<=0 || !(ppart<=1)) ppart=1;
                if(attackDurationPartOfAttackTime<=0 || !(attackDurationPartOfAttackTime<1)) attackDurationPartOfAttackTime=0.6f;
                if(initiateTimerPartOfAttackTime<=0 || !(initiateTimerPartOfAttackTime<=(1-attackDurationPartOfAttackTime))) initiateTimerPartOfAttackTime=1-attackDurationPartOfAttackTime;
                
                float tempAttackTime=(1/rate)*ppart;
                attackDuration=tempAttackTime*attackDurationPartOfAttackTime;
                initiateTimer=tempAttackTime*initiateTimerPartOfAttackTime;

                // Advance actions start disabled; SingleAttack enables them per shot.
                if(Extensions.get_length(advanceActions)!=0)
                {
                    foreach(AdvanceAction a in advanceActions)
                    {
                        a.enabled=false;
                    }
                }
                if(Extensions.get_length(advanceConstActions)!=0)
                {
                    foreach(AdvanceAction a in advanceConstActions)
                    {
                        a.enabled=false;
                    }
                }
            }
            
			ammoScript=AmmoShape.gameObject.GetComponent(typeof(AmmoScript)) as AmmoScript;
            nullAmmoScript=true;
			break;
		default:

			break;
		}

		// Puts each configured shooting effect in its resting state; LateUpdate shows them on shot
		// frames, or SingleAttack spawns copies per shot.
		if(Extensions.get_length(shootingEffect)!=0)
		{
			foreach(ShootingEffect a in shootingEffect)
			{
				if(a.effect!=null)
				switch(a.typeOfEffect)
				{
				case TypeOfShootingEffect.particles:
					switch(a.particles.typeOfParticles)
					{
					// Passive effects emit continuously and are shown or hidden through their
					// renderer.
					case TypeOfParticlesEffect.passive:
						a.effect.particleEmitter.emit=true;//look at the 2DMACHINEGUN2 prefab
						a.effect.renderer.enabled=false;
						break;
					// Active effects start silent. For particle ammo with seDiscrete the template
					// emitter is switched on and nullAmmoScript makes Start drop the reference
					// after setup; SingleAttack wires each spawned copy's own AmmoScript instead.
					case TypeOfParticlesEffect.active:
						a.effect.particleEmitter.emit=false;
						switch(ammoMainType)
						{
						case AmmoMainType.particles:
							if(seDiscrete)
							{
								a.effect.particleEmitter.emit=true;
								nullAmmoScript=true;
							}
							if(ammoScript==null)
								ammoScript=a.effect.GetComponent(typeof(AmmoScript)) as AmmoScript;
							break;
						// Fluid particle ammo starts with no launch velocity and a constant
						// downward force of 9.8; LateUpdate sets the velocity on each shot frame
						// from the target's distance and height.
						case AmmoMainType.fluidParticles:
							if(ammoScript==null)
								ammoScript=a.effect.GetComponent(typeof(AmmoScript)) as AmmoScript;
							a.particles.fluidParticlesAmmo.emitter.localVelocity = Vector3.zero;
							a.particles.fluidParticlesAmmo.animator.force = new Vector3(0, -9.8f, 0);
							break;
						default:
							break;
						}
						break;
					case TypeOfParticlesEffect.semiActive:
						a.effect.particleEmitter.emit=false;
						break;
					default:
						break;
					}
					break;
				// Lights start off. Both intensity bounds are clamped to 0..8 and swapped if
				// reversed, so min 5 and max 2 become min 2 and max 5.
				case TypeOfShootingEffect.light:
					a.effect.light.enabled=false;
					a.effect.gameObject.active=false;
					if(a.light.lightIntensity.maxLvl<0)
						a.light.lightIntensity.maxLvl=0;
					if(a.light.lightIntensity.minLvl<0)
						a.light.lightIntensity.minLvl=0;
					if(a.light.lightIntensity.maxLvl>8)
						a.light.lightIntensity.maxLvl=8;
					if(a.light.lightIntensity.minLvl>8)
						a.light.lightIntensity.minLvl=8;
					if((a.light.lightIntensity.maxLvl<a.light.lightIntensity.minLvl)==true)
					{
						float temp=a.light.lightIntensity.maxLvl;
						a.light.lightIntensity.maxLvl=a.light.lightIntensity.minLvl;
						a.light.lightIntensity.minLvl=temp;
					}
					break;
				default:
					break;
				}
			}
		}
		// The ammo gets a back reference to this weapon, and its sounds without a channel (index
		// below 0) get one from the audio manager.
		if(ammoScript!=null)
		{
			ammoScript.WS=this;
			if(Extensions.get_length(ammoScript.sound)!=0)
			{
				foreach(AmmoSound s in ammoScript.sound)
				{
					if(s.index<0)
						s.index = MainSettingsController.registry.audioManager.getChannelID(s.audio);
				}
			}
		}
	}

	public virtual void Start()
	{
        // Cached here rather than in Awake; OnEnable skips its sounds while castSound is still
        // null on the first enable, which runs before Start.
        mainSettingsControllerScr=MainSettingsController.registry.msc;
        castSound=MainSettingsController.registry.audioManager.castSound;
        
        // Looping sounds get their own soundClass and take its id as their index; one-shot sounds
        // only get a channel id, because Attack and BurstAttack build a fresh soundClass per shot
        // for them.
        foreach(WeaponSound a in sound)
        {//set up sound
            a.audio.priority=a.priority;
            if(a.playOnce==false)
            {
                a.soundObject=new soundClass (a.audio, a.index, a.timer, a.incrFlag, a.decrFlag, a.changeVolumeTime, a.pitchSettings, a.rollOffMode, a.playOnce);
                a.index=a.soundObject.id;
                a.soundObject.controllableByChannels=a.controllableByChannels;
            }
            else
                a.index = MainSettingsController.registry.audioManager.getChannelID(a.audio);
        }
        AudioForEffects audioForShootingSounds = null;
        RandomSoundOnAwake randomSoundForShootingSounds = null;
		// When Awake did not find an AmmoScript, it is looked up on AmmoShape, or through a
		// pointersAmmoContainer there, only to register sound channels; nullAmmoScript then drops
		// it again below.
		if(ammoScript==null && AmmoShape!=null)//because I can set up ammoScript in awake so we can fall here, so check it and use real ammoScript if it's for MakeAmmoStatic
		{
			nullAmmoScript=true;
			ammoScript=AmmoShape.gameObject.GetComponent(typeof(AmmoScript))as AmmoScript;
			//change because static FX
			if(ammoScript==null)
			{
				pointersAmmoContainer ammoContainer=AmmoShape.gameObject.GetComponent(typeof(pointersAmmoContainer)) as pointersAmmoContainer;
				if(ammoContainer!=null)
					ammoScript= ammoContainer.ammoScript;
			}
			//choose the src component and save data for shooting sounds
			if(Extensions.get_length(ammoScript.sound)!=0)
			{
					foreach(AmmoSound m in ammoScript.sound)
					{
						if(m.index<0)
							m.index = MainSettingsController.registry.audioManager.getChannelID(m.audio);
					}
			}
		}
		//get sounds of effect
		if(Extensions.get_length(ammoScript.effects)!=0)
		{
			// Effect prefabs of the ammo may carry AudioForEffects or RandomSoundOnAwake; any of
			// their sounds without a channel gets one now.
			foreach(Effects a in ammoScript.effects)
			{
                audioForShootingSounds=null;
                randomSoundForShootingSounds=null;
                // Standard and child effects are handled alike; AudioForEffects is used when both
                // components exist on the same object.
                if(a.standartEffect!=null)
                {
                    audioForShootingSounds=a.standartEffect.gameObject.GetComponent(typeof(AudioForEffects)) as AudioForEffects;
                    if(audioForShootingSounds!=null)
                    {
                        if(Extensions.get_length(audioForShootingSounds.sound)!=0)
                        {
                            foreach(EffectSound m in audioForShootingSounds.sound)
                            {
                                if(m.index<0)
                                    m.index = MainSettingsController.registry.audioManager.getChannelID(m.audio);
                            }
                        }
                    }
                    else
                    {
                        randomSoundForShootingSounds=a.standartEffect.gameObject.GetComponent(typeof(RandomSoundOnAwake)) as RandomSoundOnAwake;
                        if(randomSoundForShootingSounds!=null && Extensions.get_length(randomSoundForShootingSounds.soundArray)!=0)
                        {
                            foreach(RandSound m in randomSoundForShootingSounds.soundArray)
                            {
                                if(m.index<0)
                                    m.index = MainSettingsController.registry.audioManager.getChannelID(m.clip);
                            }
                        }
                    }
                }
                if(a.childEffect!=null)
                {
                    audioForShootingSounds=a.childEffect.gameObject.GetComponent(typeof(AudioForEffects)) as AudioForEffects;
                    if(audioForShootingSounds!=null)
                    {
                        if(Extensions.get_length(audioForShootingSounds.sound)!=0)
                        {
                            foreach(EffectSound m in audioForShootingSounds.sound)
                            {
                                if(m.index<0)
                                    m.index = MainSettingsController.registry.audioManager.getChannelID(m.audio);
                            }
                        }
                    }
                    else
                    {
                        randomSoundForShootingSounds=a.childEffect.gameObject.GetComponent(typeof(RandomSoundOnAwake)) as RandomSoundOnAwake;
                        if(randomSoundForShootingSounds!=null && Extensions.get_length(randomSoundForShootingSounds.soundArray)!=0)
                        {
                            foreach(RandSound m in randomSoundForShootingSounds.soundArray)
                            {
                                if(m.index<0)
                                    m.index = MainSettingsController.registry.audioManager.getChannelID(m.clip);
                            }
                        }
                    }
                }
			}
		}
        // Clears the reference used only during setup; for model ammo SingleAttack reads the
        // AmmoScript of each spawned projectile instead.
        if(nullAmmoScript==true)
        {
            ammoScript=null;
        }
		//set up the animation
		if(Extensions.get_length(anima)!=0)
            foreach(Anima a in anima)
            {
				// Animation speeds are either the fixed anima.speed or, with correctSpeedByRate,
				// base speed × clip length × coefLength × rate. A 0.5 s clip at speed 1 with
				// coefLength 1 and rate 4 gets speed 2, so it runs in 0.25 s, one shot period.
				if(a.animation!=null)
                {
					if(Extensions.get_length(a.stateNames)!=0)
                    {
						foreach(string s in a.stateNames)
                        {
							//change speed to right one
							if(!a.correctSpeedByRate)
                                a.animation[s].speed=a.speed;
                            else//set the speed from base speed of animation of clip and correct it
                            {
                                a.speed=a.animation[s].speed*a.animation[s].length*a.coefLength*rate;
                                a.animation[s].speed=a.speed;
                            }
                        }
                    }
					// Animations start stopped; Update and the anima coroutines play them.
					a.animation.Stop();
				}
			}

		//set up rates
		if(burstOrSingleShot==BurstOrSingleShot.burst)
		{
			// With rate 5 and burstTime 0.5, a burst is 5 shots 0.1 s apart.
			nBullet=(int)rate;
			deltaTime=burstTime/rate;
			if(nBurstSound<=0)
				nBurstSound=1;
		}
        
        // Player guns use the player's hands; hands beyond the shakeHandsSettings array keep their
        // own ShakeHands values.
        if(gunType==GunType.player)
        {//set up hands animation

            hands = MainSettingsController.registry.playerScript.hands;

            if(Extensions.get_length(hands)!=0)
            {
                shakeHandsScripts=new ShakeHands[Extensions.get_length(hands)];
                for(int a=0;a<Extensions.get_length(hands);a++)
                {
                    shakeHandsScripts[a]=hands[a].GetComponent(typeof(ShakeHands)) as ShakeHands;
                    if(a<Extensions.get_length(shakeHandsSettings))
                    {
                        shakeHandsScripts[a].distance=shakeHandsSettings[a].distance;
                        shakeHandsScripts[a].speed=shakeHandsSettings[a].speed;
                        shakeHandsScripts[a].vectorDirection=shakeHandsSettings[a].vectorDirection.normalized;
                        shakeHandsScripts[a].mistake=shakeHandsSettings[a].mistake;
                    }
                }
            }
        }
        
        //play the audio if special mode equal Passive
        if(Extensions.get_length(sound)!=0)
        {
            // Passive sounds marked to begin immediately start here; OnEnable repeats this on
            // later enables.
            foreach(WeaponSound s in sound)
            {
                switch(s.mode)
                {
                    case WeaponSoundMode.Passive:
                    {
                        if(s.moment.begin==true)
                            castSound.StartCoroutine(castSound.Play(s.soundObject));
                    }break;
                    default:
                        break;
                }
            }
        }

        // The weapon starts idle once setup is done.
        shootingStatus=-2;
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
	    // Second pass of a transitional state: 0 becomes 1 and -1 becomes -2, and the latch
	    // clears. This runs before the state switch below, so the new state is handled in this
	    // same pass.
	    if(changeShootingStatus==true)
        {
            switch(shootingStatus)
            {
                case 0:
                    shootingStatus=1;
                    break;
                case -1:
                    shootingStatus=-2;
                    break;
                default:
                    break;
            }
            changeShootingStatus=false;
        }
        else
        {
            // First pass of a transitional state only arms the latch.
            switch(shootingStatus)
            {
                case 0:
                case -1:
                    changeShootingStatus=true;
                    break;
                default:
                    break;
            }
        }
        
        //if no ammo
        if(reloading==true || overheat.lockShooting==true)
        {
            if(shootingStatus>=0)
            {
                shootingStatus=-1;
                if(Extensions.get_length(shakeHandsScripts)!=0)
                {
                    foreach(ShakeHands s in shakeHandsScripts)
                    {
                        s.SetShake(false);
                        s.StopShaking();
                    }
                }
            }
        }
		//reload the gun
		if(Time.timeScale!=0)
		{
		switch(gunType)
		{
		case GunType.player:
		{
			// Player reload trigger: an empty clip or the R key, when not already reloading and
			// AmmoType is a valid reserve index. With reserve left a reload starts; with an empty
			// reserve and an empty clip the weapon switches to a neighbouring gun.
			if(bulletsInClip<=0 || Input.GetKeyDown("r"))
				if(!reloading && AmmoType<Extensions.get_length(inv.Ammo) && AmmoType>=0)
				if(inv.Ammo[AmmoType]!=0)
				{
					// The gun in inventory slot 0 never starts a reload here.
					if(inv.ActiveGunIndex!=0)//do special for weapon that must be casted by button
						StartCoroutine(Reload());
				}
				else if(bulletsInClip<=0)
                    switchPrevGun();
			//perform action depending on shooting state
			switch(shootingStatus)
			{
			// Idle: Attack sounds flagged end are stopped, NoAttack sounds and Passive progress
			// sounds play, Reload sounds are left to Reload, and every other mode is stopped.
			case -2:
			{
				if(Extensions.get_length(sound)!=0)
				{
					foreach(WeaponSound s in sound)
					{
						switch(s.mode)
						{
						case WeaponSoundMode.Attack:
						{
							if(s.moment.end)//play casting sound
							{
								castSound.StartCoroutine(castSound.Stop(s.soundObject));
							}
						}break;
						case WeaponSoundMode.NoAttack:
						{
							castSound.StartCoroutine(castSound.Play(s.soundObject));
						}break;
						case WeaponSoundMode.Passive:
						{
							if(s.moment.progress==true)//experiment with passive sound
							{
								castSound.StartCoroutine(castSound.Play(s.soundObject));
							}
						}break;
                        case WeaponSoundMode.Reload:
                            break;
						default:
						{
							castSound.StartCoroutine(castSound.Stop(s.soundObject));
						}break;
						}
					}
				}
				// Model ammo with initiateBeforeAttack pre-spawns the next projectile at the
				// muzzle once initiateTime has passed, if the clip is not empty and shooting is
				// not locked; it stays a child with its collider off until SingleAttack launches
				// it.
				switch(ammoMainType)
				{
				case AmmoMainType.model:
				{
					if(!overheat.lockShooting && !reloading && initiateBeforeAttack==true && initiated==false && !(initiateTime>=Time.time) && bulletsInClip>0)
                    {
                            initiated=true;
                            Transform ammoPref=AmmoShape;
                            ammo = Instantiate(ammoPref, AmmoInitObject.position, AmmoInitObject.rotation) as Transform;
                            ammo.parent=transform;
                            ammo.collider.enabled=false;
                    }
				}break;
				default:
					break;
				}
			}break;
			// Release: Attack sounds flagged end play, looping attack animations are wound down
			// through delayAnimaStop, and stand-by animations that stop on shooting restart if not
			// playing.
			case -1:
			{
				if(Extensions.get_length(sound)!=0)
				{
					foreach(WeaponSound s in sound)
					{
						switch(s.mode)
						{
						case WeaponSoundMode.Attack:
						{
							if(s.moment.end==true)//play casting sound
							{
								castSound.StartCoroutine(castSound.Play(s.soundObject));
							}
						}break;
						case WeaponSoundMode.NoAttack:
						{
							castSound.StartCoroutine(castSound.Play(s.soundObject));
						}break;
						case WeaponSoundMode.Passive:
						{
							if(s.moment.progress==true)//experiment with passive sound
							{
								castSound.StartCoroutine(castSound.Play(s.soundObject));
							}
						}break;
                        case WeaponSoundMode.Reload:
                            break;
						default:
						{
							castSound.StartCoroutine(castSound.Stop(s.soundObject));
						}break;
						}
					}
				}
                if(Extensions.get_length(anima)!=0)
				{
                    foreach(Anima a in anima)
					{
                        if(!a.playOnStay && !a.animateSingleAttack)
                            StartCoroutine(delayAnimaStop(a));
                        else if(a.stopOnShooting && !a.animation.isPlaying)
                            StartCoroutine(delayAnimaActivate(a));
					}
				}
				// Heat only drains when not firing: this state turns cooling on and the pressed
				// state turns it off.
				overheat.coolingOn=true;
				switch(ammoMainType)
				{
				// Static ammo stops attacking as soon as the trigger is released.
				case AmmoMainType.staticModel:
					ammoScript.attackFlag=false;
					break;
				default:
					break;
				}
                if(Extensions.get_length(shakeHandsScripts)!=0)
				{
					foreach(ShakeHands s in shakeHandsScripts)
					{
						s.StopShaking();
					}
				}
			}break;
			// Pressed: Attack sounds flagged begin start and other Attack sounds stop; NoAttack
			// sounds fall into the default and are stopped.
			case 0:
			{
				if(Extensions.get_length(sound)!=0)
				{
					foreach(WeaponSound s in sound)
					{
						switch(s.mode)
						{
						case WeaponSoundMode.Attack:
						{
							if(s.moment.begin==true)//play casting sound
							{
								castSound.StartCoroutine(castSound.Play(s.soundObject));
							}
							else
							{
								castSound.StartCoroutine(castSound.Stop(s.soundObject));
							}
						}break;
						case WeaponSoundMode.Passive:
						{
							if(s.moment.progress==true)//experiment with passive sound
							{
								castSound.StartCoroutine(castSound.Play(s.soundObject));
							}
						}break;
                        case WeaponSoundMode.Reload:
                            break;
						default:
						{
							castSound.StartCoroutine(castSound.Stop(s.soundObject));
						}break;
						}
					}
				}
                // Looping attack animations start, and stand-by animations that stop on shooting
                // are wound down.
                if(Extensions.get_length(anima)!=0)
				{
                    foreach(Anima a in anima)
					{
                        if(!a.playOnStay && !a.animateSingleAttack)
                            StartCoroutine(delayAnimaActivate(a));
                        else if(a.stopOnShooting && a.animation.isPlaying)
                        {
                            StartCoroutine(delayAnimaStop(a));
                        }
					}
				}
				overheat.coolingOn=false;
			}break;
			// Firing starts only after timeOfShoot. Auto guns call Attack every pass (single shot)
			// or keep one BurstAttack running, while a non-auto player gun calls Attack once per
			// press and releases at once.
			case 1:
			{
                if(timeOfShoot<Time.time)
				if(autoOrNot==AutoOrNot.auto)
				{
					if(burstOrSingleShot==BurstOrSingleShot.singleshot)
					{
						Attack();
					}
					else
					{
						if(!burstActive)
							StartCoroutine(BurstAttack());
					}
				}
				else if(autoOrNot==AutoOrNot.nonauto)
				{
					Attack();
					shootingStatus=-1;
				}
				// Static ammo attacks only on frames in which a shot was fired; SingleAttack
				// stamps the frame before returning unless it waits for advance actions.
				if(ammoMainType==AmmoMainType.staticModel)
				{
					if(se_LastAttackFrame==Time.frameCount)
					{
						ammoScript.attackFlag=true;
					}
					else
					{
						ammoScript.attackFlag=false;
					}
				}
				// Pre-spawning also runs while firing, so the next projectile is ready after each
				// launch.
				switch(ammoMainType)
				{
				case AmmoMainType.model:
				{
					if(!overheat.lockShooting && !reloading  && initiateBeforeAttack==true && initiated==false && !(initiateTime>=Time.time) && bulletsInClip>0)
					{
                            initiated=true;
                            Transform ammoPref=AmmoShape;
                            ammo = Instantiate(ammoPref, AmmoInitObject.position, AmmoInitObject.rotation) as Transform;
                            ammo.parent=transform;
                            ammo.collider.enabled=false;
					}
				}break;
				default:
					break;
				}
                // Single-attack animations restart whenever they have finished playing.
                if(Extensions.get_length(anima)!=0)
				{
                    foreach(Anima a in anima)
					{
                        if(!a.playOnStay && a.animateSingleAttack && !a.animation.isPlaying)
                            StartCoroutine(delayAnimaActivate(a));
                    }
                }
            }break;
            default:
                break;
            }
        }break;
            // Tower handling follows the player's without reloading, hand shaking, cooling
            // switches or Reload cases in the sound switches, so reload sounds fall into the
            // default and are stopped.
            case GunType.tower:
            {
                switch(shootingStatus)
                {
                    case -2:
                    {
                        if(Extensions.get_length(sound)!=0)
                        {
                            foreach(WeaponSound s in sound)
                            {
                                switch(s.mode)
                                {
                                    case WeaponSoundMode.Attack:
                                    {
                                        if(s.moment.end==true)//play casting sound
                                        {
                                             castSound.StartCoroutine(castSound.Stop(s.soundObject));
                                        }
                                    }break;
                                    case WeaponSoundMode.NoAttack:
                                    {
                                        castSound.StartCoroutine(castSound.Play(s.soundObject));
                                    }break;
                                    case WeaponSoundMode.Passive:
                                    {
                                        if(s.moment.progress==true)//experiment with passive sound
                                        {
                                            castSound.StartCoroutine(castSound.Play(s.soundObject));
                                        }
                                    }break;
                                    default:
                                    {
                                        castSound.StartCoroutine(castSound.Stop(s.soundObject));
                                    }break;
                                }
                            }
                        }
                        if(Extensions.get_length(anima)!=0)
                        {
                            foreach(Anima a in anima)
                            {
                                // In idle, stand-by animations that stop on shooting restart if
                                // they are not playing, and looping attack animations are wound
                                // down.
                                if(a.stopOnShooting && a.playOnStay && !a.animation.isPlaying && !a.animateSingleAttack)
                                    StartCoroutine(delayAnimaActivate(a));
                                if(!a.playOnStay && !a.animateSingleAttack) 
                                    StartCoroutine(delayAnimaStop(a));
                            }
                        }
                        switch(ammoMainType)
                        {
                        case AmmoMainType.model:
                        {
                            if(!overheat.lockShooting && !reloading && initiateBeforeAttack==true && initiated==false && !(initiateTime>=Time.time) && bulletsInClip>0)
                            {
                                    initiated=true;
                                    Transform ammoPref=AmmoShape;
                                    ammo = Instantiate(ammoPref, AmmoInitObject.position, AmmoInitObject.rotation) as Transform;
                                    ammo.parent=transform;
                                    ammo.collider.enabled=false;
                            }
                        }break;
                        default:
                            break;
                        }
                    }break;
                    case -1:
                    {
                        if(Extensions.get_length(sound)!=0)
                        {
                            foreach(WeaponSound s in sound)
                            {
                                switch(s.mode)
                                {
                                    case WeaponSoundMode.Attack:
                                    {
                                        if(s.moment.end==true)//play casting sound
                                        {
                                            castSound.StartCoroutine(castSound.Play(s.soundObject));
                                        }
                                    }break;
                                    case WeaponSoundMode.NoAttack:
                                    {
                                        castSound.StartCoroutine(castSound.Play(s.soundObject));
                                    }break;
                                    case WeaponSoundMode.Passive:
                                    {
                                        if(s.moment.progress==true)//experiment with passive sound
                                        {
                                            castSound.StartCoroutine(castSound.Play(s.soundObject));
                                        }
                                    }break;
                                    default:
                                    {
                                        castSound.StartCoroutine(castSound.Stop(s.soundObject));
                                    }break;
                                }
                            }
                        }
                        if(Extensions.get_length(anima)!=0)
                        {
                            foreach(Anima a in anima)
                            {
                                if(!a.playOnStay && !a.animateSingleAttack)
                                    StartCoroutine(delayAnimaStop(a));
                                else if(a.stopOnShooting && !a.animation.isPlaying && !a.animateSingleAttack)
                                    StartCoroutine(delayAnimaActivate(a));
                            }
                        }
                        switch(ammoMainType)
                        {
                        case AmmoMainType.staticModel:
                            ammoScript.attackFlag=false;
                            break;
                        default:
                            break;
                        }
                    }break;
                    case 0:
                    {
                        if(Extensions.get_length(sound)!=0)
                        {
                            foreach(WeaponSound s in sound)
                            {
                                switch(s.mode)
                                {
                                    case WeaponSoundMode.Attack:
                                    {
                                        if(s.moment.begin==true)//play casting sound
                                        {
                                             castSound.StartCoroutine(castSound.Play(s.soundObject));
                                        }
                                        else
                                        {
                                             castSound.StartCoroutine(castSound.Stop(s.soundObject));
                                        }
                                    }break;
                                    case WeaponSoundMode.Passive:
                                    {
                                        if(s.moment.progress==true)//experiment with passive sound
                                        {
                                             castSound.StartCoroutine(castSound.Play(s.soundObject));
                                        }
                                    }break;
                                    default:
                                    {
                                        castSound.StartCoroutine(castSound.Stop(s.soundObject));
                                    }break;
                                }
                            }
                        }
                        if(Extensions.get_length(anima)!=0)
                        {
                            foreach(Anima a in anima)
                            {
                                if(!a.playOnStay && !a.animateSingleAttack) 
                                    StartCoroutine(delayAnimaActivate(a));
                                else if(a.stopOnShooting && a.animation.isPlaying && !a.animateSingleAttack)
                                    StartCoroutine(delayAnimaStop(a));
                            }
                        }
                    }break;
                    case 1:
                    {
                        if(timeOfShoot<Time.time)
                        if(autoOrNot==AutoOrNot.auto)
                        {
                            if(burstOrSingleShot==BurstOrSingleShot.singleshot)
                            {
                                Attack();
                            }
                            else
                            {
                                if(!burstActive)
                                    StartCoroutine(BurstAttack());
                            }
                        }
                        else if(autoOrNot==AutoOrNot.nonauto)
                        {
                            // A non-auto tower does not leave the firing state after Attack, so it
                            // keeps calling Attack each pass like an auto single-shot gun.
                            Attack();
                        }
                        if(ammoMainType==AmmoMainType.staticModel)
                        {
                            if(se_LastAttackFrame==Time.frameCount)
                                ammoScript.attackFlag=true;
                            else
                                ammoScript.attackFlag=false;
                        }
                        switch(ammoMainType)
                        {
                        case AmmoMainType.model:
                        {
                            if(!overheat.lockShooting && !reloading  && initiateBeforeAttack==true && initiated==false && !(initiateTime>=Time.time) && bulletsInClip>0)
                            {
                                    initiated=true;
                                    Transform ammoPref=AmmoShape;
                                    ammo = Instantiate(ammoPref, AmmoInitObject.position, AmmoInitObject.rotation) as Transform;
                                    ammo.parent=transform;
                                    ammo.collider.enabled=false;
                            }
                        }break;
                        default:
                            break;
                        }
                        if(Extensions.get_length(anima)!=0)
                        {
                            foreach(Anima a in anima)
                            {
                                if(!a.playOnStay && a.animateSingleAttack && !a.animation.isPlaying)
                                    StartCoroutine(delayAnimaActivate(a));
                            }
                        }
                    }break;
                    default:
                        break;
                }
                break;
            }
            // Mob handling matches the tower's, except that the weapon first turns toward target
            // plus TargetShift unless it uses fluid particles or throws at an angle.
            case GunType.mob:
            {
                if(target!=null && ammoMainType!=AmmoMainType.fluidParticles && !throwAtAnAngle.enabled)
                    transform.LookAt(target.transform.position+TargetShift);
                switch(shootingStatus)
				{
					case -2:
					{
						if(Extensions.get_length(sound)!=0)
						{
							foreach(WeaponSound s in sound)
							{
								switch(s.mode)
								{
								case WeaponSoundMode.Attack:
								{
									if(s.moment.end==true)//play casting sound
									{
										castSound.StartCoroutine(castSound.Stop(s.soundObject));
									}
								}break;
								case WeaponSoundMode.NoAttack:
								{
									castSound.StartCoroutine(castSound.Play(s.soundObject));
								}break;
								case WeaponSoundMode.Passive:
								{
									if(s.moment.progress==true)//experiment with passive sound
									{
										castSound.StartCoroutine(castSound.Play(s.soundObject));
									}
								}break;
								default:
								{
									castSound.StartCoroutine(castSound.Stop(s.soundObject));
								}break;
								}
							}
						}
						switch(ammoMainType)
						{
						case AmmoMainType.model:
						{
							if(!overheat.lockShooting && !reloading && initiateBeforeAttack==true && initiated==false && !(initiateTime>=Time.time) && bulletsInClip>0)
							{
									initiated=true;
									Transform ammoPref=AmmoShape;
									ammo = Instantiate(ammoPref, AmmoInitObject.position, AmmoInitObject.rotation) as Transform;
									ammo.parent=transform;
									ammo.collider.enabled=false;
							}
						}break;
						default:
							break;
						}
					}break;
					case -1:
					{
						if(Extensions.get_length(sound)!=0)
						{
							foreach(WeaponSound s in sound)
							{
								switch(s.mode)
								{
								case WeaponSoundMode.Attack:
								{
									if(s.moment.end==true)//play casting sound
									{
										castSound.StartCoroutine(castSound.Play(s.soundObject));
									}
								}break;
								case WeaponSoundMode.NoAttack:
								{
									castSound.StartCoroutine(castSound.Play(s.soundObject));
								}break;
								case WeaponSoundMode.Passive:
								{
									if(s.moment.progress==true)//experiment with passive sound
									{
										castSound.StartCoroutine(castSound.Play(s.soundObject));
									}
								}break;
								default:
								{
									castSound.StartCoroutine(castSound.Stop(s.soundObject));
								}break;
								}
							}
						}
						if(Extensions.get_length(anima)!=0)
						{
							foreach(Anima a in anima)
							{
								if(!a.playOnStay && !a.animateSingleAttack) 
									StartCoroutine(delayAnimaStop(a));
								else if(a.stopOnShooting && !a.animation.isPlaying && !a.animateSingleAttack) 
									StartCoroutine(delayAnimaActivate(a));
							}
						}
						switch(ammoMainType)
						{
						case AmmoMainType.staticModel:
							ammoScript.attackFlag=false;
							break;
						default:
							break;
						}
					}break;
					case 0:
					{
						if(Extensions.get_length(sound)!=0)
						{
							foreach(WeaponSound s in sound)
							{
								switch(s.mode)
								{
								case WeaponSoundMode.Attack:
								{
									if(s.moment.begin==true)//play casting sound
									{
										castSound.StartCoroutine(castSound.Play(s.soundObject));
									}
									else
									{
										castSound.StartCoroutine(castSound.Stop(s.soundObject));
									}
								}break;
								case WeaponSoundMode.Passive:
								{
									if(s.moment.progress==true)//experiment with passive sound
									{
										castSound.StartCoroutine(castSound.Play(s.soundObject));
									}
								}break;
								default:
								{
									castSound.StartCoroutine(castSound.Stop(s.soundObject));
								}break;
								}
							}
						}
						if(Extensions.get_length(anima)!=0)
						{
							foreach(Anima a in anima)
							{
								if(!a.playOnStay && !a.animateSingleAttack) 
									StartCoroutine(delayAnimaActivate(a));
								else if(a.stopOnShooting && a.animation.isPlaying && !a.animateSingleAttack) 
									StartCoroutine(delayAnimaStop(a));
							}
						}
					}break;
					case 1:
					{
                        if(timeOfShoot<Time.time)
						if(autoOrNot==AutoOrNot.auto)
						{
							if(burstOrSingleShot==BurstOrSingleShot.singleshot)
							{
								Attack();
							}
							else
							{
								if(!burstActive)
									StartCoroutine(BurstAttack());
							}
						}
						else if(autoOrNot==AutoOrNot.nonauto)
						{
							Attack();
						}
						if(ammoMainType==AmmoMainType.staticModel)
						{
							if(se_LastAttackFrame==Time.frameCount)
								ammoScript.attackFlag=true;
							else
								ammoScript.attackFlag=false;
						}
						switch(ammoMainType)
						{
						case AmmoMainType.model:
						{
							if(!overheat.lockShooting && !reloading && initiateBeforeAttack==true && initiated==false && !(initiateTime>=Time.time) && bulletsInClip>0)
							{
									initiated=true;
									Transform ammoPref=AmmoShape;
									ammo = Instantiate(ammoPref, AmmoInitObject.position, AmmoInitObject.rotation) as Transform;
									ammo.parent=transform;
									ammo.collider.enabled=false;
							}
						}break;
						default:
							break;
						}
						if(Extensions.get_length(anima)!=0)
						{
							foreach(Anima a in anima)
							{
								if(!a.playOnStay && a.animateSingleAttack && !a.animation.isPlaying)
									StartCoroutine(delayAnimaActivate(a));
							}
    					}
					}break;
					default:
						break;
				}
			}break;
			default:
			break;
            }
        }
        else
        {
			if(Extensions.get_length(sound)!=0)
			{
				foreach(WeaponSound s in sound)
				{
					switch(s.mode)
					{
					default:
					{
						castSound.Pause(s.soundObject);
					}break;
					}
				}
			}
		}
	}

    /// <summary>
    /// Repeats the hand setup from Start, also copying hold and setting each configured hand's
    /// attackTime to the shot period (rate 4 gives 0.25 s). Reuses an existing array and fetches
    /// hands from the player only if none are set yet.
    /// </summary>
    public virtual void SetHands()
    {
        if(hands==null)
            hands = MainSettingsController.registry.playerScript.hands;
        if(Extensions.get_length(hands)!=0)
        {
            if(shakeHandsScripts==null)
                shakeHandsScripts=new ShakeHands[Extensions.get_length(hands)];
            for(int a=0;a<Extensions.get_length(hands);a++)
            {
                shakeHandsScripts[a]=hands[a].GetComponent(typeof(ShakeHands)) as ShakeHands;
                if(a<Extensions.get_length(shakeHandsSettings))
                {
                    shakeHandsScripts[a].distance=shakeHandsSettings[a].distance;
                    shakeHandsScripts[a].speed=shakeHandsSettings[a].speed;
                    shakeHandsScripts[a].vectorDirection=shakeHandsSettings[a].vectorDirection.normalized;
                    shakeHandsScripts[a].mistake=shakeHandsSettings[a].mistake;
                    shakeHandsScripts[a].hold=shakeHandsSettings[a].hold;
                    shakeHandsScripts[a].attackTime=1/rate;
                }
            }
        }
    }

	public virtual void OnEnable()//do if objects was not disabled	
	{
		// castSound is still null on the first enable, which comes before Start, so passive begin
		// sounds start in Start then and here on every later enable.
		if(castSound!=null && Extensions.get_length(sound)!=0)
		{
			foreach(WeaponSound s in sound)
			{
				switch(s.mode)
				{
					case WeaponSoundMode.Passive:
					{
						if(s.moment.begin==true)
							castSound.StartCoroutine(castSound.Play(s.soundObject));
					}break;
					default:
						break;
				}
			}
		}
        // A re-enabled weapon starts idle.
        shootingStatus=-2;
		switch(gunType)
		{
		case GunType.player:
			{
				SetHands();
				// The first pre-spawn waits initiateTimer scaled by the time scale: 0.17 s at
				// scale 0.5 gives 0.085 s of game time. Towers get no such wait on enable.
				if(initiateBeforeAttack==true)
					initiateTime=Time.time+initiateTimer*Time.timeScale;
			}break;
		case GunType.mob:
			{
				if(initiateBeforeAttack==true)
					initiateTime=Time.time+initiateTimer*Time.timeScale;
			}break;
        case GunType.tower:
            break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Silences the weapon on disable: sounds stop, static ammo stops attacking, muzzle effects are
	/// hidden, the reloading flag is cleared and the state becomes release.
	/// </summary>
	public virtual void OnDisable()//do if objects will be disabled
	{
		if(Extensions.get_length(sound)!=0)
		{
			foreach(WeaponSound s in sound)
			{//stop sound
				if(castSound!=null)
					if(s!=null && s.soundObject!=null)
					{
						castSound.StartCoroutine(castSound.Stop(s.soundObject));
					}
			}
		}
		if(ammoMainType==AmmoMainType.staticModel)
			ammoScript.attackFlag=false;
		if(Extensions.get_length(shootingEffect)!=0)
		{
			foreach(ShootingEffect effect in shootingEffect)
				if(effect.effect!=null)
				switch(effect.typeOfEffect)
				{
				case TypeOfShootingEffect.particles:
					switch(effect.particles.typeOfParticles)
					{
					case TypeOfParticlesEffect.passive:
						effect.effect.renderer.enabled=false;
						break;
					case TypeOfParticlesEffect.active:
						effect.effect.particleEmitter.emit=false;
						break;
					default:
                        break;
					}
					break;
				case TypeOfShootingEffect.light:
					effect.effect.light.enabled=false;
					effect.effect.gameObject.active=false;
					break;
				default:
					break;
				}
		}
		if(reloading==true)
			reloading=false;
		shootingStatus=-1;
		// A pre-spawned projectile is kept for the next enable while rounds remain; with an empty
		// clip it is destroyed and initiated is cleared.
		if(initiateBeforeAttack==true)
			if(initiated==true)
			{
				if(bulletsInClip<=0)
				{
                    Destroy(ammo.gameObject);
					initiated=false;
				}
			}
	}

	/// <summary>
	/// Runs after Update and the SingleAttack calls it starts, so shots already stamped this frame
	/// are visible to the muzzle effect logic. Only the idle and firing states change effects here.
	/// </summary>
	public virtual void LateUpdate()//do after update
	{
        if(Time.timeScale!=0)
        {
            switch(shootingStatus)
            {
                case -2:
                {
                    if(Extensions.get_length(shootingEffect)!=0)
                    {
                        foreach(ShootingEffect a in shootingEffect)
                        {
                            if(a.effect!=null)
                            switch(a.typeOfEffect)
                            {
                                case TypeOfShootingEffect.particles:
                                    switch(a.particles.typeOfParticles)
                                    {
                                    case TypeOfParticlesEffect.passive:
                                        a.effect.renderer.enabled=false;
                                        break;
                                    case TypeOfParticlesEffect.active:
                                        // Active effects stop in idle, except the template of
                                        // discrete particle ammo, whose emitter Awake left on.
                                        if(!seDiscrete)
                                            a.effect.particleEmitter.emit=false;
                                        else
                                            if(!(ammoMainType==AmmoMainType.particles))
                                                a.effect.particleEmitter.emit=false;
                                        break;
                                    default:
                                        break;
                                    }
                                    break;
                                case TypeOfShootingEffect.light:
                                    a.effect.light.enabled=false;
                                    a.effect.gameObject.active=false;
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }break;
                case 1:
                {
                    if(Extensions.get_length(shootingEffect)!=0)
                    {
                        foreach(ShootingEffect a in shootingEffect)
                        {
                            if(a.effect!=null)
                            switch(a.typeOfEffect)
                            {
                                case TypeOfShootingEffect.particles:
                                    switch(a.particles.typeOfParticles)
                                    {
                                    case TypeOfParticlesEffect.passive:
                                        // Passive effects are shown on shot frames, for bursts
                                        // only when the (rate - nBullet) % nBurstSound test
                                        // passes, and hidden on the first later frame.
                                        if(se_LastAttackFrame==Time.frameCount)
                                            if(burstOrSingleShot==BurstOrSingleShot.burst)
                                            {
                                                if((rate-nBullet)%nBurstSound==0)
                                                    a.effect.renderer.enabled=true;
                                            }
                                            else
                                                a.effect.renderer.enabled=true;
                                        else if(se_LastAttackFrame<Time.frameCount)
                                            a.effect.renderer.enabled=false;
                                        break;
                                    case TypeOfParticlesEffect.active:
                                        // Without a shot this frame the emitter stops, again
                                        // sparing the discrete particle ammo template; on shot
                                        // frames it emits.
                                        if(se_LastAttackFrame!=Time.frameCount)
                                        {
                                            if(!seDiscrete)
                                                a.effect.particleEmitter.emit=false;
                                            else
                                                if(!(ammoMainType==AmmoMainType.particles))
                                                    a.effect.particleEmitter.emit=false;
                                        }
                                        else
                                        {
                                            a.effect.particleEmitter.emit=true;
                                            // Fluid particles are aimed on each shot frame: range
                                            // is the horizontal distance from the effect to the
                                            // shifted target and height the vertical difference,
                                            // so an effect at (0,1,0) and a target at (6,3,8) give
                                            // range 10 and height 2.
                                            if(ammoMainType==AmmoMainType.fluidParticles && target!=null)
                                            {
                                                Vector3 targetPos=target.transform.position+(Vector3)a.particles.fluidParticlesAmmo.targetShift;

                                                float range=(new Vector2(targetPos.x, targetPos.z) - new Vector2(a.effect.position.x, a.effect.position.z)).magnitude;
                                                float height=targetPos.y - a.effect.position.y;
                                                throwingCashData throwingData=null;
                                                // Throwing at a fixed angle sets only the forward
                                                // (z) velocity to the returned speed; otherwise the
                                                // forward and upward (y) components come from the
                                                // speed projection for the effect's own angle.
                                                if(throwAtAnAngle.enabled)
                                                {
                                                    throwingData=MainSettingsController.weaponRegistry.getThrowingData(range, height, throwAtAnAngle.angle);
                                                    float sp=throwingData.speed;
                                                    Vector3 forceVector=a.particles.fluidParticlesAmmo.emitter.localVelocity;
                                                    forceVector.z=sp;
                                                    a.particles.fluidParticlesAmmo.emitter.localVelocity=forceVector;
                                                }
                                                else
                                                {
                                                    throwingData=MainSettingsController.weaponRegistry.getThrowingData(range, height, a.particles.fluidParticlesAmmo.angle);

                                                    float sp=throwingData.speedProjection.y;
                                                    Vector3 forceVector=a.particles.fluidParticlesAmmo.emitter.localVelocity;
                                                    forceVector.y=sp;
                                                    a.particles.fluidParticlesAmmo.emitter.localVelocity=forceVector;

                                                    sp=throwingData.speedProjection.x;
                                                    forceVector=a.particles.fluidParticlesAmmo.emitter.localVelocity;
                                                    forceVector.z=sp;
                                                    a.particles.fluidParticlesAmmo.emitter.localVelocity=forceVector;
                                                }
                                                // Particle lifetime bounds scale with the returned
                                                // flight time; emission rates and size growth are
                                                // copied from measureForCorrection when their
                                                // switches are on.
                                                if(a.particles.fluidParticlesAmmo.customizableParameters.energy)
                                                {
                                                    a.particles.fluidParticlesAmmo.emitter.minEnergy=a.particles.fluidParticlesAmmo.measureForCorrection.minEnergy*throwingData.time;
                                                    a.particles.fluidParticlesAmmo.emitter.maxEnergy=a.particles.fluidParticlesAmmo.measureForCorrection.maxEnergy*throwingData.time;
                                                }
                                                if(a.particles.fluidParticlesAmmo.customizableParameters.emission)
                                                {
                                                    a.particles.fluidParticlesAmmo.emitter.minEmission=a.particles.fluidParticlesAmmo.measureForCorrection.minEmission;
                                                    a.particles.fluidParticlesAmmo.emitter.maxEmission=a.particles.fluidParticlesAmmo.measureForCorrection.maxEmission;
                                                }
                                                if(a.particles.fluidParticlesAmmo.customizableParameters.sizeGrow)
                                                    a.particles.fluidParticlesAmmo.animator.sizeGrow = a.particles.fluidParticlesAmmo.measureForCorrection.sizeGrow;
                                            }
                                        }
                                        break;
                                    // Semi-active effects emit on shot frames only.
                                    case TypeOfParticlesEffect.semiActive:
                                        if(se_LastAttackFrame!=Time.frameCount)
                                            a.effect.particleEmitter.emit=false;
                                        else
                                            a.effect.particleEmitter.emit=true;
                                        break;
                                    default:
                                        break;
                                    }
                                    break;
                                case TypeOfShootingEffect.light:
                                    // Lights flash on shot frames with a random roll and either a
                                    // random intensity between the clamped bounds or the maximum;
                                    // between shots a discrete light goes dark, while a continuous
                                    // one stays lit until the weapon is idle.
                                    if(a.effect.light!=null)
                                    if(se_LastAttackFrame==Time.frameCount)
                                    {
                                        a.effect.transform.localRotation=Quaternion.AngleAxis(UnityEngine.Random.value*360, Vector3.forward);
                                        if(a.light.lightIntensity.changeRandom)
                                            a.effect.light.intensity= MainSettingsController.registry.Randomize(a.light.lightIntensity.minLvl, a.light.lightIntensity.maxLvl);
                                        else
                                            a.effect.light.intensity= a.light.lightIntensity.maxLvl;
                                        if(burstOrSingleShot==BurstOrSingleShot.burst)
                                        {
                                            if((rate-nBullet)%nBurstSound==0)
                                            {
                                                a.effect.light.enabled=true;
                                                a.effect.gameObject.active=true;
                                            }
                                        }
                                        else
                                        {
                                            a.effect.light.enabled=true;
                                            a.effect.gameObject.active=true;
                                        }
                                    }
                                    else if(seDiscrete)
                                    {
                                        a.effect.light.enabled=false;
                                        a.effect.gameObject.active=false;
                                    }
                                    else
                                    if(this.shootingStatus==-2)
                                    {
                                        a.effect.light.enabled=false;
                                        a.effect.gameObject.active=false;
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }break;
                default:
                    break;
            }
        }
	}

	/// <summary>
	/// Steps the heat down by coolingStep once per coolingTimeMeasure seconds while coolingOn is
	/// set, running every step due this frame, and unlocks shooting once heat falls to
	/// allowedForShoot or below.
	/// </summary>
	public virtual void Cooling()
	{
		if(overheat.enabled){
			// After a gap longer than one step interval the schedule restarts one frame back, so
			// only the steps due within the last frame run: steps every 0.1 s and a 0.25 s frame
			// give three steps.
			if(Time.time-overheat.coolingTimeMeasure>nextCoolingTime)
				nextCoolingTime=Time.time-Time.deltaTime;
		while(nextCoolingTime<Time.time && overheat.currentHeatLvl!=0 && overheat.coolingOn==true)
		{
			// Subtracts a full step or drops to 0: heat 3 with step 5 becomes 0, not -2.
			if(overheat.currentHeatLvl>overheat.coolingStep)
				overheat.currentHeatLvl-=overheat.coolingStep;
			else
				overheat.currentHeatLvl=0;
			if(overheat.currentHeatLvl<=overheat.allowedForShoot && overheat.lockShooting==true)
				overheat.lockShooting=false;
					
			nextCoolingTime+=overheat.coolingTimeMeasure;
		}
		}
	}

	/// <summary>
	/// Fires as many single shots as are due by nextAttackTime while the weapon is firing, unlocked
	/// and not reloading, spending a round and adding heat for each. Model ammo fires at most one
	/// shot per call because its next time restarts from now.
	/// </summary>
	public virtual void Attack()
	{
        GameObject go=null;
        AudioSource src=null;
        // With rate 10 (0.1 s period) and a 0.25 s frame after a stall, the schedule restarts at
        // now - 0.25 and the loop fires at -0.25, -0.15 and -0.05 s, three shots; a schedule less
        // than one period behind keeps its place.
        if(Time.time-(1/rate)>nextAttackTime)
            nextAttackTime=Time.time-Time.deltaTime;
		while(nextAttackTime<Time.time && !overheat.lockShooting && !reloading && Time.timeScale!=0 && shootingStatus==1)
		{
            // Without a pre-spawned projectile no shot is fired; Update spawns one once
            // initiateTime passes.
            if(initiateBeforeAttack==true && initiated==false)
            {
                break;
            }

			// SingleAttack runs until its first yield before returning, so each shot is dispatched
			// before the round is taken unless it waits for advance actions.
			if(bulletsInClip>0)
			{
				StartCoroutine(SingleAttack(burstOrSingleShot));
				if(unlimitedAmmo==false)
					if(bulletsInClip>0)
						bulletsInClip--;
					else
						bulletsInClip=0;
				// Heat rises by heatingStep but never past maxheat: 95 + 10 with maxheat 100
				// becomes 100, which locks shooting and ends the loop.
				if(overheat.enabled){
					//fill heatlvl
					if(overheat.maxheat-overheat.currentHeatLvl>=overheat.heatingStep)
						overheat.currentHeatLvl=overheat.currentHeatLvl+overheat.heatingStep;
					else
						overheat.currentHeatLvl=overheat.maxheat;
					
					if(overheat.currentHeatLvl==overheat.maxheat)
						overheat.lockShooting=true;
				}
				// Non-model ammo keeps a fixed cadence by advancing the schedule; model ammo
				// restarts it from now, which ends the loop after one shot.
				if(ammoMainType==AmmoMainType.model)
				    nextAttackTime=Time.time+(1/rate);
				else
				    nextAttackTime+=(1/rate);
				if(Extensions.get_length(sound)!=0)
				{
					foreach(WeaponSound s in sound)
					{
						switch(s.mode)
						{
						case WeaponSoundMode.Attack:
						{
							// Looping attack sounds are played through their soundClass; one-shot
							// sounds get a new GameObject with an AudioSource at the original
							// source's position on every shot, so each shot has its own source.
							if(s.moment.progress==true)//play casting sound
								if(s.playOnce==false)
									castSound.StartCoroutine(castSound.Play(s.soundObject));
								else
								{
                                    go = new GameObject("Audio_"+Time.time);
                                    src=go.AddComponent(typeof(AudioSource)) as AudioSource;
                                    src.clip = s.audio.clip;
                                    src.transform.position = s.audio.transform.position;
                                    soundClass secondSound=new soundClass(src, s.index, s.timer, s.incrFlag, s.decrFlag, s.changeVolumeTime, s.pitchSettings, s.rollOffMode, s.playOnce);
                                    secondSound.controllableByChannels=s.controllableByChannels;
					                castSound.StartCoroutine(castSound.Play(secondSound));
								}
						}break;
						default:
							break;
						}
					}
				}
			}
			else
			{
			    // A dry shot still consumes the schedule, so it is paced at the fire rate; Attack
			    // sounds in progress stop and, for the player, the Empty sound plays only when the
			    // reserve is also empty.
			    if(ammoMainType==AmmoMainType.model)
				    nextAttackTime=Time.time+(1/rate);
				else
				    nextAttackTime+=(1/rate);
                if(gunType==GunType.player)
                if(Extensions.get_length(sound)!=0)
				{
					foreach(WeaponSound s in sound)
					{
						switch(s.mode)
						{
						case WeaponSoundMode.Attack:
						{
							if(s.moment.progress==true)
							{
								castSound.StartCoroutine(castSound.Stop(s.soundObject));
							}
						}break;
                        case WeaponSoundMode.Empty:
					    {
                            if(AmmoType<Extensions.get_length(inv.Ammo) && AmmoType>=0)
    		                if(inv.Ammo[AmmoType]==0)
                            {
							    castSound.StartCoroutine(castSound.Play(s.soundObject));
                            }
					    }break;
                        default:
                            break;
						}
					}
				}
			}
		}
		// The player GUI is notified after every Attack call, shot or not.
		if(GUI_Scr!=null && gunType==GunType.player)
		GUI_Scr.ShootingReset();
	}

	/// <summary>
	/// Fires bursts of (int)rate shots spaced deltaTime apart with a burstDeltaTime pause between
	/// bursts, for as long as the weapon fires and has rounds; burstActive keeps Update from
	/// starting a second copy.
	/// </summary>
	public virtual IEnumerator BurstAttack()
	{
		GameObject go=null;
        AudioSource src=null;
		
		burstActive=true;
		float endTimer=0;
			// A schedule more than one in-burst spacing behind restarts one frame back; a schedule
			// still in the future leaves endTimer at 0, so the loop below does not run and the
			// coroutine ends.
			if(nBullet!=0)
				if(Time.time-deltaTime>nextAttackTime)
					nextAttackTime=Time.time-Time.deltaTime;
			if(nextAttackTime<Time.time)
				endTimer=nextAttackTime+burstTime;
		// Shots inside a burst are not separated by a yield: every shot scheduled before endTimer
		// fires in this frame, and the coroutine yields only after a full burst. With rate 5 and
		// burstTime 0.5 the five shots are scheduled 0.1 s apart.
		while((shootingStatus==1 && (nextAttackTime<endTimer) && bulletsInClip>0 && !overheat.lockShooting && !reloading && Time.timeScale!=0) == true)
		{
			StartCoroutine(SingleAttack(BurstOrSingleShot.singleshot));
			if(unlimitedAmmo==false)
			{
				if(oneBurstOneBullet==true)
				{
					if(nBullet==rate)
					{
						if((float)bulletsInClip>(float)0)
							bulletsInClip--;
						else
							bulletsInClip=0;
					}
				}
				else
				{
					if((float)bulletsInClip>(float)0)
						bulletsInClip--;
					else
						bulletsInClip=0;
				}
			}
		if(overheat.enabled){
			//fill heatlvl
			if(overheat.maxheat-overheat.currentHeatLvl>=overheat.heatingStep)
				overheat.currentHeatLvl=overheat.currentHeatLvl+overheat.heatingStep;
			else
				overheat.currentHeatLvl=overheat.maxheat;
					
			if(overheat.currentHeatLvl==overheat.maxheat)
				overheat.lockShooting=true;
		}

            // The index rate - nBullet is 0 on the first shot, so with nBurstSound 2 the first,
            // third and fifth shots play the attack sound.
            if(((rate-nBullet)%nBurstSound)==0)
		    {
		        if(sound!=null && Extensions.get_length(sound)!=0)
		        {
                    foreach(WeaponSound s in sound)
			        {
						switch(s.mode)
						{
						case WeaponSoundMode.Attack:
						{
							if(s.moment.progress==true)//play casting sound
								if(s.playOnce==false)
									castSound.StartCoroutine(castSound.Play(s.soundObject));
								else
                                {
                                    go = new GameObject("Audio_"+Time.time);
                                    src=go.AddComponent(typeof(AudioSource)) as AudioSource;
                                    src.clip = s.audio.clip;
                                    src.transform.position = s.audio.transform.position;
                                    soundClass secondSound=new soundClass(src, s.index, s.timer, s.incrFlag, s.decrFlag, s.changeVolumeTime, s.pitchSettings, s.rollOffMode, s.playOnce);
                                    secondSound.controllableByChannels=s.controllableByChannels;
					                castSound.StartCoroutine(castSound.Play(secondSound));
                                }
						}break;
						default:
							break;
						}
				    }
                }
			}
			nBullet--;
			// An empty clip ends the burst early and resets the counter for the next one.
			if(bulletsInClip<=0)
			{
				nBullet=(int)rate;
				break;
			}
			// After the last shot the schedule moves on by the pause and, if that time is already
			// past, a new burst window opens from it; otherwise the old window decides whether the
			// loop goes on, and once it ends Update starts a new BurstAttack.
			if(nBullet==0)
			{//recharge gun
				nextAttackTime+=burstDeltaTime;//reload time
				nBullet=(int)rate;
				if(nextAttackTime<Time.time)
					endTimer=nextAttackTime+burstTime;
				yield return null;
			}
			else
			{
				nextAttackTime+=deltaTime;
			}
		}
		burstActive=false;
		if(GUI_Scr!=null && gunType==GunType.player)
			GUI_Scr.ShootingReset();
	}

	/// <summary>
	/// Dispatches one shot. Player guns shake the hands and count the shot; model ammo launches the
	/// pre-spawned projectile or a new one, optionally after waiting for advance actions; raycast
	/// ammo hands the spread direction to the AmmoScript. Discrete active particle effects spawn a
	/// copy per shot, and the frame is stamped last.
	/// </summary>
	public virtual IEnumerator SingleAttack(BurstOrSingleShot param)
	{
        if(gunType==GunType.player)
        {
            if(Extensions.get_length(shakeHandsScripts)!=0)
                foreach(ShakeHands s in shakeHandsScripts)
                {
                    s.Shake(transform);
                }
            mainSettingsControllerScr.StartCoroutine(mainSettingsControllerScr.addShotCounter());
        }
        
        // Towers throwing model ammo at an angle get the launch speed v0 for the current
        // horizontal range and height from AmmoInitObject to the shifted target.
        if(gunType==GunType.tower)//for Tesla
        {
            switch(ammoMainType)
            {
            case AmmoMainType.model:
                    if(throwAtAnAngle.enabled && target!=null)
                    {
                          Vector3 targetPos=target.transform.position+(Vector3)throwAtAnAngle.targetShift;

                          float range=(new Vector2(targetPos.x, targetPos.z) - new Vector2(AmmoInitObject.position.x, AmmoInitObject.position.z)).magnitude;
                          float height=targetPos.y - AmmoInitObject.position.y;
                          throwingCashData throwingData=MainSettingsController.weaponRegistry.getThrowingData(range, height, throwAtAnAngle.angle);

                          throwAtAnAngle.v0=throwingData.speed;
                    }
                break;
            default:
                break;
            }
        }
        
		Transform ammoScriptAmmo=null;
		if(initiateBeforeAttack==true)
			ammoScriptAmmo=ammo;
		// Spread is sideways only: the random offset goes into x and the vertical part is 0, so
		// shots scatter left and right of the muzzle's forward.
		Vector2 rot=new Vector2(MainSettingsController.registry.Randomize(-spread,spread),0);
		initialForce=new Vector3(rot.x, rot.y, spreadDistance);
		initialForce.Normalize();
        // Rotation from forward to the spread direction; it tilts newly spawned projectiles, while
        // a pre-spawned projectile keeps its spawn rotation.
        spreadRotation=Quaternion.FromToRotation(Vector3.forward, initialForce);
		switch(ammoMainType)
		{
		case AmmoMainType.model:
			bool flag=false;
			// flag means a projectile is available: the pre-spawned one if it exists, otherwise a
			// freshly spawned child rotated by the spread.
			if(initiateBeforeAttack==true)
			{
				if(initiated==true)
				{
					flag=true;
				}
			}
			else
			{
				ammoScriptAmmo = Instantiate(AmmoShape, AmmoInitObject.position, AmmoInitObject.rotation*spreadRotation) as Transform;
				ammoScriptAmmo.parent=transform;
				flag=true;
			}
			if(flag==true)
			{
                // The weapon's ammoScript now points at this projectile's AmmoScript, found
                // directly or through a pointersAmmoContainer, and the projectile is told its
                // weapon.
                ammoScript=ammoScriptAmmo.gameObject.GetComponent(typeof(AmmoScript)) as AmmoScript;
                if(ammoScript==null)
                {
                    pointersAmmoContainer pointersAmmoScript=ammoScriptAmmo.gameObject.GetComponent(typeof(pointersAmmoContainer)) as pointersAmmoContainer;//change because of static fc
                    if(pointersAmmoScript!=null)
                        ammoScript = pointersAmmoScript.ammoScript;
                }
				if(ammoScript!=null)
                    ammoScript.WS=this;
                
                bool matchAdvanceActions=true;
                if(advanceActionsEnabled==true)
                {
                    AdvanceAction[] advanceActions_Ammo=null;
                    if(ammoMainType==AmmoMainType.model)
                    {
                        // Timing is recomputed from the current rate, then every action with time
                        // other than -1, on this weapon and on the projectile, gets time =
                        // percentOfAttackDuration × attackDuration and is enabled; with
                        // attackDuration 0.255 s, 0.5 gives 0.1275 s.
                        float tempAttackTime=(1/rate)*ppart; 
                        attackDuration=tempAttackTime*attackDurationPartOfAttackTime;
                        initiateTimer=tempAttackTime*initiateTimerPartOfAttackTime;
                        if(advanceActions!=null)
                            foreach(AdvanceAction a in advanceActions)
                            {
                                if(a.time!=-1)
                                {
                                    a.time=a.percentOfAttackDuration*attackDuration;
                                    a.enabled=true;
                                    }
                            }
                        if(advanceConstActions!=null)
                            foreach(AdvanceAction a in advanceConstActions)
                            {
                                if(a.time!=-1)
                                {
                                    a.time=a.percentOfAttackDuration*attackDuration;
                                    a.enabled=true;
                                }
                            }

                        if(ammoScript)
                        {
                            advanceActions_Ammo=ammoScript.advanceActions;
                            if(advanceActions_Ammo!=null)
                                foreach(AdvanceAction a in advanceActions_Ammo)
                                    if(a.time!=-1)
                                    {
                                        a.time=a.percentOfAttackDuration*attackDuration;
                                        a.enabled=true;
                                    }
                            advanceActions_Ammo=ammoScript.advanceConstActions;
                            if(advanceActions_Ammo!=null)
                                foreach(AdvanceAction a in advanceActions_Ammo)
                                    if(a.time!=-1)
                                    {
                                        a.time=a.percentOfAttackDuration*attackDuration;
                                        a.enabled=true;
                                    }
                        }
                    }
                    
                    // Launch waits, one frame at a time, until no entry of advanceActions is
                    // enabled. Nothing in this method disables them, and even with no actions the
                    // loop waits one frame.
                    while(true)
                    {
                        yield return null;
                        matchAdvanceActions=true;
                        if(advanceActions!=null)
                        foreach(AdvanceAction a in advanceActions)
                        {
                            if(a.enabled)
                            {
                                matchAdvanceActions=false;
                                break;
                            }
                        }
                        if(advanceActions!=null && matchAdvanceActions)
                        foreach(AdvanceAction a in advanceActions)
                        {
                            if(a.enabled)
                            {
                                matchAdvanceActions=false;
                                break;
                            }
                        }
                        if(matchAdvanceActions) break;
                    }
                }
                // The AmmoScript is enabled and the projectile detached from the weapon before any
                // force is applied.
                if(ammoScript) ammoScript.enabled=true;
                
                //dispatch ammo
                ammoScriptAmmo.parent=null;
                // Projectiles without a Rigidbody are only detached.
                if(ammoScriptAmmo.rigidbody){
                    if(!throwAtAnAngle.enabled)
                    {
                        // Player force is divided by the time scale here and multiplied by it when
                        // applied, so the net force is InitialForce at any scale above 0, raised
                        // by 10% in slow motion: at scale 0.5, InitialForce / 0.5 × 1.1 × 0.5 =
                        // 1.1 × InitialForce. Other guns get InitialForce × timeScale.
                        initialForce=InitialForce;
                        if(gunType==GunType.player)
                        {
                            initialForce/=Time.timeScale;
                            if(Time.timeScale<1)
                                initialForce*=1.1f;
                        }
                    }
                    else
                        initialForce=AmmoInitObject.forward;
                    // Launching the pre-spawned projectile turns its collider on and schedules the
                    // next pre-spawn initiateTimer, scaled by the time scale, from now.
                    if(initiateBeforeAttack==true)
                        if(initiated==true)
                        {
                            initiateTime=Time.time+initiateTimer*Time.timeScale;
                            initiated=false;
                            ammoScriptAmmo.collider.enabled=true;
                        }
                    // Thrown ammo gets its velocity directly, AmmoInitObject.forward × v0; other
                    // ammo gets a force along its own axes.
                    if(!throwAtAnAngle.enabled)
                        ammoScriptAmmo.rigidbody.AddRelativeForce(initialForce*Time.timeScale);
                    else
                        ammoScriptAmmo.rigidbody.velocity=initialForce*throwAtAnAngle.v0;
                }
            }
            break;
        // Raycast ammo starts its ray at AmmoInitObject with the spread direction computed above.
        case AmmoMainType.raycast:
            if(ammoScript!=null)
            {
                ammoScript.StartCoroutine(ammoScript.RaycastAmmo(AmmoInitObject.position, initialForce));
            }
            break;
        default:
            break;
		}
        //shooting effects
		if(Extensions.get_length(shootingEffect)!=0)
        {
            foreach(ShootingEffect a in shootingEffect)
            {
                if(a.effect!=null)
                switch(a.typeOfEffect)
                {
                    case TypeOfShootingEffect.particles:
                        switch(a.particles.typeOfParticles)
                        {
                        case TypeOfParticlesEffect.passive:
                            break;
                        case TypeOfParticlesEffect.active:
                            // Discrete active effects spawn a copy at the muzzle per shot, wire
                            // its AmmoScript to this weapon and start it emitting; passive and
                            // continuous effects are left to LateUpdate.
                            if(seDiscrete)
                            {
                                Transform effect = Instantiate(a.effect, AmmoInitObject.position, AmmoInitObject.rotation) as Transform;
                                AmmoScript scr=effect.gameObject.GetComponent(typeof(AmmoScript)) as AmmoScript;
                                if(scr)
                                    scr.WS=this;
                                if(effect.particleEmitter)
                                    effect.particleEmitter.emit=true;
                            }
                            break;
                        default:
                            break;
                        }
                        break;
                    case TypeOfShootingEffect.light:
                        // Lights are flashed by LateUpdate from se_LastAttackFrame.
                        continue;
                    default:
                        break;
                }
            }
        }
        // Stamped after dispatch; with advance actions this is the launch frame, not the frame
        // Attack ran.
        se_LastAttackFrame=Time.frameCount;
    }
	
	/// <summary>
	/// Moves rounds from the inventory reserve into the clip after reloadTime real seconds, playing
	/// Reload sounds and the player's reload animation meanwhile. A full clip returns without
	/// setting reloading.
	/// </summary>
	public virtual IEnumerator Reload()
	{
		float opTimeScale;
		if(bulletsInClip<maxBulletsPerClip)
		{
            reloading=true;
            guiScale=GUI_Scr.guiScale;
            // The bar shrinks by full width ÷ (reloadTime × timeScale) per second of game time;
            // since game time runs at timeScale, that removes the full width over reloadTime real
            // seconds.
            perSecondReloadBarSub=Screen.width/8.300947f*guiScale/(reloadTime*Time.timeScale);
            reloadTexWidth=Screen.width/8.300947f*guiScale;
            opTimeScale=Time.timeScale;
            
			// Without an inventory, a valid AmmoType or any reserve nothing is moved, but
			// reloading is still cleared below.
			if(inv!=null)
            if(AmmoType<Extensions.get_length(inv.Ammo) && AmmoType>=0)
            if(inv.Ammo[AmmoType]!=0)
            {
                // The player's reload animation is blended in only if the player has an Animation
                // with a clip of that name.
                if(this.player!=null && this.player.gameObject.animation && this.player.gameObject.animation["reload"])
                    this.player.gameObject.animation.Blend("reload");
                // Reload sounds start and every other weapon sound stops.
                if(Extensions.get_length(sound)!=0)
				{
					foreach(WeaponSound s in sound)
					{
						switch(s.mode)
						{
                            case WeaponSoundMode.Reload:
                                castSound.StartCoroutine(castSound.Play(s.soundObject));
                                break;
                            default:
                                castSound.StartCoroutine(castSound.Stop(s.soundObject));
                                break;
                        }
                    }
				}
                // The loop counts unscaled seconds, because the per-frame delta is divided by the
                // time scale. The reload lasts reloadTime real seconds even in slow motion. With a
                // time scale of 0 the reload does not advance.
                for(float temp=0; temp<=reloadTime; temp+=(Time.timeScale!=0 ? Time.deltaTime/Time.timeScale : 0))
                {
                    // When the time scale differs from the one at reload start, the shrink rate is
                    // recomputed for the new scale; a scale of 0 keeps the old rate.
                    if(opTimeScale!=Time.timeScale && Time.timeScale!=0)
                        perSecondReloadBarSub=Screen.width/8.300947f*guiScale/(reloadTime*Time.timeScale);
                    yield return null;
                }
                // The clip goes back into the pool, the clip takes as much as fits and the rest
                // stays in reserve: clip 3, capacity 30 and reserve 20 give clip 23 and reserve 0;
                // reserve 100 gives clip 30 and reserve 73.
                inv.Ammo[AmmoType]=inv.Ammo[AmmoType]+bulletsInClip;
                bulletsInClip=Mathf.Clamp(inv.Ammo[AmmoType], 0, maxBulletsPerClip);
                inv.Ammo[AmmoType]=inv.Ammo[AmmoType]-bulletsInClip;
                if(Extensions.get_length(sound)!=0)
				{
					foreach(WeaponSound s in sound)
					{
						switch(s.mode)
						{
                            case WeaponSoundMode.Reload:
                                castSound.StartCoroutine(castSound.Stop(s.soundObject));
                                break;
                            default:
                                break;
                        }
                    }
				}
				// Only player guns notify the GUI that the clip changed.
				if(GUI_Scr!=null && gunType==GunType.player)
				GUI_Scr.ResetGun();
            }
            reloading=false;
		}
		yield return null;
	}
    public virtual void OnGUI()
	{
        // Draws the heat bar and, while reloading, the reload bar; GUI.depth orders this script
        // among other OnGUI scripts.
        GUI.depth=5;
        switch(gunType)
        {
            case GunType.player:
                // The player heat bar is pinned to the right edge near the bottom; its length is
                // currentHeatLvl / coef pixels.
                if(GUI_Scr!=null && overheat.enabled && overheat.visualise && overheat.texture!=null)
                {
                    GUI_Scr.ResetLvlBar(overheat.texture, overheat.pixelWidth, overheat.currentHeatLvl/overheat.coef, Screen.width-overheat.pixelWidth, Screen.height-110, 10);
                }
                break;
            case GunType.tower:
            case GunType.mob:
                if(GUI_Scr!=null && overheat.enabled && overheat.visualise && overheat.texture!=null)
                {
                    // Tower and mob bars follow a world point: WorldToScreenPoint measures y from
                    // the bottom, so pixelHeight - y converts it to GUI coordinates, and the bar
                    // is centred on the point plus shiftOnScreen.
                    Vector3 onScreen=cam.WorldToScreenPoint(overheat.shiftFromTransform.position+overheat.shiftVisualisation);
                    GUI_Scr.ResetLvlBar(overheat.texture, overheat.pixelWidth, overheat.currentHeatLvl/overheat.coef, onScreen.x-overheat.pixelWidth/2f+overheat.shiftOnScreen.x, cam.pixelHeight-onScreen.y-overheat.pixelHeight/2f+overheat.shiftOnScreen.y, overheat.pixelHeight);
                }
                break;
            default:
                break;
        }
        if(reloading && reloadTexBG!=null && GUI_Scr.showGUI)
        {
            // Nested groups clip the fill: the innermost group sits reloadTexWidth minus the full
            // bar width to the left, so as reloadTexWidth falls from the full width toward 0 the
            // texture slides out of the clipping group and the visible fill shrinks to
            // reloadTexWidth.
            GUI.BeginGroup(new Rect(Screen.width-Screen.width/4.170271f*guiScale, Screen.height-Screen.height/11.90221f*guiScale, Screen.width/8.131672f*2.2f*guiScale, Screen.height/11.37562f*guiScale));//200
            GUI.DrawTexture(new Rect(Screen.width/8.334868f*guiScale, 0, Screen.width/8.300947f*guiScale, Screen.height/11.37562f*guiScale), reloadTexBG);//window BG
            GUI.BeginGroup(new Rect(Screen.width/8.334868f*guiScale, 0, Screen.width/8.300947f*guiScale, Screen.height/11.37562f*guiScale));//140 -> 200
            GUI.BeginGroup(new Rect(reloadTexWidth-Screen.width/8.300947f*guiScale, 0, Screen.width/8.300947f*guiScale, Screen.height/11.37562f*guiScale));
            GUI.DrawTexture(new Rect(0, 0, Screen.width/8.300947f*guiScale*2.1f, Screen.height/11.37562f*guiScale), reloadTex);
            GUI.EndGroup();
            GUI.EndGroup();
            GUI.EndGroup();
            
            // OnGUI runs for several events per frame; shrinking only on Repaint removes width
            // once per frame.
            if(Event.current.type==EventType.Repaint)
                reloadTexWidth-=perSecondReloadBarSub*Time.deltaTime;
        }
    }

    /// <summary>
    /// Appends a target id to lastTargets, dropping the oldest when the list is at capacity: with
    /// capacity 3, [4, 7, 9] plus 2 becomes [7, 9, 2]. Waits while remembering is set; a capacity
    /// of 0 or less leaves the list unchanged.
    /// </summary>
    public virtual IEnumerator RememberTarget(int target)
    {
        while(remembering)
            yield return null;
        if(lastTargetsMaxAmount>0)
        {
            UnityScript.Lang.Array array=new UnityScript.Lang.Array(lastTargets);
            if(array.length==lastTargetsMaxAmount)
                array.Shift();
            array.Add(target);
            lastTargets=array.ToBuiltin(typeof(int)) as int[];
            array.Clear();
        }
    }
}
