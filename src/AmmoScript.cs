/*
 * Drives one projectile or damage source in a scene. Depending on ammoMainType, it acts as a
 * rigidbody model, a particle emitter, a raycast or a static trigger zone, and turns each hit into
 * force, visual and sound effects, and damage. Awake, OnEnable and Start set up physics, effect
 * variants, layer masks and looping sounds from the owning WeaponScript and the
 * MainSettingsController registry. Collision, trigger and particle callbacks then route into
 * ObjectAttack, StaticObjectAttack, ParticleAttack or RaycastAmmo, and each of these computes a
 * damage value, optionally reduced linearly with distance. ApplyDamage delivers that value to the
 * first damageable component it finds on the hit object.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class AmmoScript : MonoBehaviour
{
    /// <summary>
    /// Seconds after Start before Update destroys model ammo, or particle ammo with discrete set.
    /// </summary>
    public float lifeTime = 5;
    /// <summary>
    /// Passed to addHitCounter each time a player gun's ammo damages a LifeControl.
    /// </summary>
    public float perkAddValue = 2.3f;
    private float timePassed;
    [HideInInspector] public CastEffect castEffect;
    [HideInInspector] public CastSound castSound;
    public GameObject target;
    public AmmoMainType ammoMainType;
    public WeaponScript WS;

    public attackParametersType attackParameters;
    public damageDegradationType damageDegradation;
    public bool rightThrough;
    public Vector3 flyingSpeed;
    public float ammoMass;
    public bool rigidbodyPresence;
    public bool gravityPresence;
    /// <summary>
    /// Layers that do not stop model ammo: a hit on one of these skips the hide-and-destroy
    /// sequence in ObjectAttack.
    /// </summary>
    public ObjectId[] ammoNotDestroyedBy;
    /// <summary>
    /// -1 selects every layer. Start replaces this mask with a fixed one for player, tower and mob
    /// guns.
    /// </summary>
    public LayerMask layerCollideWith = -1;
    public trainType train;
    /// <summary>
    /// Extra delay passed to Destroy after the ammo has been hidden, both in ObjectAttack and in
    /// the kick-once branch of ApplyDamage.
    /// </summary>
    public float ammoDeleteTime;
    /// <summary>
    /// Seconds ObjectAttack waits after a stopping hit before it removes the collider and hides the
    /// renderer.
    /// </summary>
    public float ammoHideTime;
    public Effects[] effects;
    /// <summary>
    /// Index into effects of the effect played when a LifeControl target drops to zero hit points.
    /// StartEffects skips it for ordinary hits, and -1 means none.
    /// </summary>
    public int indexOfDeathEffect = -1;
    public AmmoSound[] sound;
    private int numef;

    private Vector3 actPoint;
    private float attackValue;
    private float attackTime = -1;
    private float flyDistance;
    private Vector3 awakePosition;
    private int arrayLength;
    private GameObject[] objectList;
    /// <summary>
    /// Static model ammo only attacks through its trigger callbacks while this is true. OnEnable
    /// resets it to false on every enable.
    /// </summary>
    [HideInInspector] public bool attackFlag;
    private PlayerScript ps;
    private LifeControl lc;
    private Transform auxObject;
    public bool changeEnergy = true;
    public bool changeLocalVelocity = true;
    public bool changeRndVelocity = true;
    /// <summary>
    /// Multiplied by attackParameters.distance in Start to set the emitter's minimum particle
    /// energy (see particleMaxEnergy for the maximum).
    /// </summary>
    public float particleMinEnergy = 1;
    public float particleMaxEnergy = 1;
    /// <summary>
    /// Seconds StaticObjectAttack waits before it applies force, effects and damage; zero means no
    /// wait.
    /// </summary>
    public float staticModelAttackDelay;
    /// <summary>
    /// Emitter position recorded in Start for particle ammo. ParticleAttack measures damage loss
    /// from here and aims its hit effects from this point.
    /// </summary>
    private Vector3 attackPoint;

    public AdvanceAction[] advanceActions;
    public AdvanceAction[] advanceConstActions;
    public MainSettingsController mainSettingsControllerScr;

    /// <summary>
    /// When set, particle ammo also expires after lifeTime in Update, like model ammo.
    /// </summary>
    public bool discrete;
    public bool stopOnCollision;
    /// <summary>
    /// ParticleAttack counts at most this many collisions per window. A new window opens only when
    /// a collision arrives on a frame whose number is a multiple of significantFrames. With the
    /// defaults 1 and 5: a first hit on frame 10 counts, hits on frames 11–14 are ignored, and a
    /// hit on frame 15 resets the count.
    /// </summary>
    public int maxParticleCollisionNumberPerSignificantFrames = 1;
    private int frameNumber = -1, collisionNumber;
    public int significantFrames = 5;

    /// <summary>
    /// Checked in this order by ApplyDamage. Only the first of these components found on an object
    /// receives damage.
    /// </summary>
    private string[] damagableComps = new string[] {"LifeControl", "PlayerScript", "gravUp", "TowerLifeControl", "ApplyDamageToObj"};

    /// <summary>
    /// Awake runs before OnEnable, so the rigidbody exists and has collisions off before OnEnable
    /// switches them on.
    /// </summary>
    public virtual void Awake()
    {
        if (ammoMainType == AmmoMainType.particles) attackTime = Time.time;
        if (ammoMainType == AmmoMainType.model)
        {
            attackTime = Time.time;
            // Start point for the fly distance that ObjectAttack uses for damage degradation. It
            // is set only here, not on later re-enables.
            awakePosition = transform.position;
            if (rigidbodyPresence)
            {
                // Adds a Rigidbody if the prefab has none, so the settings below always have a
                // target.
                if (rigidbody == null) gameObject.AddComponent(typeof (Rigidbody));
                rigidbody.useGravity = gravityPresence;
                rigidbody.mass = ammoMass;
                rigidbody.detectCollisions = false;
            }
        }
        // The damage lost per unit of distance: value 3 over distance 5 gives 0.6.
        if (damageDegradation.enabled) damageDegradation.coefficient = damageDegradation.value/damageDegradation.distance;
        // Negative damage is clamped to zero before any hit uses it.
        if (attackParameters.damage < 0) attackParameters.damage = 0;
    }

    public virtual void OnEnable()
    {
        attackFlag = false;
        if (ammoMainType == AmmoMainType.model)
        {
            attackTime = Time.time;
            if (rigidbodyPresence) rigidbody.detectCollisions = true;
            // Spawns the train shape at the anchor's position plus shift and parents it to the
            // anchor, so it follows the ammo.
            if (train.enabled && train.shape != null && train.@object != null)
            {
                Transform obj = Instantiate(train.shape, train.@object.position + train.shift, train.@object.rotation) as Transform;
                if (obj != null) obj.parent = train.@object;
            }
        }
    }

    public virtual void Start()
    {
        mainSettingsControllerScr = MainSettingsController.registry.msc;
        castSound = MainSettingsController.registry.audioManager.castSound;
        castEffect = MainSettingsController.registry.msc.castEffect;
        // Chooses the effect variant for each entry from the global effects mode, or the standard
        // variant when there is no controller. Entries whose chosen variant is missing keep their
        // current effect.
        if (effects.Length != 0)
        {
            if (mainSettingsControllerScr)
            {
                if (mainSettingsControllerScr.modeOfEffects == ModeOfEffects.standart)
                {
                    foreach (var effect in effects)
                        if (effect.standartEffect) effect.effect = effect.standartEffect;
                }
                else if (mainSettingsControllerScr.modeOfEffects == ModeOfEffects.child)
                {
                    foreach (var effect in effects)
                        if (effect.childEffect) effect.effect = effect.childEffect;
                }
            }
            else
            {
                foreach (var effect in effects)
                    if (effect.standartEffect) effect.effect = effect.standartEffect;
            }
        }
        if (WS)
        {
            target = WS.target;
            // The global gun damage coefficient scales damage once per instance: damage 10 with
            // coefficient 1.5 becomes 15.
            var a = MainSettingsController.registry.getGunDamageCoef();
            attackParameters.damage *= a;
            var gunType = WS.gunType;
            // Player and tower guns share one fixed mask and mob guns use another. Any other gun
            // type keeps the inspector mask.
            switch (gunType)
            {
                case GunType.player:
                    layerCollideWith.value = 1049856;
                    break;
                case GunType.tower:
                    layerCollideWith.value = 1049856;
                    break;
                case GunType.mob:
                    layerCollideWith.value = 8192;
                    break;
            }

            if (effects.Length != 0)
            {
                foreach (Effects effect in effects)
                    effect.rotation = Quaternion.Euler(effect.rotationAngle);
            }
        }
        // Each sound starts once at spawn. Its soundObject is kept so that Update, ObjectAttack
        // and ApplyDamage can later detach and stop it.
        if (sound.Length != 0)
        {
            foreach (AmmoSound snd in sound)
            {
                snd.playOnce = true;
                snd.soundObject = new soundClass(snd.audio, snd.index, snd.timer, snd.incrFlag,
                                                 snd.decrFlag, snd.changeVolumeTime, snd.pitchSettings, snd.rollOffMode,
                                                 snd.playOnce);
                castSound.StartCoroutine_Auto(castSound.Play(snd.soundObject));
            }
        }

        if (ammoMainType == AmmoMainType.particles)
        {
            if (transform.particleEmitter)
            {
                if (changeEnergy)
                {
                    // Energy scales with attack distance: a particleMinEnergy of 0.5 and a
                    // distance of 20 give a minimum energy of 10.
                    transform.particleEmitter.minEnergy = particleMinEnergy*attackParameters.distance;
                    transform.particleEmitter.maxEnergy = particleMaxEnergy*attackParameters.distance;
                }
                if (changeLocalVelocity) transform.particleEmitter.localVelocity = flyingSpeed;
            }
            // Random velocity on x and z equals the spread ratio: spread 2 over spreadDistance 10
            // gives 0.2.
            if (WS && changeRndVelocity) transform.particleEmitter.rndVelocity = new Vector3(WS.spread/WS.spreadDistance, 0, WS.spread/WS.spreadDistance);
            if (WS && WS.gunType == GunType.player && WS.seDiscrete)
            {
                // Both velocities are divided by timeScale; at a timeScale of 0.5 they double.
                transform.particleEmitter.localVelocity = transform.particleEmitter.localVelocity/Time.timeScale;
                transform.particleEmitter.rndVelocity = transform.particleEmitter.rndVelocity/Time.timeScale;
            }
            attackPoint = transform.position;
        }
        if (ammoMainType == AmmoMainType.fluidParticles) attackPoint = transform.position;
        timePassed = 0;
    }

    public virtual void Update()
    {
        // Because && binds tighter than ||, this covers model ammo, plus particle ammo only when
        // discrete is set. Raycast, static and fluid ammo never expire here.
        if (ammoMainType == AmmoMainType.model || ammoMainType == AmmoMainType.particles && discrete)
        {
            timePassed = timePassed + Time.deltaTime;
            if (timePassed > lifeTime)
            {
                if (sound.Length != 0)
                {
                    foreach (AmmoSound snd in sound)
                    {
                        // The audio source is unparented before stopping, so destroying this
                        // object does not take the playing source with it.
                        if (snd.soundObject.audioSource != null)
                            snd.soundObject.audioSource.transform.parent = null;
                        castSound.StartCoroutine_Auto(castSound.Stop(snd.soundObject));
                    }
                }
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// Casts from the given point along transform.forward up to attackParameters.distance. With a
    /// non-zero flyingSpeed, it waits frame by frame to mimic travel time before acting: a hit 30
    /// units away at speed 60 waits about 0.5 seconds.
    /// </summary>
    public virtual IEnumerator RaycastAmmo(Vector3 attackPoint, Vector3 InitialForce)
    {
        attackTime = Time.time;
        Vector3 directionNormalized = transform.forward.normalized;
        RaycastHit hit = new RaycastHit();
        RaycastHit[] hits = null;
        float flyingSpeedMagnitude = flyingSpeed.magnitude;
        float timePass = 0;
        // With rightThrough, every collider along the ray gets force, effects and damage, each
        // after its own wait.
        if (rightThrough)
        {
            hits = Physics.RaycastAll(attackPoint, directionNormalized, attackParameters.distance, layerCollideWith.value);
            float prevHitTime = 0;
            for (var i = 0; i < hits.Length; i++)
            {
                hit = hits[i];
                float distanceToHit = (hit.point - attackPoint).magnitude;
                if (flyingSpeed != Vector3.zero)
                {
                    prevHitTime = distanceToHit/flyingSpeedMagnitude - prevHitTime;
                    timePass = 0;
                    while (timePass < prevHitTime)
                    {
                        yield return null;
                        timePass += Time.deltaTime;
                    }
                }
                if (hit.rigidbody != null)
                    hit.rigidbody.AddForceAtPosition(attackParameters.force*directionNormalized, hit.point);
                StartEffects(effects, hit.point, Quaternion.FromToRotation(Vector3.up, hit.normal), hit.transform);
                attackValue = attackParameters.damage;
                if (damageDegradation.enabled)
                {
                    // Damage drops linearly with distance to the hit: damage 20 with coefficient
                    // 0.6 gives 14 at 10 units and 0 at 40 units, after clamping.
                    attackValue = attackParameters.damage - distanceToHit*damageDegradation.coefficient;
                    if (attackValue < 0) attackValue = 0;
                }
                if (hit.collider)
                    ApplyDamage(hit.collider.gameObject, attackValue);
            }
        }
        else if (Physics.Raycast(attackPoint, directionNormalized, out hit, attackParameters.distance, layerCollideWith.value))
        {
            if (flyingSpeed != Vector3.zero)
            {
                float timer = (hit.point - attackPoint).magnitude / flyingSpeedMagnitude;
                timePass = 0;
                while (timePass < timer)
                {
                    yield return null;
                    timePass += Time.deltaTime;
                }
            }

            if (hit.rigidbody != null)
                hit.rigidbody.AddForceAtPosition(attackParameters.force * directionNormalized, hit.point);
            StartEffects(effects, hit.point, Quaternion.FromToRotation(Vector3.up, hit.normal), hit.transform);
            attackValue = attackParameters.damage;
            if (damageDegradation.enabled)
            {
                attackValue = attackParameters.damage - (attackPoint - hit.point).magnitude*damageDegradation.coefficient;
                if (attackValue < 0) attackValue = 0;
            }
            if (hit.collider)
                ApplyDamage(hit.collider.gameObject, attackValue);
        }
    }

    /// <summary>
    /// Does nothing unless both castEffect and the hit transform exist. Effects are oriented so
    /// their up axis follows the given rotation.
    /// </summary>
    public virtual void StartEffects(Effects[] effects, Vector3 identityPosition, Quaternion identityRotation, Transform objectInteractWith)
    {
        if (castEffect != null && objectInteractWith != null)
        {
            int l;
            for (l = 0; l < effects.Length; l++)
                if (l != indexOfDeathEffect)
                    if (!effects[l].activateOnAmmoPlace)
                        castEffect.StartCoroutine_Auto(castEffect.StartEffectByDelayAtPoint(effects[l], identityPosition, identityRotation, objectInteractWith));
                    else
                    {
                        // Effects marked activateOnAmmoPlace follow the ammo transform for
                        // non-particle ammo. Particle ammo instead plays them at the hit point,
                        // turned 180 degrees around y.
                        if (ammoMainType != AmmoMainType.particles)
                            castEffect.StartCoroutine_Auto(castEffect.StartEffectByTimerAtAmmoPosition(effects[l], transform));
                        else
                            castEffect.StartCoroutine_Auto(castEffect.StartEffectByDelayAtPoint(effects[l], identityPosition, Quaternion.Euler(identityRotation.eulerAngles + new Vector3(0, 180, 0)), objectInteractWith));
                    }
            Effects[] personalEffects;
            // The hit object may carry its own PersonalEffects, which play in addition to the
            // ammo's effects.
            PersonalEffects personalEffectsScr = objectInteractWith.GetComponent("PersonalEffects") as PersonalEffects;
            if (personalEffectsScr != null)
            {
                personalEffects = personalEffectsScr.effects;
                if (personalEffects != null)
                {
                    for (l = 0; l < personalEffects.Length; l++)
                        castEffect.StartCoroutine_Auto(castEffect.StartPersonalMobEffectByDelayAtPoint(personalEffects[l], identityPosition, identityRotation, objectInteractWith, transform));
                }
            }
        }
    }

    /// <summary>
    /// The index check lets the default -1, or an index past the array, silently skip the death
    /// effect. The effect plays at the target's position and rotation.
    /// </summary>
    public virtual void StartDeathEffect(Effects[] effects, Transform objectInteractWith)
    {
        if (castEffect != null)
            if (effects.Length > indexOfDeathEffect && indexOfDeathEffect >= 0)
                castEffect.StartCoroutine_Auto(castEffect.StartEffectByDelayAtPoint(effects[indexOfDeathEffect], objectInteractWith.position, objectInteractWith.rotation, objectInteractWith));
    }

    /// <summary>
    /// Collision path for model ammo. It uses only the first contact point, pushes along the ammo's
    /// forward axis, and measures degradation from awakePosition to the current position.
    /// </summary>
    public virtual IEnumerator ObjectAttack(Collision collision)
    {
        bool stopFlag;
        attackValue = attackParameters.damage;
        ContactPoint contact = collision.contacts[0];
        if (collision.rigidbody != null)
            collision.rigidbody.AddForceAtPosition(attackParameters.force * transform.forward, contact.point);
        StartEffects(effects, contact.point, Quaternion.FromToRotation(Vector3.up, contact.normal), collision.transform);
        stopFlag = true;
        if (damageDegradation.enabled)
        {
            flyDistance = (transform.position - awakePosition).magnitude;
            attackValue = attackParameters.damage - flyDistance*damageDegradation.coefficient;
            if (attackValue < 0) attackValue = 0;
        }
        ApplyDamage(collision.gameObject, attackValue);
        // Hitting any layer listed in ammoNotDestroyedBy keeps the ammo flying after it has dealt
        // damage.
        foreach (ObjectId obj in ammoNotDestroyedBy)
        {
            if (contact.otherCollider.gameObject.layer == obj.layer)
            {
                stopFlag = false;
                break;
            }
        }
        if (stopFlag)
        {
            if (sound.Length != 0)
            {
                foreach (AmmoSound snd in sound)
                {
                    if (snd.soundObject.audioSource != null)
                        snd.soundObject.audioSource.transform.parent = null;
                    castSound.StartCoroutine_Auto(castSound.Stop(snd.soundObject));
                }
            }
            // The collider is removed so no further hits register, the renderer is hidden, and the
            // object is destroyed ammoDeleteTime later. A hide time of 0.1 and a delete time of 2
            // remove it about 2.1 seconds after the hit.
            yield return new WaitForSeconds(ammoHideTime);
            Destroy(gameObject.collider);
            if (gameObject.renderer != null)
                gameObject.renderer.enabled = false;
            Destroy(gameObject, ammoDeleteTime);
        }
    }

    /// <summary>
    /// Trigger path for model ammo. With no contact point, it uses the collider's position
    /// flattened to the ammo's height, so force and effect orientation are horizontal.
    /// </summary>
    public virtual IEnumerator ObjectAttack(Collider collider)
    {
        bool stopFlag;
        attackValue = attackParameters.damage;
        Vector3 actPoint = collider.transform.position;
        actPoint.y = transform.position.y;
        if (collider.rigidbody)
            collider.rigidbody.AddForceAtPosition(attackParameters.force * (actPoint - transform.position).normalized, collider.transform.position);
        StartEffects(effects, collider.transform.position, Quaternion.FromToRotation(Vector3.up, transform.position - actPoint), collider.transform);
        stopFlag = true;

        if (damageDegradation.enabled)
        {
            flyDistance = (transform.position - awakePosition).magnitude;
            attackValue = attackParameters.damage - flyDistance * damageDegradation.coefficient;
            if (attackValue < 0) attackValue = 0;
        }
        ApplyDamage(collider.gameObject, attackValue);
        stopFlag = true;
        foreach (ObjectId obj in ammoNotDestroyedBy)
        {
            if (collider.gameObject.layer == obj.layer)
            {
                stopFlag = false;
                break;
            }
        }

        if (stopFlag)
        {
            if (sound.Length != 0)
            {
                foreach (AmmoSound snd in sound)
                {
                    if (snd.soundObject.audioSource != null)
                        snd.soundObject.audioSource.transform.parent = null;
                    castSound.StartCoroutine_Auto(castSound.Stop(snd.soundObject));
                }
            }
            yield return new WaitForSeconds(ammoHideTime);
            Destroy(gameObject.collider);
            if (gameObject.renderer != null)
                gameObject.renderer.enabled = false;
            Destroy(gameObject, ammoDeleteTime);
        }
    }

    public virtual void OnCollisionEnter(Collision collision)
    {
        if (ammoMainType == AmmoMainType.model)
        {
            // stopOnCollision halts the rigidbody before the attack coroutine runs.
            if (transform.rigidbody && stopOnCollision) transform.rigidbody.velocity = Vector3.zero;
            StartCoroutine_Auto(ObjectAttack(collision));
        }
    }

    /// <summary>
    /// Handles one particle collision from the particle or fluidParticles types, subject to the
    /// per-window limit. The impact point is the live particle with the smallest energy, found by
    /// sorting all energies and matching the first one.
    /// </summary>
    public virtual void ParticleAttack(GameObject other)
    {
        int curentFrameNumber = Time.frameCount;
        if (frameNumber < 0 || (curentFrameNumber != frameNumber && curentFrameNumber%significantFrames == 0))
        {
            frameNumber = curentFrameNumber;
            collisionNumber = 0;
        }
        if (frameNumber != 0 && collisionNumber < maxParticleCollisionNumberPerSignificantFrames)
        {
            collisionNumber++;
            // If there is no emitter or particle array, this point stays Vector3.zero and no
            // effect plays.
            Vector3 attackPoint = new Vector3();
            if (attackParameters.damage < 0) attackParameters.damage = 0;
            if (transform.particleEmitter && transform.particleEmitter.particles != null)
            {
                var arrayList = new UnityScript.Lang.Array();
                foreach (UnityEngine.Particle particle in transform.particleEmitter.particles)
                    arrayList.Add(particle.energy);
                arrayList.Sort();
                foreach (UnityEngine.Particle particle in transform.particleEmitter.particles)
                    if (particle.energy.Equals(arrayList[0]))
                    {
                        attackPoint = particle.position;
                        StartEffects(effects, attackPoint, Quaternion.FromToRotation(Vector3.up, this.attackPoint - other.transform.position), other.transform);
                        break;
                    }
                arrayList.Clear();
            }
            if (damageDegradation.enabled)
            {
                // Degradation uses the distance from the emitter position recorded in Start to the
                // chosen particle.
                attackValue = attackParameters.damage - (this.attackPoint - attackPoint).magnitude*damageDegradation.coefficient;
                if (attackValue < 0) attackValue = 0;

            }
            else attackValue = attackParameters.damage;

            ApplyDamage(other.gameObject, attackValue);
        }
    }

    public virtual void OnParticleCollision(GameObject other)
    {
        if (ammoMainType == AmmoMainType.particles || ammoMainType == AmmoMainType.fluidParticles)
            ParticleAttack(other);
    }

    /// <summary>
    /// Damage here is always the full attackParameters.damage, with no degradation. Force pushes
    /// the other object away from the ammo's centre.
    /// </summary>
    public virtual IEnumerator StaticObjectAttack(Collider other)
    {
        if (staticModelAttackDelay != 0) yield return new WaitForSeconds(staticModelAttackDelay);
        if (other.rigidbody != null)
            other.rigidbody.AddForceAtPosition(attackParameters.force*(other.transform.position - transform.position).normalized, other.transform.position);
        StartEffects(effects, other.transform.position, Quaternion.FromToRotation(Vector3.up, transform.position - other.transform.position), other.transform);
        ApplyDamage(other.gameObject, attackParameters.damage);
    }

    /// <summary>
    /// Unity calls this every physics step while a collider overlaps, so a trigger-type static
    /// model with attackFlag set starts a new attack coroutine, and deals damage again, on each
    /// step.
    /// </summary>
    public virtual void OnTriggerStay(Collider collider)
    {
        if (enabled)
        {
            if (transform.collider && transform.collider.isTrigger &&
                ammoMainType == AmmoMainType.staticModel && attackFlag)
                StartCoroutine_Auto(StaticObjectAttack(collider));
        }
    }

    public virtual void OnTriggerEnter(Collider collider)
    {
        if (enabled)
        {
            // Unlike OnTriggerStay, this does not check that the ammo's own collider is a trigger.
            if (ammoMainType == AmmoMainType.staticModel && attackFlag)
                StartCoroutine_Auto(StaticObjectAttack(collider));
            if (ammoMainType == AmmoMainType.model)
            {
                if (transform.rigidbody && stopOnCollision) transform.rigidbody.velocity = Vector3.zero;
                StartCoroutine_Auto(ObjectAttack(collider));
            }
        }
    }

    public virtual void OnTriggerExit(Collider collider)
    {
    }

    /// <summary>
    /// Looks components up by name in damagableComps order and switches on the found component's
    /// runtime type name. The outer loop ends after the first component found, so an object with
    /// both LifeControl and PlayerScript is damaged only through LifeControl.
    /// </summary>
    private void ApplyDamage(GameObject objectToApplyDamage, float damage)
    {
        foreach (string dmgbl in damagableComps)
        {
            Component tempcom = objectToApplyDamage.GetComponent(dmgbl);
            if (tempcom)
            {
                string untType = ((object) tempcom).GetType().ToString();
                switch (untType)
                {
                    case "LifeControl":
                        bool applyDamage = true;
                        // Target memory only applies when the weapon opts in and the hit object is
                        // the weapon's own target. Targets are matched by instance ID.
                        if (WS != null && WS.rememberLastTargets && objectToApplyDamage == target)
                        {
                            bool addTarget = true;
                            foreach (int lastTarget in WS.lastTargets)
                            {
                                if (lastTarget == target.GetInstanceID())
                                {
                                    addTarget = false;
                                    // With kickTargetOnce, hitting an already remembered target
                                    // stops the sounds, hides and deletes the ammo, and skips
                                    // damage.
                                    if (WS.kickTargetOnce)
                                    {
                                        if (sound.Length != 0)
                                        {
                                            foreach (AmmoSound snd in sound)
                                            {
                                                if (snd.soundObject.audioSource != null)
                                                    snd.soundObject.audioSource.transform.parent = null;
                                                castSound.StartCoroutine_Auto(castSound.Stop(snd.soundObject));
                                            }
                                        }
                                        renderer.enabled = false;
                                        Destroy(gameObject, ammoDeleteTime);
                                        applyDamage = false;
                                    }
                                    break;
                                }
                            }
                            // A target not yet remembered is registered through the weapon's
                            // RememberTarget coroutine, and hitAim is set.
                            if (addTarget)
                            {
                                WS.hitAim = true;
                                WS.StartCoroutine_Auto(WS.RememberTarget(target.GetInstanceID()));
                            }
                        }
                        if (applyDamage)
                        {
                            if (WS != null && WS.gunType == GunType.player) mainSettingsControllerScr.StartCoroutine_Auto(mainSettingsControllerScr.addHitCounter(perkAddValue));
                            if (ammoMainType == AmmoMainType.model || ammoMainType == AmmoMainType.particles || ammoMainType == AmmoMainType.raycast)
                                (tempcom as LifeControl).deathRotation = transform.rotation;
                            if (effects.Length > indexOfDeathEffect && indexOfDeathEffect >= 0)
                                (tempcom as LifeControl).deathReplaced = effects[indexOfDeathEffect].isDeathEffect;
                            (tempcom as LifeControl).ApplyDamage(damage);
                            // The death effect plays once hit points reach zero or below after
                            // this hit.
                            if ((tempcom as LifeControl).hitPoints <= 0) StartDeathEffect(effects, objectToApplyDamage.transform);
                        }
                        break;
                    case "PlayerScript":
                        (tempcom as PlayerScript).ApplyDamage(damage);
                        break;
                    case "gravUp":
                        (tempcom as gravUp).StartCoroutine_Auto((tempcom as gravUp).ApplyDamage(damage));
                        break;
                    case "TowerLifeControl":
                        (tempcom as TowerLifeControl).ApplyDamage(damage);
                        break;
                    case "ApplyDamageToObj":
                        (tempcom as ApplyDamageToObj).ApplyDamage(damage);
                        break;
                    default:
                        break;
                }
                break;
            }
        }
    }

    public virtual void Main()
    {
    }
}
