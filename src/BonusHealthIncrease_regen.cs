/*
 * A health pickup with two effects that can be combined. AddMaxHP raises the PlayerScript's MaxHP
 * by maxAddval, refills hitPoints to it and updates the GUI health bar. Regen heals regenHPPerStep
 * every regenPause seconds. Touching the pickup starts AddPerkToPlayer as a coroutine, and OnTime
 * limits the effects to OnTimeActivityTime seconds, after which the object destroys itself. In
 * activePerkMode the object attaches itself to the player at start, replacing an earlier copy that
 * is already attached.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BonusHealthIncrease_regen : MonoBehaviour
{
    public bool activePerkMode;
    public bool OnTime;
    public float OnTimeActivityTime = 5;
    public bool AddMaxHP;
    public int maxAddval;
    public bool Regen;
    public float regenPause;//in seconds
    public float regenHPPerStep;
    public Transform player;
    public object playerScript;

    public void Start()
    {
        player = GameObject.FindWithTag("Player").transform;
        playerScript = player.gameObject.GetComponent(typeof(PlayerScript));
        if (activePerkMode)
        {
            
            for(var i=0;i< player.childCount;i++)
            {
                // Only the first child carrying this component is destroyed, so at most one
                // earlier copy is replaced.
                var findedScript = player.GetChild(i).gameObject.GetComponent("BonusHealthIncrease_regen");
                if (findedScript)
                {
                    Destroy(player.GetChild(i).gameObject);
                    break;
                }
            }
            // Once parented, the object moves along with the player.
            this.transform.parent = player;
        }
        transform.position = new Vector3(transform.position.x, transform.position.y + 1, transform.position.z);
    }
    public IEnumerator AddPerkToPlayer()
    {
        player = GameObject.FindWithTag("Player").transform;
        playerScript = player.gameObject.GetComponent(typeof(PlayerScript));
        Destroy(this.GetComponent(typeof(BonusBahaviourLifetime)));
        Destroy(this.GetComponent(typeof(BonusBehaviourRotation)));
        Destroy(gameObject.renderer);
        if (AddMaxHP)
        {
            var GUI_element = GameObject.Find("GUI").transform;
            var GUI_Scr = GUI_element.gameObject.GetComponent(typeof(GUIScript)) as GUIScript;

            ((PlayerScript)playerScript).MaxHP += maxAddval;
            ((PlayerScript)playerScript).hitPoints = ((PlayerScript)playerScript).MaxHP;
            GUI_Scr.ResetHP();
            GUI_Scr.hpTextureYInd++;
            GUI_Scr.hpTextureHeight += 0.0013f;
            GUI_Scr.HPTextureNumber++;
            GUI_Scr.StartCoroutine(GUI_Scr.ResetGUIRezolution());
            // Without OnTime the extra MaxHP is kept and destruction is requested at once.
            if (OnTime)
            {
                yield return new WaitForSeconds(OnTimeActivityTime);
                ((PlayerScript)playerScript).MaxHP -= maxAddval;
                ((PlayerScript)playerScript).hitPoints = ((PlayerScript)playerScript).MaxHP;
                GUI_Scr.ResetHP();
                Destroy(gameObject);
            }
            else Destroy(gameObject);
        }
        if (Regen)
        {
            var startTime = Time.time;
            while (true)
            {
                ((PlayerScript)playerScript).AddHP((int)regenHPPerStep);
                yield return new WaitForSeconds(regenPause);
                // The check runs after each pause. With regenPause 1 and OnTimeActivityTime 5, the
                // first check at or past 5 seconds from start requests destruction. Without OnTime
                // the loop runs until the object is gone.
                if(Time.time>=startTime+OnTimeActivityTime&&OnTime)
                Destroy(gameObject);
            }
        }
        
    }
    public void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("Player"))
        {
            // Removing the collider first keeps another touch from starting a second coroutine.
            Destroy(this.GetComponent(typeof(BoxCollider)));

            StartCoroutine(AddPerkToPlayer());
        }
    }
}
