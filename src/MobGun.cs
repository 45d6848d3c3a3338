/*
 * Aims at an object found by tag and fires at it, either as a legacy particle stream or as spawned
 * projectiles. Awake looks up the target once, turns the emitter off, and clamps and orders the
 * size, emission and angle ranges. Each Update accepts the target only if it lies ahead on +z
 * within the min/max angle cone. It then turns toward the target and stores the distance in d. In
 * particle mode it switches emission and tunes velocity, lifetime and size from d. Otherwise it
 * calls Attack, which spawns ammo at the set rate and stamps se_LastAttackFrame.
 */
using System;
using UnityEngine;

[Serializable]
public class MobGun:MonoBehaviour{
	public bool isParticles = true;
	public float maxDistance = 5.0f;
	public float startAngle;
	public float correctionAngleStep = 0.1f;
	public float minAngle = -30.0f;
	public float maxAngle = 30.0f;	
	public string targetTag;
	public Vector3 shift=new Vector3(0,0,0);			
	public Particle particle;
	public Measure measure;
	public Customize customize;
	public bool rotateTowards;	
	
	float angleRad;
	float minAngleRad;
	float maxAngleRad;
	float correctionAngleStepRad;
	
	Transform target;	
	float angle;
	
	Vector3 targetPos;
	float distanceA;
	float distanceB;
	float div;	
	[HideInInspector]
	public float d;

	public float rate = 1.0f;
	public float spread=0.1f;
	public float spreadDistance=10;
	public Vector3 InitialForce;
	public Transform AmmoShape;
	public Transform AmmoInitObject;
	public Vector3 AmmoInitShift;

	Vector3 initialForce;
	Quaternion spreadRotation;
	float nextAttackTime=-1;
	[HideInInspector]
	public int se_LastAttackFrame=-1;
	Transform ammo;

	float stopAttackTime=-1;

	public virtual void Awake(){
		// Out of reach until the gun first aims at its target, so it holds fire until then.
		d=Mathf.Infinity;
		// The target is looked up once, so an object tagged later is never picked up.
		if(!string.IsNullOrEmpty(targetTag))target=GameObject.FindWithTag(targetTag).transform;
		if(isParticles){
			if(particle.emitter){
				particle.emitter.emit=false;
				var i = 0;
				Vector3 velocity=particle.emitter.localVelocity;
				// Clears sideways launch velocity; with rotateTowards the vertical part is cleared
				// too, since the emitter then points straight at the target.
				velocity.x=i;
				particle.emitter.localVelocity=velocity;
				if(rotateTowards){
					velocity=particle.emitter.localVelocity;
					velocity.y=i;
					particle.emitter.localVelocity=velocity;
				}
				
				// A negative min becomes 0 and a negative max becomes 1, then the two are swapped
				// if reversed; min 3 and max -2 end as min 1 and max 3.
				if(measure.minSize <0)measure.minSize=0;
				if(measure.maxSize <0)measure.maxSize=1;				
					if(measure.maxSize < measure.minSize){
						var measureFloat = 0.0f;
						measureFloat = measure.minSize;
						measure.minSize = measure.maxSize;
						measure.maxSize = measureFloat;
					}
					
				if(measure.minEmission <0)measure.minEmission=0;
				if(measure.maxEmission <0)measure.maxEmission=1;				
					if(measure.maxEmission < measure.minEmission){
						var measureFloat = 0.0f;
						measureFloat = measure.minEmission;
						measure.minEmission = measure.maxEmission;
						measure.maxEmission = measureFloat;
					}
			}
			if(!rotateTowards){ 
				if(particle.animator){
					var i = -10;
					Vector3 force=particle.animator.force;
					// In arcing mode the particles get a downward force of 10, which Update reads
					// back as g.
					force.y=i;
					particle.animator.force=force;
				}
				// A step of zero or less would keep the angle search in Update from ever reaching
				// its end.
				if(correctionAngleStep<=0)correctionAngleStep = 0.1f;
			}else{
				if(particle.animator){
					var i = 0;
					Vector3 force=particle.animator.force;
					force.y=i;
					particle.animator.force=force;
				}
			}
		}			
		
		// Capping at ±89 degrees keeps the tangents used in the cone test finite.
		if(minAngle < -89)minAngle = -89;
		if(maxAngle > 89)maxAngle = 89;				
			if(maxAngle < minAngle){
				var measureFloat = 0.0f;
				measureFloat = minAngle;
				minAngle = maxAngle;
				maxAngle = measureFloat;
			}
	}	
		
