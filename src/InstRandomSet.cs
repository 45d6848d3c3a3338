/*
 * Spawns one randomly chosen group of prefabs near this object, then destroys itself. Each
 * PrefabInfo gives a prefab and how many copies to make, and the memory manager's mob limit caps
 * the spawning.
 */
using Boo.Lang.Runtime;
using System;
using UnityScript.Lang;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class PrefabSet
{
	public PrefabInfo[] prefs;
}

[Serializable]
public class InstRandomSet : MonoBehaviour
{
	public PrefabSet[] prefabSets;
	public GameObject instParticles;
	
	public virtual void Start()
	{
		// The integer Range excludes its upper bound, so the index runs from 0 to Length-1.
		int randGroup = UnityEngine.Random.Range(0,prefabSets.Length);
		PrefabSet set = prefabSets[randGroup];
		
		foreach (PrefabInfo pref in set.prefs)
		{
			for (int i=0;i<pref.prefabNumber;i++)
            {
                // Once the alive-mob count reaches maxMobsOnScene, each remaining copy is skipped
                // and the loops simply run out.
                if (MainSettingsController.registry.memoryManagement.AliveMobsOnScene >= MainSettingsController.registry.memoryManagement.maxMobsOnScene) continue;
                Vector3 pos  = transform.position;
                // Each copy lands at a random point within 5 units on the XZ plane. Its height
                // stays at this object's.
                Vector2 delta = (UnityEngine.Random.insideUnitCircle*5);
                Vector3 delta3 = new Vector3(delta.x,0f,delta.y);
                pos +=  delta3;
                GameObject gbGo = (GameObject)Instantiate(pref.prefab,pos,transform.rotation);                    
                // The optional particle effect is parented to the spawned object and placed at its
                // origin, so it follows it.
                if (instParticles != null) 
                {
                    GameObject partGo = (GameObject)Instantiate(instParticles,pos, transform.rotation);
                    partGo.transform.parent = gbGo.transform;
                    partGo.transform.localPosition = Vector3.zero;
                }        
			}
		}
		
		// Runs within the same Start call, so the spawner acts only once.
		Destroy(gameObject);
	}

	public virtual void Main()
	{
	}
}
