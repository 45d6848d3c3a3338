/*
 * Runs an expanding trigger sphere that pushes and damages what enters it. Start sets the collider
 * to minRadius, scales the damage and works out the lifetime and light ramp, then starts any
 * animations. Update grows the radius and raises the light, then lowers it. LateUpdate destroys
 * the object once the timer or the maximum radius is reached. OnTriggerEnter passes each entering
 * object to Bang.
 */
using System;
using UnityEngine;

[Serializable]
public class ExplosionAnimation{
	public Animation animation;
	public string[] names;
	public bool setSpeedOrCrossFadeAnimation=true;
	public float speed;
}

[Serializable]
public class explosionDamage:MonoBehaviour{
	public bool addHitCounter;
	public bool destroyByTimer;
	public float perkAddValue=2.3f;
	public float timerToDestroy=1.0f;
	public float minRadius=1.0f;
	public float maxRadius =5.0f;
	public float rangeToCountHit=90.0f;
	public float radiusStepPerSecond=1.0f;
	public Light lightSource;
	public float minLightIntensity;
	public float maxLightIntensity=8.0f;
	public float lightIntensityIncrPart=0.3f;
	public float force=10;
	public float damage=100;
	public ObjectId[] invulnerableObjects;
	public string nameOfInvulnerable = string.Empty;
	public ExplosionAnimation[] explosionAnimation;
	SphereCollider sphereCollider;
	float lightIntensityStepPerSecond;
	float timerToEndIncrIntensity=0;
	float timePass;
	public AudioForEffects audioForEffects;
	/// <summary>
	/// Each name is passed to GetComponent and then compared with the runtime type name of the
	/// component found.
	/// </summary>
	string[] damagableComps = new string[]{"LifeControl", "PlayerScript", "gravUp", "TowerLifeControl", "ApplyDamageToObj"};

	void Awake(){
		audioForEffects=GetComponent(typeof(AudioForEffects)) as AudioForEffects;
	}

	void Start() {		
        sphereCollider = GetComponent(typeof(SphereCollider)) as SphereCollider;
		// A collider is added if missing and made a trigger, so objects overlapping the growing
		// sphere raise OnTriggerEnter.
		if(!sphereCollider)sphereCollider = gameObject.AddComponent(typeof(SphereCollider)) as SphereCollider;
		sphereCollider.isTrigger = true;
		sphereCollider.radius = minRadius;

		if(lightSource)lightSource.intensity=minLightIntensity;
		
		// Damage is scaled once, at start, by the player's gun coefficient.
		damage*=MainSettingsController.registry.playerScript.gunDamageCoef;
		
		timePass=0;
					
		// Without a timer, lifetime is the time the growth takes; radius 1 to 5 at 1 per second
		// gives 4 s.
		if(!destroyByTimer)timerToDestroy=(maxRadius-minRadius)/radiusStepPerSecond;
		
		timerToEndIncrIntensity=timerToDestroy*lightIntensityIncrPart;
		
		// With a 4 s lifetime and part 0.3, the light rises for 1.2 s; from 0 to 8 that is about
		// 6.67 per second, and it falls at the same rate afterwards.
		lightIntensityStepPerSecond=(maxLightIntensity-minLightIntensity)/timerToEndIncrIntensity;
		
		if(explosionAnimation!=null){
			foreach(ExplosionAnimation anim in explosionAnimation){
				if(anim.animation!=null && anim.names.Length>0){
					foreach(string stateName in anim.names){
						if(anim.setSpeedOrCrossFadeAnimation){
							// Cross-fading over the whole lifetime spreads each transition across
							// the explosion.
							anim.animation.CrossFade(stateName, timerToDestroy);
						}else{
							anim.animation[stateName].speed=anim.speed;
							anim.animation.Play(stateName);
						}
					}
				}
			}
		}
	}
	
	void Update(){
		// The radius grows by a per-second step and can pass maxRadius by up to one frame's
		// growth.
		if(sphereCollider.radius<maxRadius)sphereCollider.radius+=radiusStepPerSecond*Time.deltaTime;
		if(lightSource){
			if(timePass<timerToEndIncrIntensity){
				lightSource.intensity+=lightIntensityStepPerSecond*Time.deltaTime;
			}else if(timePass>timerToEndIncrIntensity && timePass<timerToDestroy){
				lightSource.intensity-=lightIntensityStepPerSecond*Time.deltaTime;
			}
		}
		timePass+=Time.deltaTime;
	}
		
	/// <summary>
	/// Destruction runs after Update, so the last frame of growth and light change still takes
	/// effect.
	/// </summary>
	void LateUpdate() {
		if(destroyByTimer){
			if(timePass > timerToDestroy){
				if(audioForEffects!=null)audioForEffects.enabled=false;
				Destroy(gameObject);
			}
		}else{
			if(sphereCollider.radius >= maxRadius){
				if(audioForEffects!=null)audioForEffects.enabled=false;
				Destroy(gameObject);
			}
		}
	}
	
    void OnTriggerEnter(Collider collider) {
		Bang(collider.gameObject);
    }
	
	public void Bang (GameObject hitObject) {
		// The push points away from the centre; dividing by the distance makes its size equal to
		// force.
		Vector3 d = hitObject.transform.position - transform.position;
		float r2 = d.sqrMagnitude;
		if (hitObject.rigidbody){
			hitObject.rigidbody.AddForceAtPosition( force * d / Mathf.Sqrt(r2), hitObject.transform.position );
		}
		
		foreach(string compName in damagableComps){
			var _damagableComponent=hitObject.GetComponent(compName);
			// The name check sits inside the loop, so a matching name breaks out before any
			// damage.
			if(hitObject.name==nameOfInvulnerable || hitObject.name==nameOfInvulnerable+"(Clone)"){
				break;
			}
			if(_damagableComponent!=null){
				var comp=_damagableComponent.GetType().ToString();
				if(comp=="LifeControl"){
					// The hit counter counts only within rangeToCountHit, compared squared; a
					// range of 90 needs r2 under 8100.
					if(addHitCounter && r2 < rangeToCountHit*rangeToCountHit){
						MainSettingsController.registry.msc.StartCoroutine(MainSettingsController.registry.msc.addHitCounter(perkAddValue));
					}
					(_damagableComponent as LifeControl).ApplyDamage(damage);
				}else if(comp=="PlayerScript"){
					(_damagableComponent as PlayerScript).ApplyDamage(damage);
				}else if(comp=="gravUp"){
					(_damagableComponent as gravUp).StartCoroutine((_damagableComponent as gravUp).ApplyDamage(damage));
				}else if(comp=="TowerLifeControl"){
					(_damagableComponent as TowerLifeControl).ApplyDamage(damage);
				}else if(comp=="ApplyDamageToObj"){
					(_damagableComponent as ApplyDamageToObj).ApplyDamage(damage);
				}
			}
		}
	}
}