	public virtual void Update(){
		if(isParticles){
			if(particle.emitter && particle.animator && particle.renderer && target){				
				targetPos=target.position+shift;
				
				if(!rotateTowards){ 
					angleRad=angle * Mathf.Deg2Rad;
					correctionAngleStepRad=correctionAngleStep*Mathf.Deg2Rad;
				}
				
				minAngleRad=minAngle * Mathf.Deg2Rad;
				maxAngleRad=maxAngle * Mathf.Deg2Rad;

				distanceA=targetPos.x-transform.position.x;
				distanceB=targetPos.z-transform.position.z;
				// Sideways offset over forward offset is the tangent of the bearing; an offset of
				// x 1, z 2 gives 0.5, about 26.6 degrees, inside a ±30 degree cone.
				div=distanceA/distanceB;
				
				if(distanceB > 0 && div > Mathf.Tan(minAngleRad) && div < Mathf.Tan(maxAngleRad)){
					if(!rotateTowards){ 				
						transform.LookAt(new Vector3(targetPos.x, transform.position.y, targetPos.z));

						// Arcing mode measures ground distance only, because the height difference
						// is handled by the launch equation.
						d=Vector2.Distance(
						new Vector2(transform.position.x, transform.position.z),
						new Vector2(targetPos.x, targetPos.z));
					}else{

						transform.LookAt(targetPos);
						d=Vector3.Distance(transform.position, targetPos);
					}
					
					if(d > maxDistance)particle.emitter.emit=false;else{
						if(particle.isDiscrete){
							if(particle.fromIdle){
								// Idle-first cycle: with attack 1 s and idle 2 s starting at t=0,
								// emission stops, restarts at t=2 and stops again at t=3.
								if(stopAttackTime <= Time.time){
									particle.emitter.emit=false;
									stopAttackTime=Time.time+particle.attackTime+particle.idleTime;
									nextAttackTime=stopAttackTime-particle.attackTime;
								}else if(nextAttackTime <= Time.time){
									particle.emitter.emit=true;
								}
							}else{
								// Attack-first cycle: with the same times, emission starts at t=0,
								// stops at t=1 and restarts at t=3.
								if(nextAttackTime <= Time.time){
									particle.emitter.emit=true;
									nextAttackTime=Time.time+particle.attackTime+particle.idleTime;
									stopAttackTime=nextAttackTime-particle.idleTime;
								}else if(stopAttackTime <= Time.time){
									particle.emitter.emit=false;
								}
							}
						}else if(!particle.emitter.emit){
							particle.emitter.emit=true;
						}

						if(!rotateTowards){ 
							// high is the gun's height above the target, so it is negative when
							// the target is higher.
							float high=transform.position.y-targetPos.y;				
							// For a higher target, the launch angle rises step by step until its
							// tangent reaches twice the rise over d; a rise of 1 over d 4 needs an
							// angle above about 26.6 degrees.
							if(high < 0&&d!=0)while(((-1f*high*2f)/d) >=Mathf.Tan(angleRad)){
								angleRad+=correctionAngleStepRad;
								angle=angleRad*Mathf.Rad2Deg;
							}
							// From the projectile path, v² = g·d²/m for launch angle θ. A
							// non-positive m has no real launch speed, so the emitter keeps its
							// old velocity.
							float m=d*Mathf.Sin(2f*angleRad)+2*high*Mathf.Pow(Mathf.Cos(angleRad),2f);
							if(m > 0){
								float time=0;
								float g=-1f*particle.animator.force.y;					
								float v=d*Mathf.Sqrt(g/m);

								Vector3 velocity=particle.emitter.localVelocity;
								velocity.y=v*Mathf.Sin(angleRad);
								velocity.z=v*Mathf.Cos(angleRad);
								particle.emitter.localVelocity=velocity;
								
								// Flight time is ground distance over horizontal speed; lifetime,
								// size and the rest scale by it so particles last until they reach
								// the target.
								time=d/(v*Mathf.Cos(angleRad));
								// high is made positive and non-zero because it divides the
								// emission, length and growth values below.
								if(high==0)high=0.01f;
								if(high < 0)high*=-1;
								if(customize.energy){
									particle.emitter.minEnergy=measure.minEnergy*time;					
									particle.emitter.maxEnergy=measure.maxEnergy*time;
								}							
								
								if(customize.size){
									particle.emitter.minSize=measure.minSize*time;
									particle.emitter.maxSize=measure.maxSize*time;
								}
								
								if(customize.emission){
									particle.emitter.minEmission=measure.minEmission*time*d/high;
									particle.emitter.maxEmission=measure.maxEmission*time*d/high;
								}
								
								if(customize.lengthScale){
									particle.renderer.lengthScale=measure.scale*time*d/high;
								}
								
								if(customize.sizeGrow){
									particle.animator.sizeGrow=measure.sizeGrow*time*d/high;
								}							
							}
							// Resetting to startAngle makes the next frame's angle search start
							// again from the base angle.
							angle=startAngle;
						}else{
							// Speed grows with d, so the lifetime below is
							// minEnergy·d/(forwardVelocity·d) and does not depend on distance.
							float v=measure.forwardVelocity*d;
							Vector3 velocity=particle.emitter.localVelocity;
							velocity.z=v;
							particle.emitter.localVelocity=velocity;
							
							if(customize.energy){
								particle.emitter.minEnergy=measure.minEnergy*d/particle.emitter.localVelocity.z;
								particle.emitter.maxEnergy=measure.maxEnergy*d/particle.emitter.localVelocity.z;
							}
							if(customize.size){
								particle.emitter.minSize=measure.minSize;
								particle.emitter.maxSize=measure.maxSize;
							}
							
							if(customize.emission){
								particle.emitter.minEmission=measure.minEmission;
								particle.emitter.maxEmission=measure.maxEmission;
							}
							
							if(customize.lengthScale){
								particle.renderer.lengthScale=measure.scale;
							}
							
							if(customize.sizeGrow){
								particle.animator.sizeGrow=measure.sizeGrow;
							}
						}
				
					}
				}else particle.emitter.emit=false;
			}
		}else if(target){			
			targetPos=target.position+shift;
			
			minAngleRad=minAngle * Mathf.Deg2Rad;
			maxAngleRad=maxAngle * Mathf.Deg2Rad;

			distanceA=targetPos.x-transform.position.x;
			distanceB=targetPos.z-transform.position.z;
			div=distanceA/distanceB;
			
			// In projectile mode the gun turns and measures only inside the cone, but the range
			// check below runs every frame.
			if(distanceB > 0 && div > Mathf.Tan(minAngleRad) && div < Mathf.Tan(maxAngleRad)){
				transform.LookAt(targetPos);
				d=Vector3.Distance(transform.position, targetPos);
			}
			
			// Once aimed, d keeps its last value while the target is outside the angle limits, so
			// fire may go on.
			if(d <= maxDistance)Attack();		
		}		
	}	
	
