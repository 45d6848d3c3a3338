using UnityEngine;
using System.Collections;

[System.Serializable]
public class ActiveAddShootSpeed : MonoBehaviour {

    object activeGun;

    public virtual void Update () {
        // Each scroll tick gives the active gun a speed component if it has none, because the
        // active gun may have changed; a gun put away drops its own when it is disabled.
        if(Input.GetAxis("Mouse ScrollWheel") != 0) //если колесо прокручивают
            StartCoroutine(IncreaseAGSpeed());
    }
	
	public virtual void Pick()
	{
	  StartCoroutine(IncreaseAGSpeed());
	}
    
    public virtual IEnumerator IncreaseAGSpeed () {
	    // Waiting one frame lets the inventory update ActiveGun after the scroll before it is
	    // read.
	    yield return null;
        GameObject player = GameObject.FindWithTag("Player");
        InventoryScript inv = (InventoryScript)player.GetComponent(typeof(InventoryScript));
        activeGun = inv.ActiveGun;
        GameObject gun = ActiveGunObject();
        if(!gun.GetComponent(typeof(ShootingSpeedIncrease)))
            gun.AddComponent(typeof(ShootingSpeedIncrease));
    }
	
	public virtual void OnDisable()
	{
	 GameObject player = GameObject.FindWithTag("Player");
     InventoryScript inv = (InventoryScript)player.GetComponent(typeof(InventoryScript));
     activeGun = inv.ActiveGun;
	 Component speedIncrease = ActiveGunObject().GetComponent(typeof(ShootingSpeedIncrease));
	 Destroy(speedIncrease);
	}
	  
    public virtual void OnDestroy()
    {
     GameObject player = GameObject.FindWithTag("Player");
     InventoryScript inv = (InventoryScript)player.GetComponent(typeof(InventoryScript));
     activeGun = inv.ActiveGun;
	 Component speedIncrease = ActiveGunObject().GetComponent(typeof(ShootingSpeedIncrease));
	 Destroy(speedIncrease);
    }

    /// <summary>
    /// ActiveGun may hold a Component or a GameObject, and this handles both forms.
    /// </summary>
    GameObject ActiveGunObject()
    {
     // Unity's Component bool conversion is false for a destroyed component too, and then the
     // GameObject cast is tried.
     Component gunComponent = activeGun as Component;
     if(gunComponent)
         return gunComponent.gameObject;
     return activeGun as GameObject;
    }
}
