/*
 * Two frames after it starts, copies the two show-on-enable settings onto the BigStore found
 * through the MainSettingsController object. When bigStoreApear is set, it then waits appearDelay
 * seconds and activates that store object.
 */
using System.Collections;
using UnityEngine;

public class BigStoreController : MonoBehaviour
{
    public bool showGoalsOnEnableSetting;
    public bool showStoreOnEnableSetting;
    public bool bigStoreApear;
    public float appearDelay;

    public IEnumerator Start()
    {
        yield return null; 
        yield return null;
        GameObject mainSettingsController = ((GameObject) GameObject.Find("Technical/MainSettingsController"));
        MainSettingsController mainSettingsControllerScr = (MainSettingsController) ((mainSettingsController).GetComponent(typeof(MainSettingsController)) as MainSettingsController);
        BigStore bs = (BigStore) ((mainSettingsControllerScr.bigStore).GetComponent(typeof(BigStore)) as BigStore);
        // If the store object carries no BigStore component, the registry's store gets the
        // settings, but the activation below still targets the object held by
        // MainSettingsController.
        if (!bs)
            bs = MainSettingsController.registry.bigStore;
        bs.showGoalsOnEnable = showGoalsOnEnableSetting;
        bs.showStoreOnEnable = showStoreOnEnableSetting;
        if (bigStoreApear)
        {
            print("wait");
            yield return new WaitForSeconds(appearDelay);
            (mainSettingsControllerScr.bigStore as GameObject).active = true;
        }
    }

    public void Main()
    {
    }
}
