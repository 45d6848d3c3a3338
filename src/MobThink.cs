/*
 * On trigger entry by a clown1-tagged collider, sets that object's MobScript frequency to -1 and
 * prints a message.
 */
using UnityEngine;

[System.Serializable]
public class MobThink : MonoBehaviour {
  public virtual void  OnTriggerEnter ( Collider  col  ){
if (col.gameObject.CompareTag("clown1"))
		{var ms  = (MobScript)col.gameObject.GetComponent(typeof(MobScript));
		ms.frequency=-1;
		MonoBehaviour.print("im ready sir!!324234444444444444444444444444!");
		}
	}
	public virtual void  Main (){	}
}
