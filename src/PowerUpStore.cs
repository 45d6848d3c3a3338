/*
 * Runs the in-game perk store, a panel parented in front of the main camera that shows three rows
 * of upgradable items as button planes. Awake registers it with MainSettingsController and hides
 * it. Each OnEnable rebuilds the buttons and keeps the pause GUI paused, and CloseStore destroys
 * them, unpauses and hides it again. Each PowerUpButton passes its row and index to ApplyAction,
 * which charges the player's storeScore, spawns the bought action and refreshes that button.
 * Escape and Tab close the store, as does a released left click once closeOnClick is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;
using AssemblyCSharp;

[System.Serializable]
public class PowerUpStore : MonoBehaviour
{
    public Localization localization;
    public Texture2D[] perLevelIcons;
    public Texture2D[] typesIcons;
    public Item[] firstRow;
    public Item[] secondRow;
    public Item[] thirdRow;
    /// <summary>
    /// Built in Awake from the three Item arrays in row order, so Rows[r][n] is the item behind
    /// button (r, n).
    /// </summary>
    public UnityScript.Lang.Array Rows = new UnityScript.Lang.Array ();
    public Texture2D helpBG;
    public UnityScript.Lang.Array buttonsGO = new UnityScript.Lang.Array();
    public float xShift;
    public float yShift;
    public float zShift;
    public float xStep;
    public float yStep;
    public Vector3 buttonScale = Vector3.one;
    /// <summary>
    /// Layout cursor moved by BuildMenu and BuildButtons: xNow picks the column for a row and yNow
    /// steps down within it.
    /// </summary>
    float xNow;
    float yNow;
    public GameObject btnPlane;
    GameObject cam;
    dynamic pauseScr;
    public Texture2D lineTex;
    public Material buttonMaterial;
    public Material levelMaterial;
    public Font costFont;
    public GUIStyle powerUpHelpTextStyle;
    dynamic playerScr;
    bool destroyCauseType;
    public bool mouseFollow;
    public bool closeOnClick;
    int row = 0;
    public GameObject pauseGO;
    public int currentActivePerk = -11;
    
    public void Awake()
    {
        GameObject msco  = GameObject.Find("MainSettingsController");
        MainSettingsController mainSetScr = (MainSettingsController)msco.GetComponent(typeof(MainSettingsController));
        GameObject gtc  = mainSetScr.GameplayTypeController;
        GPTypeController gpTypeScr = (GPTypeController)gtc.GetComponent(typeof(GPTypeController));
        mainSetScr.perkStore = gameObject;
        cam = GameObject.FindWithTag("MainCamera");
        transform.position = cam.transform.position;
        transform.rotation = cam.transform.rotation;
        transform.parent = cam.transform;

        // Screens 800 pixels wide or less get the panel 0.7 units ahead of the camera instead of
        // 1.
        if(Screen.width <= 800)
            transform.Translate(Vector3.forward * 0.7f, Space.Self);
        else
            transform.Translate(Vector3.forward * 1, Space.Self);
        StartCoroutine(FindPause());  
        Rows = new UnityScript.Lang.Array(new Item[][]{firstRow, secondRow, thirdRow});
        gameObject.SetActiveRecursively(false);
    }

    public void Start()
    {
        GameObject player = GameObject.FindWithTag("Player");
        playerScr = (PlayerScript)player.GetComponent(typeof(PlayerScript));
        if(destroyCauseType)
            Destroy(gameObject);

        GameObject mscGO  = GameObject.Find("Technical/MainSettingsController");
        MainSettingsController mainSetScr = (MainSettingsController)mscGO.GetComponent(typeof(MainSettingsController));
        powerUpHelpTextStyle.font = mainSetScr.textStyle.font;
        powerUpHelpTextStyle.normal.textColor = mainSetScr.textStyle.normal.textColor;
        powerUpHelpTextStyle.alignment = TextAnchor.MiddleLeft;
        powerUpHelpTextStyle.fontSize = 10;
    }

    /// <summary>
    /// Waits three frames before a mouse release may close the store, so a release right after
    /// opening does not close it at once.
    /// </summary>
    public System.Collections.IEnumerator AbleToClose()
    {
        yield return null;
        yield return null;
        yield return null;
        closeOnClick = true;
    }

    public void OnEnable()
    {
        MainSettingsController mainSetScr = (MainSettingsController)GameObject.Find("MainSettingsController").GetComponent(typeof(MainSettingsController));
        costFont = mainSetScr.textStyle.font;
        // Buttons are rebuilt on every activation because CloseStore destroys them; their icons
        // and costs follow the current Item levels.
        BuildMenu();
        closeOnClick = false;

        // If FindPause has not found the pause script yet, the search is restarted instead of
        // pausing now; Update applies the pause once it is found.
        if((UnityEngine.Object)pauseScr)
            pauseScr.SetPause(true, false);
                
        else
            StartCoroutine(FindPause());
        StartCoroutine(AbleToClose());
    }

    public void Update()
    {
        // Reasserts the pause each frame while the pause script reports it inactive, so the game
        // stays paused while the store is open.
        if((UnityEngine.Object)pauseScr && !(bool)pauseScr.flActive)
            pauseScr.SetPause(true, false);

        SlowTurnToCamera();

        if(mouseFollow)
        {
            // Yaw follows horizontal mouse movement (subtracted) and pitch follows vertical
            // movement (added), while SlowTurnToCamera keeps easing the panel back.
            if(Mathf.Abs(Input.GetAxis("Mouse X")) != 0)
            {

                Quaternion tranRot = transform.localRotation;
                Vector3 temp = tranRot.eulerAngles;

                temp.y = transform.localRotation.eulerAngles.y - Input.GetAxis("Mouse X");
                tranRot.eulerAngles = temp;
                transform.localRotation = tranRot;
            }
         
            if(Mathf.Abs(Input.GetAxis("Mouse Y")) != 0)
            {

                Quaternion tranRot = transform.localRotation;
                Vector3 temp = tranRot.eulerAngles;

                temp.x = transform.localRotation.eulerAngles.x + Input.GetAxis("Mouse Y");
                tranRot.eulerAngles = temp;
                transform.localRotation = tranRot;
            }
        }

        // && binds tighter than ||, so Escape and Tab close the store at any time, while a mouse
        // release closes it only when closeOnClick is set.
        if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown (KeyCode.Tab) || Input.GetKeyUp (KeyCode.Mouse0) && closeOnClick)
            CloseStore();     
    }

    /// <summary>
    /// While the pointer is over the store's own collider, the panel tilts with the mouse and click
    /// releases are ignored; leaving re-enables closing on release.
    /// </summary>
    public void OnMouseEnter()
    {
        mouseFollow = true;
        closeOnClick = false;
    }

    public void OnMouseExit()
    {
        closeOnClick = true;
        mouseFollow = false;
    }
    /// <summary>
    /// Each call slerps Time.fixedDeltaTime * 2 of the remaining turn toward a rotation whose
    /// forward points from the camera to the panel; with a 0.02 fixed step that is 4% per frame.
    /// </summary>
    public void SlowTurnToCamera()
    {
        Quaternion targetRotation = Quaternion.LookRotation(transform.position - cam.transform.position, Vector3.up);
        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.fixedDeltaTime * 2);
    }

    /// <summary>
    /// Lays the rows out as columns. The first starts xShift left of the panel's local x and yShift
    /// above its local y. Each later row moves xStep right and restarts at y = yShift, and row
    /// advances so each button records its array.
    /// </summary>
    public void BuildMenu()
    {
        xNow = transform.localPosition.x - xShift;
        yNow = transform.localPosition.y + yShift;
        BuildButtons(firstRow);
        xNow += xStep;
        yNow = yShift;
        row++;
        BuildButtons(secondRow);
        xNow += xStep;
        yNow = yShift;
        row++;
        BuildButtons(thirdRow);
        row = 0;
        
    }

    /// <summary>
    /// Every item needs at least one action. perLevelIcons needs an entry for every level from 0 up
    /// to action.Length, since fully upgraded items index it with that level.
    /// </summary>
    public void BuildButtons(Item[] items)
    {
        int i = 0;
        foreach(Item item in items)
        {
            GameObject btn = (GameObject)Instantiate(btnPlane, transform.position, transform.rotation);

            btn.transform.localScale = buttonScale;
            btn.transform.parent = transform;
            btn.transform.rotation = transform.rotation;
            Vector3 btnPos = btn.transform.localPosition;
            btnPos.x = xNow;
            btn.transform.localPosition = btnPos;
            btnPos = btn.transform.localPosition;
            btnPos.y = yNow;
            btn.transform.localPosition = btnPos;
            btnPos = btn.transform.localPosition;
            btnPos.z = btn.transform.localPosition.z + zShift;
            btn.transform.localPosition = btnPos;
            // Level strip: a tenth of the button's height, 0.4 below its centre and zShift * 1.5
            // further along z. ApplyAction swaps its icon by finding the child plane_z(Clone); the
            // cost plane is renamed textCost so the two lookups stay apart.
            GameObject levelPlane = (GameObject)Instantiate(btnPlane, btn.transform.position, btn.transform.rotation);

            levelPlane.transform.localScale = buttonScale;
            Vector3 levelScale = levelPlane.transform.localScale;
            levelScale.y = levelPlane.transform.localScale.y / 10;
            levelPlane.transform.localScale = levelScale;
            levelPlane.transform.parent = btn.transform;

            Vector3 levelPos = levelPlane.transform.localPosition;
            levelPos.y = levelPlane.transform.localPosition.y - 0.4f;
            levelPlane.transform.localPosition = levelPos;

            levelPlane.renderer.material = levelMaterial;
            levelPlane.renderer.material.mainTexture = perLevelIcons[item.level];

            levelPos = levelPlane.transform.localPosition;
            levelPos.z = levelPlane.transform.localPosition.z + zShift * 1.5f;
            levelPlane.transform.localPosition = levelPos;
            yNow = yNow - yStep;

            
            // The BoxCollider lets the button receive the mouse events PowerUpButton handles, and
            // row and number tie it back to Rows for ApplyAction.
            btn.AddComponent(typeof(BoxCollider));
            btn.renderer.material = buttonMaterial;
            btn.AddComponent(typeof(PowerUpButton));
            PowerUpButton clbtnScript = (PowerUpButton)btn.GetComponent(typeof(PowerUpButton));
            clbtnScript.row = row;
            clbtnScript.number = i;
            clbtnScript.powerUpStore = (PowerUpStore)GetComponent(typeof(PowerUpStore));
            dynamic bonus;
            bonus = null;

            // Once fully upgraded the last action's bonus is shown. With 3 actions, level 3 reads
            // action[2].
            if(item.level < item.action.Length)
                bonus = (BonusScript)item.action[item.level].GetComponent(typeof(BonusScript));
            else
                bonus = (BonusScript)item.action[item.action.Length -1].GetComponent(typeof(BonusScript));

            if((UnityEngine.Object)bonus.icon)
                btn.renderer.material.mainTexture = bonus.icon;
            clbtnScript.indexInLang = bonus.indexInLang;
            clbtnScript.localization = localization;
            clbtnScript.backTex = helpBG;

            // Cost label: a TextMesh on another btnPlane clone named textCost, 0.75 above the
            // button and slightly in front, drawn with costFont's material.
            GameObject costGO = (GameObject)Instantiate(btnPlane, btn.transform.position, btn.transform.rotation);
            costGO.name = "textCost";
            costGO.transform.position = btn.transform.position;
            costGO.transform.rotation = btn.transform.rotation;
            costGO.transform.parent = btn.transform;
            costGO.transform.localScale = buttonScale;
            Vector3 costPos = costGO.transform.localPosition;
            costPos.z = costGO.transform.localPosition.z - 0.1792769f ;
            costGO.transform.localPosition = costPos;
            costPos = costGO.transform.localPosition;
            costPos.y = costGO.transform.localPosition.y + 0.75f;
            costGO.transform.localPosition = costPos;
            costGO.AddComponent(typeof(TextMesh));
            TextMesh cost = (TextMesh)costGO.GetComponent(typeof(TextMesh));
            cost.font = costFont;
            cost.anchor = TextAnchor.UpperCenter;
            costGO.renderer.material = costFont.material;
            // Shows the cost of the next level to buy, or nothing once every action is bought; for
            // example, level 2 of 3 shows action[2]'s scoreCost.
            if(((Item[])Rows[row])[i].level < ((Item[])Rows[row])[i].action.Length)
                 
                cost.text = "" + bonus.scoreCost;
            else
                cost.text = "";
            buttonsGO[buttonsGO.length] = btn;
            i++; 
        }
    }
    public void DestroyButtons()
    {
        foreach(var go in buttonsGO)
        {
            Destroy((UnityEngine.Object)go);
        }
    }

    /// <summary>
    /// Polls up to 10 times, two frames apart (at most 20 frames), for the spawned pause GUI
    /// object, then takes its GamePauseGUI component.
    /// </summary>
    public System.Collections.IEnumerator FindPause()
    {
        
        int i = 0;

        while(i < 10)
        {
            pauseGO = GameObject.Find("GamePauseGUI(Clone)");
            if((bool)pauseGO)
            {
                break;
            }
            yield return null;
            yield return null;
            i++;
        }
        pauseScr = (GamePauseGUI)pauseGO.GetComponent(typeof(GamePauseGUI));
    }

    /// <summary>
    /// Reverses opening: unpauses, removes the buttons, returns TowerStore from perk mode to the
    /// view saved in lastShowStore, and deactivates the panel so the next activation rebuilds it.
    /// </summary>
    public void CloseStore()
    {
        if((UnityEngine.Object)pauseScr)
            pauseScr.SetPause(false, false);

        DestroyButtons();
        GameObject tscGO = GameObject.Find("TowerStore");
        ((TowerStore)tscGO.GetComponent(typeof(TowerStore))).perkStoreMode = false;
        ((TowerStore)tscGO.GetComponent(typeof(TowerStore))).showStore = ((TowerStore)tscGO.GetComponent(typeof(TowerStore))).lastShowStore;
        gameObject.SetActiveRecursively(false);
        
    }

    /// <summary>
    /// Returns false without changes when the item is fully upgraded or storeScore is below the
    /// current level's cost. For example, with 3 actions at level 0, cost 100 and storeScore 250,
    /// storeScore becomes 150, action[0] is spawned and sent AddPerkToPlayer, and level becomes 1.
    /// The button then shows perLevelIcons[1], action[1]'s cost and action[1]'s help text.
    /// </summary>
    public bool ApplyAction(int row,int number,Transform buttonTransform)
    {
        Item currentPU = ((Item[])Rows[row])[number];
        if (currentPU.level < currentPU.action.Length )
        {
            dynamic bonus = (currentPU.action[currentPU.level].GetComponent(typeof(BonusScript)));
            if (playerScr.storeScore >= bonus.scoreCost)
            {
                playerScr.storeScore = playerScr.storeScore - bonus.scoreCost;
                // The spawned action applies itself through AddPerkToPlayer; DontRequireReceiver
                // keeps the call from raising an error when nothing handles it.
                dynamic tmpGO  = Instantiate(currentPU.action[currentPU.level], transform.position, transform.rotation);
                tmpGO.SendMessage("AddPerkToPlayer",SendMessageOptions.DontRequireReceiver);

                currentPU.level += 1;
                dynamic powerUpScr;
                dynamic nextBonus = null;

                // Only when another level remains does the button get the next level's help text.
                // After the last level it keeps the old text, and the cost label is blanked.
                if (currentPU.level < currentPU.action.Length)
                {
                    nextBonus = (currentPU.action[currentPU.level].GetComponent(typeof(BonusScript)));
                    powerUpScr = (PowerUpButton)(buttonTransform.gameObject.GetComponent(typeof(PowerUpButton)));
                    powerUpScr.indexInLang = nextBonus.indexInLang;
                    powerUpScr.ChangeHelp();
                }

                Transform planeTrans = buttonTransform.Find("plane_z(Clone)");
                planeTrans.renderer.material.mainTexture = perLevelIcons[currentPU.level];
                Transform costTrans = buttonTransform.Find("textCost");
                if ((UnityEngine.Object)nextBonus)
                {
                    dynamic costText = (TextMesh)(costTrans.gameObject.GetComponent(typeof(TextMesh)));
                    costText.text = "" + nextBonus.scoreCost;
                }
                else
                    ((TextMesh)costTrans.gameObject.GetComponent((typeof(TextMesh)))).text = "";

                if(row == 2)
                    currentActivePerk = number;
                return true;
            }
            
        }

        return false;
    }
}
