/*
 * Handles the player leaving a level through the home portal. setNextSceneAddress stores the
 * target indices. When the player enters the trigger, the game is saved with those indices, a lift
 * spawns at the rails, the player is frozen and the camera follows the lift. Update then carries
 * the player upward until the lift passes height 30, and GoToNextScene ends the level through the
 * pause GUI found at entry. On enable, Kill clears mobs, nearby towers and gravUp objects in timed
 * steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections;

[System.Serializable]
public class PortalHome_AwayTrigger : MonoBehaviour
{
    public GameObject homeSlot;

    public GameObject liftGO;

    private GameObject PauseGO;

    private GameObject liftInst;

    public bool liftFlyAway;

    public GameObject railsGO;

    public GameObject strelkaGO;

    public object cam;

    public int nextSceneIndex;

    public int nextLevelGamestatesIndex;

    private GameObject player;




    public virtual void setNextSceneAddress(Hashtable hash)
    {
        // Both keys must hold boxed ints, as PortalHomeOpenPortal builds them, or the casts throw.
        nextSceneIndex = (int)hash["nextSceneIndex"];
        nextLevelGamestatesIndex = (int)hash["nextLevelGamestatesIndex"];
    }

    public virtual void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("Player"))
        {
            ((nz)GameObject.Find( "Save").GetComponent( typeof(nz))).Save(true, nextSceneIndex, nextLevelGamestatesIndex);

            Destroy(strelkaGO);
            liftInst = (GameObject)Instantiate(liftGO, railsGO.transform.position, homeSlot.transform.rotation);


            player = GameObject.FindWithTag("Player");
            PlayerScript ps = (PlayerScript)player.gameObject.GetComponent(typeof(PlayerScript));

            ps.SetSpeed(0, 1);
            player.animation.Stop();
            player.animation.CrossFade("idle");
            ps.enabled = false;


            cam = GameObject.FindWithTag("MainCamera");
            ((CameraScript)((GameObject)cam).GetComponent(typeof(CameraScript))).@object = liftInst.transform;


            liftFlyAway = true;

            PauseGO = GameObject.Find("GamePauseGUI(Clone)");
        }
    }

    public virtual void Update()
    {
        if (liftFlyAway)
        {
            // PlayerScript was disabled on entry, so the player is moved by setting its position
            // every frame.
            player.transform.position = liftInst.transform.position;
            player.animation.CrossFade("idle");

            liftInst.transform.position = new Vector3(liftInst.transform.position.x, (float)(liftInst.transform.position.y + 3 * Time.deltaTime), liftInst.transform.position.z);

            // Rising 3 units per second from a rails height of 0, the lift passes 30 after about
            // 10 seconds.
            if (liftInst.transform.position.y > 30)
                GoToNextScene();
        }
    }

    public virtual void GoToNextScene()
    {
        liftFlyAway = false;
        var msc = GameObject.Find("MainSettingsController");

        var mainsettings = (MainSettingsController)msc.GetComponent(typeof(MainSettingsController));

        var gpc = (GPTypeController)mainsettings.GameplayTypeController.GetComponent(typeof(GPTypeController));

        ((GamePauseGUI)PauseGO.GetComponent(typeof(GamePauseGUI))).LevelEnd(nextSceneIndex);
    }

    public virtual void OnEnable()
    {
        StartCoroutine(Kill());
    }

    public virtual IEnumerator Kill()
    {
        yield return null;
        yield return null;
        yield return null;

        // The kill pass is skipped if the object was deactivated during the wait.
        if (!gameObject.active) yield break;
        var mobs = GameObject.FindGameObjectsWithTag("clown1");

        int mc = 0;

        while (mc < mobs.Length)
        {
            // Mobs tagged clown1 die one every 0.3 seconds, so 5 mobs take 1.5 seconds; entries
            // already destroyed are skipped.
            yield return new WaitForSeconds(0.3f);
            if (mobs[mc] != null)
                mobs[mc].SendMessage("ApplyDamage", float.PositiveInfinity);

            mc++;
        }



        // Towers on layer 15 within 4 units are destroyed unless they carry ShowMeHome.
        var tws = Physics.OverlapSphere(transform.position, 4, 1 << 15);
        for (int i = 0; i < tws.Length; i++)
            if (!tws[i].gameObject.GetComponent(typeof(ShowMeHome)))
                ((TowerLifeControl)tws[i].gameObject.GetComponent(typeof(TowerLifeControl))).ApplyDamage(float.PositiveInfinity);

        // Layer 0 colliders within 1000 units are checked five frames apart, and those with gravUp
        // take infinite damage through their coroutine.
        var evn = Physics.OverlapSphere(transform.position, 1000, 1 << 0);
        int ec = 0;
        while (ec < evn.Length)
        {
            yield return null;
            yield return null;
            yield return null;
            yield return null;
            yield return null;

            if (evn[ec] && evn[ec].gameObject.GetComponent(typeof(gravUp)))
                ((gravUp)evn[ec].gameObject.GetComponent(typeof(gravUp))).StartCoroutine(((gravUp)evn[ec].gameObject.GetComponent(typeof(gravUp))).ApplyDamage(float.PositiveInfinity));


            ec++;
        }
    }
}
