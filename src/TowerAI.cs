/// <summary>
/// Drives an automated turret. SetTarget, a coroutine limited to one search per second, picks a mob
/// within visionRadius by one of several rules and registers the tower on that mob's LifeControl.
/// Update turns the tower toward the current target through TurnToTarget, which sets attackOn when
/// the horizontal aim error is small enough. Update then hands the target to the WeaponScript and
/// starts it shooting. With no target, Update restarts both the search and RotationMode, which
/// after a pause stops the weapon and swings the tower toward a random idle direction. attackOn,
/// switchToIdleMode and rotate are shared between these paths.
/// </summary>
[System.Serializable]
public class TowerAI : UnityEngine.MonoBehaviour
{
    public float visionRadius;
    /// <summary>
    /// Holds visionRadius squared, set in Awake.
    /// </summary>
    private float shootingDistance;
    public float turnSpeed;
    public UnityEngine.GameObject weaponSlot;
    public UnityEngine.Transform weaponPlaceForControl;
    public UnityEngine.Vector3 weaponShift;
    private WeaponScript weaponScr;
    public bool attackOn;
    public float attackBumpAngle;
    /// <summary>
    /// Time of the last accepted SetTarget call; calls less than one second later do nothing.
    /// </summary>
    private float lastSetTarget;
    public AimingType mainAimingType;
    public AimingType aimingType;
    public bool strongest;
    private UnityEngine.Transform player;
    private PlayerScript playerScr;
    private UnityEngine.GameObject playerAim;
    private MemManagementScr memManagementScr;
    public DisableRedundantElementsOnPlayerWeapon disableRedundantElementsOnPlayerWeapon;
    public bool oneTargetOneHit;
    public UnityEngine.AudioClip setTargetSound;
    public UnityEngine.AudioClip lockTargetSound;
    private UnityEngine.Quaternion idleRotation;
    public UnityEngine.Collider[] mobs;
    public UnityEngine.LayerMask MobsLayer;
    public UnityEngine.Transform target;
    private LifeControl targetLifeControl;
    private UnityEngine.Vector3 searchPoint;
    private float searchRadius;
    /// <summary>
    /// Radius for the nearest aiming type. It grows by 10 per search, is capped at visionRadius and
    /// is reset to 0 once mobs are found.
    /// </summary>
    private float nearestSeachRadius;
    private float distanceToPlayer;
    private float lastSetTargetTime;
    public UnityEngine.GameObject towerBaseGO;
    public bool lookAtTarget;
    public boolVector3 blockAxes;
    private bool switchToIdleMode;
    private bool rotate;
    /// <summary>
    /// True until the first idle switch, so the first time the tower goes idle it starts rotating
    /// without the four-second wait.
    /// </summary>
    private bool justByed;
    public float swichTargetPause;
    private int LastTargetHPCheck;
    private int prevHP;
    
    public TowerAI()
    {
        this.lastSetTargetTime = -1;
        this.lookAtTarget = true;
        // Starts true so the first RotationMode pass runs the stop-weapon-and-idle sequence.
        this.switchToIdleMode = true;
        this.justByed = true;
    }
    
    public virtual void Awake()
    {
        this.MobsLayer.value = 1048832;
        // The added AudioSource is what this.audio uses in SetTarget to play setTargetSound.
        this.gameObject.AddComponent(typeof(UnityEngine.AudioSource));
        UnityEngine.GameObject managementgo = UnityEngine.GameObject.Find("MemoryManagement");
        // MemManagementScr supplies AliveMobsOnScene, which SetTarget checks before any physics
        // search.
        this.memManagementScr = managementgo.GetComponent("MemManagementScr") as MemManagementScr;
        this.player = UnityEngine.GameObject.FindWithTag("Player").transform;
        this.playerScr = this.player.gameObject.GetComponent(typeof(PlayerScript)) as PlayerScript;
        this.weaponScr = this.weaponSlot.GetComponent(typeof(WeaponScript)) as WeaponScript;
        this.shootingDistance = this.visionRadius * this.visionRadius;
    }

