/*
 * Shows or hides scene objects when an activator passes through this trigger, or shows one after a
 * delay at scene start. In appear mode the target is activated, optionally growing into place
 * through SmoothScale; otherwise each listed object is deactivated. Start decides the target and
 * its initial state, the trigger callbacks react according to ActivateOn, and exit either destroys
 * the trigger or undoes the effect for StayInTrigger.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TriggerScript : MonoBehaviour
{
    public AppearMode appearMode;
    public GameObject gameObjectToActivate;
    public GameObject[] gameObjectsToDeactivate;
    public string objectToActivateName;
		
	public bool bigStore;
    public WhenToActivate ActivateOn;

    public float pauseAfterAwake;

    public bool activatorIsPlayer;
    public Transform Activator;
    public LayerMask ActivatorsLayer;
    public bool Disposable;
    public bool DO;

    public bool checkByName;
    public bool smoothScale;
    public int smoothScaleSpeed;
    
    public TriggerScript()
	{
		appearMode = AppearMode.appear;
		objectToActivateName = string.Empty;		
        activatorIsPlayer = true;
        Disposable = true;
        DO = true;
        smoothScale = true;
        smoothScaleSpeed = 1;
    }


    /// <summary>
    /// Since &amp;&amp; binds tighter than ||, a match is either a Player-tagged object when
    /// activatorIsPlayer is set, or any object whose name equals the assigned Activator's name.
    /// </summary>
    bool CheckActivator(Transform act)
    {
		return activatorIsPlayer && act.CompareTag("Player") || Activator && act.name == Activator.name;
    }

    public virtual void OnTriggerEnter(Collider col)
    {
        if (CheckActivator(col.transform))
            if (ActivateOn == WhenToActivate.triggerEnter || ActivateOn == WhenToActivate.StayInTrigger)
            {
                if (appearMode == AppearMode.appear)
                {
					StartCoroutine_Auto(SmoothScale());
                }
                else if (gameObjectsToDeactivate.Length>0)
                {
                    foreach (GameObject g in gameObjectsToDeactivate)
                        if (g!=null) g.SetActiveRecursively(false);
                }
            }   
    }
    public virtual void OnTriggerExit (Collider col)
    {
        if (CheckActivator(col.transform))
        {

            if (ActivateOn == WhenToActivate.triggerExit)
            { 
                if (appearMode == AppearMode.appear)
                {
			        StartCoroutine_Auto(SmoothScale());
                }
                else if (gameObjectsToDeactivate.Length > 0)
                {
                    foreach (GameObject g in gameObjectsToDeactivate)
                        if (g!=null) g.SetActiveRecursively(false);
                }
               
            }
            // Every mode except StayInTrigger destroys the trigger on the activator's first exit.
            if (ActivateOn != WhenToActivate.StayInTrigger)
            {
                Destroy(this.gameObject);    
            }
            else if (ActivateOn == WhenToActivate.StayInTrigger || Disposable)
            {
                if (appearMode == AppearMode.appear)
                {
                    if (gameObjectToActivate != null) gameObjectToActivate.SetActiveRecursively(false);
                }
                else if ((gameObjectsToDeactivate.Length > 0))
                {
                    foreach (GameObject g in gameObjectsToDeactivate)
                        if (g != null) g.SetActiveRecursively(true);
                }
                if (Disposable) Destroy(gameObject);
            }
        }

    }
    public virtual void Awake()
    {
    }
    public virtual System.Collections.IEnumerator Start()
    {
        bool deactivateFirst = true;
        if (checkByName)
            gameObjectToActivate = GameObject.Find(objectToActivateName);
            // Runs whether or not checkByName is set, so with DO true the target begins inactive.
            if (DO == deactivateFirst && gameObjectToActivate!=null)
            {
                gameObjectToActivate.SetActiveRecursively(false);
            }
		
		// The controller's bigStore replaces the target after the initial hiding above, so that
		// object is not deactivated here.
		if(bigStore)
		{
			GameObject mainSettingsController = GameObject.Find("Technical/MainSettingsController");
			MainSettingsController mainSettingsControllerScr = mainSettingsController.GetComponent(typeof(MainSettingsController)) as MainSettingsController;
			gameObjectToActivate = mainSettingsControllerScr.bigStore;
		}
		
		if(ActivateOn == WhenToActivate.awake && gameObjectToActivate != null )
        {
            // The delay counts in scaled time.
            yield return new WaitForSeconds(pauseAfterAwake);
            gameObjectToActivate.SetActiveRecursively(true);
        }
    }


    IEnumerator SmoothScale()
    {

        if (gameObjectToActivate != null) { 
            gameObjectToActivate.SetActiveRecursively(true);
            // Without smoothScale the target just appears at full size.
            if (!smoothScale) yield break;
            Vector3 goScale = gameObjectToActivate.transform.localScale;
            Vector3 pos = gameObjectToActivate.transform.position;
            // Growth starts at one tenth of the saved scale and the position is pinned on each
            // step.
            gameObjectToActivate.transform.localScale = gameObjectToActivate.transform.localScale / 10;
            while (gameObjectToActivate.transform.localScale.x < goScale.x)
            {
                gameObjectToActivate.transform.position = pos;
                gameObjectToActivate.transform.localScale = gameObjectToActivate.transform.localScale * 1.2f;
                // Example: from 1/10, multiplying by 1.2 needs 13 steps to pass the original x
                // (1.2^13 is about 10.7); at speed 1 that is 13 waits of 0.02 s.
                yield return new WaitForSeconds(.02f / smoothScaleSpeed);
            }
            // Snaps to the exact saved scale, since the last growth step overshoots it.
            gameObjectToActivate.transform.localScale = goScale;
        }
    
    }
}
