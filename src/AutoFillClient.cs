/*
 * Copies death-replacement settings from a template form onto its own object's LifeControl, then
 * wires each of those death objects to the object's renderers and Animation. SetParameters and
 * Start both remove the component immediately, so it never stays on the object.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
[ExecuteInEditMode]
public class AutoFillClient : MonoBehaviour
{
    public void SetParameters(FormToAutoFill form)
    {
        LifeControl lc = (LifeControl)gameObject.GetComponent(typeof(LifeControl));

        // Both arrays are replaced by whatever AssignArrayDeathObjects returns from the current
        // and the template arrays.
        lc.deathReplacementStandart = lc.AssignArrayDeathObjects(lc.deathReplacementStandart,
                                                                    form.deathReplacementStandart);
        lc.deathReplacementChild = lc.AssignArrayDeathObjects(lc.deathReplacementChild,
                                                                    form.deathReplacementChild);

        Array rends = new Array();
        // Renderers are gathered depth-first, the object's own before each child's subtree. One
        // shared array goes to every death object below.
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

        DestroyImmediate(this);
    }

    void Start()
    {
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