	public virtual void Attack(){
		// After a pause of more than one interval, the schedule restarts one frame back so the
		// backlog does not fire. The loop then fires once per interval that fits: at rate 10 with
		// a 0.25 s frame, it fires 3 shots.
		if(Time.time-1/rate > nextAttackTime) nextAttackTime=Time.time-Time.deltaTime;
		while(nextAttackTime < Time.time){
			SingleAttack();
			nextAttackTime += 1/rate;
		}		
	}
	
	public virtual void SingleAttack(){
		// A zero spread or spread distance is replaced by a default before the direction is built.
		if(spread==0)spread=0.1f;
		if(spreadDistance==0)spreadDistance=10;		
	
		// A random point within radius spread, set at depth spreadDistance, gives a cone
		// direction; spread 0.1 at depth 10 tilts at most about 0.57 degrees.
		initialForce=UnityEngine.Random.insideUnitCircle*spread;
		initialForce=new Vector3(initialForce.x,initialForce.y,spreadDistance);	
		initialForce.Normalize();
		spreadRotation=Quaternion.FromToRotation(Vector3.forward, initialForce);
	
		ammo=Instantiate(AmmoShape, AmmoInitObject.position+AmmoInitShift, AmmoInitObject.rotation*spreadRotation) as Transform;
		// The configured force is applied in the ammo's local axes, so the spread rotation from
		// spawning turns it.
		initialForce=InitialForce;		
		if(ammo.rigidbody)ammo.rigidbody.AddRelativeForce(initialForce);		
		// Records the frame of this shot so other code can compare it with Time.frameCount.
		se_LastAttackFrame=Time.frameCount;
	}
}
