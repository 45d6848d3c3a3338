/*
 * Whenever enabled, including in the editor, adds an AutoFillClient to each listed object and has
 * it apply that entry's template form; each client removes itself afterwards. FormToAutoFill holds
 * the template arrays, and MainFormToAutoFill pairs a form with the objects that receive it.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class AutoFillServ : MonoBehaviour
{
    public MainFormToAutoFill[] formsForFill;

    void OnEnable()
    {
        //Заполняет необходимые формы из формы-примера

        foreach (MainFormToAutoFill mdtaf in formsForFill)
        {
            foreach (GameObject GO in mdtaf.GObjs)
            {
                AutoFillClient afc = GO.AddComponent(typeof(AutoFillClient)) as AutoFillClient;
                afc.SetParameters(mdtaf.formForAutoFill);
            }
        }
    }
}

[System.Serializable]
public class FormToAutoFill
{
    public DeathObject[] deathReplacementStandart;
    public DeathObject[] deathReplacementChild;
}

[System.Serializable]
public class MainFormToAutoFill
{
    public GameObject[] GObjs;
    public FormToAutoFill formForAutoFill;
}
