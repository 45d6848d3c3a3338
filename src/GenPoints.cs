/*
 * Keeps the level's generator points in groups and drives their visual highlights. Awake merges
 * the centre, spiral and building groups into allGenPoints. It gives each point a GenPointScript
 * holding an inactive feedback object. The coroutines switch these highlights point by point,
 * waiting two frames after each one. HighlightAllWaveGenerators adds children named "AllWave", and
 * HighlightGenerators later removes one such child per point, leaving a disappear effect.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class GenPoints : MonoBehaviour
{
	public Transform[] genPointsCenter;
	public Transform[] genPointsSpirals;
	public Transform[] genPointsBuildings;
	public Transform[] genPointsLeft;
	public Transform[] genPointsRight;
	public Transform[] genPointsUp;
	public Transform[] genPointsDown;
	public UnityScript.Lang.Array allGenPoints = new UnityScript.Lang.Array();
	public GameObject activeGeneratorFeedback;
	public GameObject activeGeneratorOnWave;
	public GameObject particleDisapearePart;

	public virtual void Awake(){
		// Only these three groups enter allGenPoints. A transform listed twice is handled once,
		// because after the first pass it already has a GenPointScript.
		allGenPoints = allGenPoints.Concat(genPointsCenter,genPointsSpirals,genPointsBuildings);
		foreach (Transform a in allGenPoints) {
			if(!a.gameObject.GetComponent(typeof(GenPointScript))){
				a.localScale = Vector3.one;
				var obj = ((GameObject)(GameObject.Instantiate(activeGeneratorFeedback,a.position,Quaternion.identity)));
				obj.transform.parent = a;
				a.gameObject.AddComponent(typeof(GenPointScript));
				((GenPointScript)(a.gameObject.GetComponent(typeof(GenPointScript)))).particles = obj;
				// The feedback object starts hidden until SetParticlesEnable turns it on.
				obj.SetActiveRecursively(false);
			}
		}//foreach
	}

	public virtual IEnumerator EraseHighlights(){
		foreach (Transform gp in allGenPoints) {
			GenPointScript gps =  gp.GetComponent(typeof(GenPointScript)) as GenPointScript;
			if(gps){
				// Resets the usage count along with hiding the particles.
				gps.generatorsInUse = 0;
				gps.SetParticlesEnable(false);
				yield return null;//for the sake of particles to stop streaming
				yield return null;//for the sake of particles to stop streaming
			}
		}
	}

	public virtual IEnumerator HighlightGenerators(UnityScript.Lang.Array genPoints, bool enable, bool highlightAllWave){
		foreach (Transform gp in genPoints) {
			GenPointScript gps =  gp.GetComponent(typeof(GenPointScript)) as GenPointScript;
			if(gps){
				gps.SetParticlesEnable(enable);
				for(var i=0;i<gp.childCount;i++)
					if(gp.GetChild(i).gameObject.name.Equals("AllWave")){
						Transform allWaveHighlight = gp.GetChild(i) as Transform;
						Instantiate(particleDisapearePart,gp.GetChild(i).position,Quaternion.identity);
						Destroy((gp.GetChild(i).gameObject as UnityEngine.Object));
						break;
					}	
				yield return null;//for the sake of particles to stop streaming
				yield return null;//for the sake of particles to stop streaming
			}
		}
	}
	
	public virtual IEnumerator HighlightAllWaveGenerators(){
		// nextStateGPs is walked as a collection of collections of Transforms.
		foreach (IEnumerable genPoints in MainSettingsController.registry.nextStateGPs) {
			foreach (Transform gp in genPoints) {
				var prt = ((GameObject)(GameObject.Instantiate(activeGeneratorOnWave, gp.position, Quaternion.identity)));
				prt.transform.parent = gp;
				// This name is what HighlightGenerators searches for when removing the marker.
				prt.name="AllWave";
				yield return null;//for the sake of particles to stop streaming
				yield return null;//for the sake of particles to stop streaming
			}
		}
	}

	public virtual void Main(){
	}
}
