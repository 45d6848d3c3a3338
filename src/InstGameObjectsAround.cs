/*
 * Spawns copies of go at random points within instRadius of the player, or of the world origin, at
 * the registry's ground height, half a second apart, then destroys its own GameObject.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class InstGameObjectsAround : MonoBehaviour
{

public GameObject go;
public int numberOfGOs  = 0;
public int randomPlusMinus  = 0;

public float instRadius = 20;

public bool cetnerAroundPlayer = true;

	// Use this for initialization
	public virtual IEnumerator Start (){
		// The integer Range excludes its max and the loop is inclusive, so 5±2 spawns 4 to 7
		// objects.
		var number = Random.Range(numberOfGOs-randomPlusMinus, numberOfGOs+randomPlusMinus);
		
		for(var i=0; i<=number ;i++){

			Vector2 circleRandom = Random.insideUnitCircle*instRadius;			
			Vector3 pos = new Vector3(circleRandom.x, 0, circleRandom.y);
		
		
			if(cetnerAroundPlayer)
				pos += MainSettingsController.registry.player.transform.position;
			
				
			pos.y = MainSettingsController.registry.groundPosY;
			
			
			Instantiate(go, pos, Quaternion.identity);
			
			yield return new WaitForSeconds(0.5f);
		}
		
		 Destroy(gameObject);
		
	}
	
	public virtual void Main (){}
}
