/*
 * Damages objects entering this trigger when their tag appears in objectTags. Damage goes to
 * LifeControl if the object has one, otherwise to PlayerScript; objects with neither, or with an
 * unlisted tag, are ignored.
 */
using UnityEngine;

[System.Serializable]
public class deathPlane : MonoBehaviour
{
	public string[] objectTags;
	public float damage;
	
	public deathPlane()
	{
	}

	public virtual void OnTriggerEnter (Collider collider){
		bool fl_checktag = false;
		// A null tag list matches nothing.
		if(objectTags != null)
		{
			foreach(string tag in objectTags)
			{
				if(tag == collider.tag)
				{
					fl_checktag = true;
					break;
				}
			}
		}
		
		if(fl_checktag)
		{
			LifeControl lifeScr = null;
			lifeScr = collider.gameObject.GetComponent("LifeControl") as LifeControl;
			
			if(lifeScr)
			{
				lifeScr.ApplyDamage(damage);
			}
			else
			{
				PlayerScript playerScript = null;
				playerScript = collider.gameObject.GetComponent("PlayerScript") as PlayerScript;
				
				if(playerScript)
				{
					playerScript.ApplyDamage(damage);
				}
			}
		}
	}
}
