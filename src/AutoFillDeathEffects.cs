/*
 * Does the same death-object setup as AutoFillClient on its own LifeControl, but stays on the
 * object until SetParameters runs, then logs Complete and removes itself. Renderers are collected
 * depth-first, the object's own before its children's. One shared array and the root Animation go
 * to every death object in both lists.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
[ExecuteInEditMode]
public class AutoFillDeathEffects : MonoBehaviour
{
    public void SetParameters(FormToAutoFill form)
    {
        LifeControl lc = (LifeControl)gameObject.GetComponent(typeof(LifeControl));

        lc.deathReplacementStandart = lc.AssignArrayDeathObjects(lc.deathReplacementStandart,
                                                                    form.deathReplacementStandart);
        lc.deathReplacementChild = lc.AssignArrayDeathObjects(lc.deathReplacementChild,
                                                                    form.deathReplacementChild);

        Array rends = new Array();
        GetComponentsRecursive(gameObject, rends);
        Renderer[] childsRenderers = (rends.ToBuiltin(typeof(Renderer))) as Renderer[];

        Animation anim = gameObject.animation;

        foreach (DeathObject dO in lc.deathReplacementStandart)
        {
            dO.renderers = childsRenderers;
            dO.deathAnimation.animation = anim;
        }
        foreach (DeathObject dO in lc.deathReplacementChild)
        {
            dO.renderers = childsRenderers;
            dO.deathAnimation.animation = anim;
        }

        print("Complete");
        DestroyImmediate(this);
    }

    public void GetComponentsRecursive(GameObject GO, Array rendsArray)
    {
        if (GO.renderer)
            rendsArray.Add(GO.renderer);

        foreach (Transform t in GO.transform)
            GetComponentsRecursive(t.gameObject, rendsArray);
    }
}
