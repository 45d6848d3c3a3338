using UnityEngine;

[System.Serializable]
public class GoodBadBonusScript : MonoBehaviour {

	public GameObject effect;
	Transform player;
	bool followPlayer;
	bool moveToPlayer;
	
	// Use this for initialization
	public virtual void Start () {
		// The player is looked up once here, and a missing "Player" object fails at this point.
		player = GameObject.FindWithTag("Player").transform;
		// Only a box with a "korobka_bad" child starts drifting toward the player.
		if(transform.Find("korobka_bad")) //если вдруг оно плохое, то начинаем лететь к игроку
          moveToPlayer = true;
	}
	
	public virtual void OnTriggerEnter (Collider col)
	{
	    if(col.gameObject.CompareTag("Player")){
			print("##goodbadbonus activated " + gameObject.name);
			if(gameObject.GetComponent(typeof(Rigidbody)))
				Destroy(gameObject.GetComponent(typeof(Rigidbody)));
			
			if(effect){
			followPlayer = true;
			GameObject particles = (GameObject)Instantiate(effect, transform.position, transform.rotation);
	        print("##goodbadbonus inst particles " + gameObject.name);
		
	        // The effect is parented to this object so it moves with it while it follows the
	        // player.
	        particles.transform.parent = gameObject.transform;
	        particles.transform.localPosition = Vector3.zero;
			}
			
			// Drifting stops on contact; following, if an effect was spawned, takes over in
			// Update.
			moveToPlayer = false;
			Transform box;
			if(transform.Find("korobka_good")){
			box = transform.Find("korobka_good");
   		    Destroy(box.gameObject);
			}
		    else{
		    // When there is no "korobka_good" child, a "korobka_bad" child must exist, or box is
		    // null here.
		    box = transform.Find("korobka_bad");
   		    Destroy(box.gameObject);
			}
		}
	}
	
	// Update is called once per frame
	public virtual void Update () {
		if(followPlayer){//если нужно следовать за игроком
		// If the player is gone, the follower removes itself instead of chasing a missing
		// transform.
		if(!player){
					  Destroy(gameObject);
					  return;
		}
		  transform.position = player.position;//то запоминаем его позицию
		}
		// The box drifts only within 16 units, comparing squared lengths (16*16 = 256), at 3 units
		// per second.
		if(moveToPlayer && player)//если нужно следовать за игроком
		if((player.position - transform.position).sqrMagnitude < 16*16)
	      transform.Translate((player.position - transform.position).normalized * Time.deltaTime*3, Space.World);
	}
}
