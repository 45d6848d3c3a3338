/*
 * A pickup that raises gun damage. When the player touches it, it calls the player's
 * PlayerScript.AddDamageToGuns with DamageCoef and true, and shows a GUI message. If OnTime is
 * set, it waits OnTimeActivityTime seconds, makes the same call with false, and then destroys
 * itself. Otherwise it destroys itself straight away.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BonusDamageIncrease : MonoBehaviour
{
    public bool OnTime;
    public float OnTimeActivityTime;
    public float DamageCoef = 1.5f;
    private Transform player;
    private PlayerScript playerScript;

    public void Start()
    {
        player = GameObject.FindWithTag("Player").transform;
        playerScript= player.gameObject.GetComponent(typeof(PlayerScript)) as PlayerScript;
        // Lifts the pickup one unit above where it was placed, once at start.
        transform.position = new Vector3(transform.position.x, transform.position.y + 1, transform.position.z);
    }


    public IEnumerator AddPerkToPlayer()
    {
        var player = GameObject.FindWithTag("Player").transform;
        var playerScript = player.gameObject.GetComponent(typeof(PlayerScript)) as PlayerScript;
        Destroy(this.GetComponent(typeof(BonusBahaviourLifetime)));
        Destroy(this.GetComponent(typeof(BonusBehaviourRotation)));
        // Only the renderer is removed, so the hidden object stays alive to finish the timed part
        // of the coroutine.
        Destroy(gameObject.renderer);
        var GUI_element = GameObject.Find("GUI").transform;
        var GUI_Scr = GUI_element.gameObject.GetComponent(typeof(GUIScript)) as GUIScript;
        playerScript.AddDamageToGuns(DamageCoef,true);
        GUI_Scr.Message("Damage Increased!");
        if (OnTime)
        {
            yield return new WaitForSeconds(OnTimeActivityTime);
            playerScript.AddDamageToGuns(DamageCoef,false);
            Destroy(gameObject);
        }
        else Destroy(gameObject);
    }
    public void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("Player"))
        {
            // Removing the collider first keeps a second touch from starting the effect again.
            Destroy(this.GetComponent(typeof(BoxCollider)));

            StartCoroutine(AddPerkToPlayer());
        }
    }
}