    public virtual void Start()
    {
        if(this.disableRedundantElementsOnPlayerWeapon)
            this.disableRedundantElementsOnPlayerWeapon.disableRedundantElements(this.weaponSlot);
        if(this.weaponScr != null)
        {
            // Sets the slotted weapon up as a tower gun with unlimited ammo and no target until
            // SetTarget finds one.
            this.weaponScr.enabled = true;
            this.weaponScr.unlimitedAmmo = true;
            this.weaponScr.gunType = GunType.tower;
            this.weaponScr.target = null;
        }
        if(this.weaponPlaceForControl != null)
        {
            // Places the weapon at the control point, offset by weaponShift in world space, and
            // copies the point's rotation.
            this.weaponSlot.transform.position = (this.weaponPlaceForControl.position + this.weaponShift);
            this.weaponSlot.transform.rotation = this.weaponPlaceForControl.rotation;
        }
        base.StartCoroutine_Auto(this.SetTarget(this.aimingType));
    }
    
    public virtual System.Collections.IEnumerator SetTarget(AimingType aimType)
    {
        // Update starts this coroutine every frame while it has no target, but only calls at least
        // one second apart go on to search.
        if(UnityEngine.Time.time > (this.lastSetTarget + 1))
        {
            this.lastSetTarget = UnityEngine.Time.time;
            if(this.memManagementScr.AliveMobsOnScene > 0)
            {
                if(this.target == null && Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.searchPoint, null))
                {
                    this.searchPoint = this.transform.position;
                    this.searchRadius = this.visionRadius;
                }
                else
                {
                    // Both random and nearest search around the tower. Random uses the full
                    // visionRadius at once, while nearest widens step by step. Example with
                    // visionRadius 25: successive empty searches use 10, 20, 25, 25.
                    switch(aimType)
                    {
                        case AimingType.random:
                        {
                            this.searchPoint = this.transform.position;
                            this.searchRadius = this.visionRadius;
                            break;
                        }
                        
                        case AimingType.nearest:
                        {
                            this.nearestSeachRadius = UnityEngine.Mathf.Clamp(this.nearestSeachRadius + 10, 0f, this.visionRadius);
                            this.searchRadius = this.nearestSeachRadius;
                            this.searchPoint = this.transform.position;
                            break;
                        }
                    }
                    // Waits one frame before the overlap query, so the search happens on the frame
                    // after the call.
                    yield return null;
                    this.mobs = UnityEngine.Physics.OverlapSphere(this.searchPoint, this.searchRadius, this.MobsLayer);
                    if(this.mobs.Length > 0)
                    {
                        // Strongest mode keeps the mob with the most hit points and examines one
                        // candidate per frame. A candidate destroyed in the meantime reads as null
                        // and is skipped. Example: hit points 30, 80, 50 leave the second mob as
                        // target; if none exceeds 0, the first mob stays the target.
                        if(this.strongest)
                        {
                            this.target = this.mobs[0].transform;
                            int max = 0;
                            UnityEngine.Collider[] candidates = this.mobs;
                            int count = candidates.Length;
                            for(int i = 0; i < count; i++)
                            {
                                yield return null;
                                if(candidates[i] == null)
                                    continue;
                                this.targetLifeControl = candidates[i].gameObject.GetComponent(typeof(LifeControl)) as LifeControl;
                                if(this.targetLifeControl.hitPoints > max)
                                {
                                    max = (int)this.targetLifeControl.hitPoints;
                                    this.target = candidates[i].transform;
                                }
                            }
                            if(this.target != null)
                                this.targetLifeControl = this.target.gameObject.GetComponent(typeof(LifeControl)) as LifeControl;
                        }
                        else
                        {
                            if(this.oneTargetOneHit)
                            {
                                // Takes the first mob whose instance ID is not in the weapon's
                                // lastTargets. If every mob is listed, target keeps its previous
                                // value.
                                if(this.weaponScr != null && this.weaponScr.rememberLastTargets && this.weaponScr.kickTargetOnce)
                                {
                                    bool notHitYet = true;
                                    int mobIndex = 0;
                                    UnityEngine.Collider[] candidates = this.mobs;
                                    int mobCount = candidates.Length;
                                    while(mobIndex < mobCount)
                                    {
                                        notHitYet = true;
                                        int[] lastTargets = this.weaponScr.lastTargets;
                                        int lastTargetCount = lastTargets.Length;
                                        for(int counter = 0; counter < lastTargetCount; counter++)
                                        {
                                            if(candidates[mobIndex].gameObject.GetInstanceID() == lastTargets[counter])
                                            {
                                                notHitYet = false;
                                                break;
                                            }
                                        }
                                        if(notHitYet)
                                        {
                                            this.target = candidates[mobIndex].transform;
                                            break;
                                        }
                                        mobIndex++;
                                    }
                                }
                            }
                            else
                            {
                                // Default mode takes the first collider the overlap query
                                // returned.
                                this.target = this.mobs[0].gameObject.transform;
                                if(this.setTargetSound != null)
                                {
                                    this.audio.clip = this.setTargetSound;
                                    this.audio.Play();
                                }
                            }
                            if(this.target != null)
                                this.targetLifeControl = this.target.gameObject.GetComponent(typeof(LifeControl)) as LifeControl;
                        }
                        // Resetting the radius makes the next nearest search start again at 10.
                        if(aimType == AimingType.nearest)
                            this.nearestSeachRadius = 0;
                        // Pushes this tower onto the target's LifeControl stack of attacking
                        // towers.
                        if(this.target != null)
                            ((LifeControl)this.target.gameObject.GetComponent(typeof(LifeControl))).attackingTowerAI.Push(this);
                    }
                }
            }
        }
    }
    
    public virtual void TurnToTarget()
    {
        // Aims one unit above the target's position.
        UnityEngine.Vector3 temp = this.target.position;
        temp.y += 1;
        UnityEngine.Quaternion targetRotation = UnityEngine.Quaternion.LookRotation(temp - this.transform.position, UnityEngine.Vector3.up);
        UnityEngine.Quaternion towerBaseTargetRotation;
        UnityEngine.Quaternion baseRotation;
        UnityEngine.Vector3 euler;
        UnityEngine.Vector3 dir;
        float dAngle;
        if(this.blockAxes.x)
        {
            euler = targetRotation.eulerAngles;
            euler.x = this.transform.localRotation.x;
            targetRotation.eulerAngles = euler;
        }
        if(this.blockAxes.y)
        {
            euler = targetRotation.eulerAngles;
            euler.y = this.transform.localRotation.y;
            targetRotation.eulerAngles = euler;
        }
        if(this.blockAxes.z)
        {
            euler = targetRotation.eulerAngles;
            euler.z = this.transform.localRotation.z;
            targetRotation.eulerAngles = euler;
        }
        // For weapons that throw at an angle, subtracts throwAtAnAngle.angle from the pitch.
        if(this.weaponScr != null && this.weaponScr.throwAtAnAngle.enabled)
        {
            euler = targetRotation.eulerAngles;
            euler.x = targetRotation.eulerAngles.x - this.weaponScr.throwAtAnAngle.angle;
            targetRotation.eulerAngles = euler;
        }
        // Each frame covers the fraction deltaTime times turnSpeed of the remaining turn. With
        // turnSpeed 5 at 50 frames per second, that fraction is 0.1.
        this.transform.rotation = UnityEngine.Quaternion.Lerp(this.transform.rotation, targetRotation, (UnityEngine.Time.deltaTime * this.turnSpeed));
        if(this.towerBaseGO != null)
        {
            towerBaseTargetRotation = UnityEngine.Quaternion.Lerp(this.towerBaseGO.transform.rotation, targetRotation, (UnityEngine.Time.deltaTime * this.turnSpeed));
            baseRotation = this.towerBaseGO.transform.rotation;
            baseRotation.y = towerBaseTargetRotation.y;
            this.towerBaseGO.transform.rotation = baseRotation;
        }
        dir = (this.target.position - this.transform.position);
        // Only horizontal directions are compared, so a height difference does not affect the
        // check. Example: with attackBumpAngle 15, a target 10 degrees off the tower's forward
        // sets attackOn.
        dAngle = UnityEngine.Vector3.Angle(new UnityEngine.Vector3(dir.x, 0, dir.z), new UnityEngine.Vector3(this.transform.forward.x, 0, this.transform.forward.z));
        if(dAngle > this.attackBumpAngle)
            this.attackOn = false;
        else
            this.attackOn = true;
    }
    
    public virtual void Update()
    {
        // In one-target-one-hit mode, a raised hitAim flag from the weapon is consumed and a new
        // target is sought.
        if(this.oneTargetOneHit && this.weaponScr != null && this.weaponScr.hitAim)
        {
            this.weaponScr.hitAim = false;
            this.StartCoroutine_Auto(this.SetTarget(this.aimingType));
        }
        if(this.target != null)
        {
            // switchToIdleMode false means RotationMode already took its idle branch. Regaining a
            // target stops idle rotation and re-arms that branch.
            if(this.switchToIdleMode == false)
            {
                this.rotate = false;
                this.switchToIdleMode = true;
            }
            if(this.lookAtTarget)
                this.TurnToTarget();
            else
                this.attackOn = true;
            if(this.attackOn)
            {
                if(this.weaponSlot.active && this.weaponScr != null)
                {
                    this.weaponScr.target = this.target.gameObject;
                    this.weaponScr.StartCoroutine_Auto(this.weaponScr.setShootingStatus(true));
                }
                else
                    this.StartCoroutine_Auto(this.SetTarget(this.aimingType));
            }
        }
        else
        {
            // Both coroutines are started every frame without a target. SetTarget's one-second
            // limit and RotationMode's switchToIdleMode flag restrict how much of each actually
            // runs.
            this.StartCoroutine_Auto(this.RotationMode());
            this.StartCoroutine_Auto(this.SetTarget(this.aimingType));
        }
        // Cleared every frame, so shooting continues only while TurnToTarget or a disabled
        // lookAtTarget sets it again on the next frame.
        this.attackOn = false;
    }
    
    public virtual System.Collections.IEnumerator RotationMode()
    {
        // The idle switch runs once per loss of target. The flag is cleared before the pause, so
        // coroutines started on later frames skip this block and only apply the rotation at the
        // end.
        if(this.lookAtTarget)
        {
            if(this.switchToIdleMode)
            {
                this.switchToIdleMode = false;
                yield return new UnityEngine.WaitForSeconds(this.swichTargetPause);
                // After the pause the weapon's target is cleared and it is told to stop shooting.
                this.weaponScr.target = null;
                this.weaponScr.StartCoroutine_Auto(this.weaponScr.setShootingStatus(false));
                bool exit = false;
                if(this.justByed)
                {
                    this.rotate = true;
                    exit = true;
                    this.justByed = false;
                }
                else
                {
                    this.rotate = false;
                    // Idle switches after the first wait four more seconds with rotation off.
                    yield return new UnityEngine.WaitForSeconds(4f);
                }
                if(this.target != null)
                    exit = true;
                if(exit)
                {
                    // Adding and subtracting the position cancels out, so the idle direction is a
                    // random point inside the unit sphere.
                    UnityEngine.Vector3 relativePos = (UnityEngine.Random.insideUnitSphere + this.transform.position) - this.transform.position;
                    this.idleRotation = UnityEngine.Quaternion.LookRotation(relativePos);
                    this.rotate = true;
                }
            }
        }
        else
        {
            if(this.switchToIdleMode)
            {
                this.switchToIdleMode = false;
                yield return new UnityEngine.WaitForSeconds(this.swichTargetPause);
                this.weaponScr.target = null;
                this.weaponScr.StartCoroutine_Auto(this.weaponScr.setShootingStatus(false));
                this.switchToIdleMode = false;
            }
            // Towers that do not look at targets only stop shooting and never apply the idle
            // rotation.
            yield break;
        }
        // Each frame's coroutine run moves the rotation toward idleRotation by a deltaTime
        // fraction.
        if(this.rotate)
            this.transform.rotation = UnityEngine.Quaternion.Slerp(this.transform.rotation, this.idleRotation, UnityEngine.Time.deltaTime);
    }
    
    public virtual void Main()
    {
    }
}
