/*
 * Spawns mob prefabs at respawn points, one per tick of a repeating invoke. CueuedStart looks up
 * scene helpers and chooses respawn points when none are assigned: from the four side lists, from
 * a queue in the settings registry, or from clamped random subsets of the spiral, center and
 * building points. It then starts StartGenerate, which calls Generating every pause seconds.
 * Generating either walks mobTypes once in order or cycles through the types round by round. When
 * it is done, it reports to the nextState component and disables itself, which cancels the invoke.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class MobGenerator : MonoBehaviour
{
    /// <summary>
    /// Independent generators start themselves in Start, skip the start-up waits, and skip the
    /// nextState reporting when spawning ends.
    /// </summary>
    public bool independentGenerate;

    public string description;

    public bool AttackPointSpirals;

    public GenPointsClampSettings spiralsClamp;

    public bool AttackPointBuildings;

    public GenPointsClampSettings buildingsClamp;

    public bool AttackPointCenter;

    public GenPointsClampSettings centerClamp;

    public float WaitBeforeGen = 2f;

    public float pause = 1f;

    public Transform[] TypesOfMobs;

    /// <summary>
    /// Awake makes mobCount refer to this same array; each entry sets how many rounds the matching
    /// mobTypes entry spawns in.
    /// </summary>
    public int[] CountOfTypes;

    public Transform[] mobTypes;

    public int[] mobCount;

    public float dispersion = 3f;

    public bool manualSet;

    public Transform[] Respawns;

    private Array mobs = new Array();

    private int i;

    private int typesLength;

    private int mobCounter;

    public bool AttackPointUp;

    public bool AttackPointLeft;

    public bool AttackPointRight;

    public bool AttackPointDown;

    private Array respArray = new Array();

    /// <summary>
    /// Current round number in the non-manual mode, starting at 0.
    /// </summary>
    private int count;

    /// <summary>
    /// Index of the next mobTypes entry to consider.
    /// </summary>
    private int type;

    public MemManagementScr MemManagement;

    public GameObject apearanceEffect;

    public bool exit;

    /// <summary>
    /// Largest entry of mobCount, which is the number of rounds GoToNext runs before it sets exit.
    /// </summary>
    public int maxCount;

    /// <summary>
    /// Advanced before each spawn, so the first spawn uses index 1, or 0 when there is only one
    /// point.
    /// </summary>
    private int respForGen;

    private nextState currentState;

    private Transform GG;

    public bool dontCheckPlayerCollision;

    public virtual void Start()
    {
        if (independentGenerate) {
            StartCoroutine(CueuedStart());
        }
    }

    /// <summary>
    /// Awake runs before Start, so mobTypes and mobCount refer to the inspector arrays by the time
    /// CueuedStart reads them.
    /// </summary>
    public virtual void Awake()
    {
        mobTypes = TypesOfMobs;
        mobCount = CountOfTypes;
        if (independentGenerate) {
            gameObject.AddComponent(typeof(FixPosition));
        }
    }

    public virtual System.Collections.IEnumerator CueuedStart()
    {
        // Expects scene objects named MemoryManagement and GenPoints and one tagged Player.
        MemManagement = (MemManagementScr) (GameObject.Find("MemoryManagement").GetComponent(typeof(MemManagementScr)) as MemManagementScr);
        GG = GameObject.FindWithTag("Player").transform;
        mobs = mobCount;
        // Non-independent generators wait one second here and WaitBeforeGen more in StartGenerate.
        if (!independentGenerate) {
            yield return new WaitForSeconds(1f);
        }
        // With no counts, the generator reports itself finished to nextState at once and disables
        // without spawning.
        if (mobCount.Length == 0) {
            currentState = (nextState) (gameObject.GetComponent(typeof(nextState)) as nextState);
            currentState.GenetatorsFinished = currentState.GenetatorsFinished + 1;
            currentState.CheckGenetatedAllMobs();
            currentState.CheckGenALL();
            enabled = false;
            yield break;
        }
        GenPoints gp = (GenPoints) (GameObject.Find("GenPoints").GetComponent(typeof(GenPoints)) as GenPoints);
        // Points are chosen only when none were assigned. Side flags come first; e.g. Left with
        // Down gives the left points followed by the down points. Otherwise the first queued list
        // in the registry is taken, and Shift removes it. Failing both, ClampedArr appends
        // subsets.
        if (Respawns.Length == 0) {
            if (AttackPointLeft || (AttackPointRight || (AttackPointUp || AttackPointDown))) {
                if (AttackPointLeft) {
                    respArray = (Array) gp.genPointsLeft;
                }
                if (AttackPointRight) {
                    respArray = respArray.Concat(gp.genPointsRight);
                }
                if (AttackPointUp) {
                    respArray = respArray.Concat(gp.genPointsUp);
                }
                if (AttackPointDown) {
                    respArray = respArray.Concat(gp.genPointsDown);
                }
            } else if (MainSettingsController.registry.nextStateGPs.length != 0) {
                respArray = MainSettingsController.registry.nextStateGPs[0] as Array;
                MainSettingsController.registry.nextStateGPs.Shift();
            } else {
                if (AttackPointSpirals) {
                    // Each yield waits for ClampedArr to finish, because it appends to respArray
                    // itself; Respawns is built only after all three have run.
                    yield return StartCoroutine(ClampedArr(spiralsClamp, (Array) gp.genPointsSpirals));
                }
                if (AttackPointCenter) {
                    yield return StartCoroutine(ClampedArr(centerClamp, (Array) gp.genPointsCenter));
                }
                if (AttackPointBuildings) {
                    yield return StartCoroutine(ClampedArr(buildingsClamp, (Array) gp.genPointsBuildings));
                }
            }
            Respawns = (Transform[]) respArray.ToBuiltin(typeof(Transform));
        }
        // FindMaxElement reads arr[0], which the empty-count exit above makes valid.
        maxCount = FindMaxElement(mobCount);
        if (!(bool)apearanceEffect) {
            apearanceEffect = ((MainSettingsController) (GameObject.Find("Technical/MainSettingsController").GetComponent(typeof(MainSettingsController)))).mobApearEffect;
        }
        currentState = (nextState) (gameObject.GetComponent(typeof(nextState)) as nextState);
        StartCoroutine(StartGenerate());
    }

    /// <summary>
    /// Appends a subset of genPointsArray to respArray. With clamping, the bound is first limited
    /// to the list length, then points are drawn one per frame, each removed from gpaCopy so it is
    /// not drawn twice. Without clamping, the whole list is appended.
    /// </summary>
    public virtual System.Collections.IEnumerator ClampedArr(GenPointsClampSettings clampSettings, Array genPointsArray)
    {
        int randInt = default(int);
        int i = default(int);
        int rand = default(int);
        Array retArr = new Array();
        Array gpaCopy = genPointsArray;
        if (clampSettings.clamp) {
            if (clampSettings.random) {
                clampSettings.randomMaxGenPoints = Mathf.Clamp(clampSettings.randomMaxGenPoints, 0, genPointsArray.length);
                // Integer Range excludes its upper bound: min 2 and max 5 give 2, 3 or 4 points.
                randInt = UnityEngine.Random.Range(clampSettings.randomMinGenPoints, clampSettings.randomMaxGenPoints);
                for (i = 0; i < randInt; i++) {
                    yield return null;
                    // With 4 points left, Range(0, 3) yields index 0, 1 or 2.
                    rand = UnityEngine.Random.Range(0, gpaCopy.length - 1);
                    retArr.Push(gpaCopy[rand]);
                    gpaCopy.RemoveAt(rand);
                }
            } else {
                // e.g. 6 requested from 4 available is limited to 4.
                clampSettings.fixedNumberClamp = Mathf.Clamp(clampSettings.fixedNumberClamp, 0, genPointsArray.length);
                for (i = 0; i < clampSettings.fixedNumberClamp; i++) {
                    yield return null;
                    rand = UnityEngine.Random.Range(0, gpaCopy.length - 1);
                    retArr.Push(gpaCopy[rand]);
                    gpaCopy.RemoveAt(rand);
                }
            }
        } else {
            retArr = genPointsArray;
        }
        respArray = respArray.Concat(retArr);
    }

    /// <summary>
    /// InvokeRepeating with delay 0 calls Generating at once and then every pause seconds until
    /// CancelInvoke runs in OnDisable or GenerateOneMob.
    /// </summary>
    public virtual System.Collections.IEnumerator StartGenerate()
    {
        if (!independentGenerate) {
            yield return new WaitForSeconds(WaitBeforeGen);
        }
        mobCounter = 0;
        InvokeRepeating("Generating", (float) 0, pause);
    }

    public virtual void Generating()
    {
        // The test is strict, so a count equal to the limit still spawns; a skipped tick makes no
        // progress.
        if (MemManagement.AliveMobsOnScene > MemManagement.maxMobsOnScene) {
            return;
        }
        // Manual mode spawns each mobTypes entry once, in order, one per tick, and finishes after
        // the last.
        if (manualSet) {
            StartCoroutine(GenerateOneMob(mobTypes[mobCounter]));
            mobCounter++;
            typesLength = mobTypes.Length;
            if (mobCounter > (typesLength - 1)) {
                if (!independentGenerate) {
                    currentState.GenetatorsFinished = currentState.GenetatorsFinished + 1;
                    currentState.CheckGenetatedAllMobs();
                    currentState.StartCoroutine(currentState.CheckKillAll());
                    currentState.CheckGenALL();
                }
                enabled = false;
            }
        } else {
            GoToNext();
            if ((type > mobCount.Length) && mobCount[type] == 0 && !exit) {
                return;
            } else if (exit) {
                if (!independentGenerate) {
                    currentState.GenetatorsFinished = currentState.GenetatorsFinished + 1;
                    currentState.CheckGenetatedAllMobs();
                    currentState.CheckGenALL();
                    currentState.StartCoroutine(currentState.CheckKillAll());
                }
                enabled = false;
            } else {
                if (type < mobTypes.Length) {
                    StartCoroutine(GenerateOneMob(mobTypes[type]));
                }
                type++;
            }
        }
    }

    /// <summary>
    /// Moves type to the next entry still due this round, where an entry is due while its mobCount
    /// exceeds count. Past the end it wraps to the next round, and after the round equal to
    /// maxCount it sets exit. Example with mobCount {2, 1}: ticks spawn type 0, type 1, then type
    /// 0, then two ticks spawn nothing while the rounds run out, and the next tick sets exit.
    /// </summary>
    public virtual void GoToNext()
    {
        if (type >= mobTypes.Length) {
            type = 0;
            if (count == maxCount) {
                count = 1;
                exit = true;
            }
            count++;
        }
        if (!exit) {
            for (int a = type; a < mobTypes.Length; a++) {
                if ((mobCount[a] > count) && (mobCount[a] != 0)) {
                    return;
                } else {
                    type++;
                }
            }
        }
    }

    public virtual int FindMaxElement(int[] arr)
    {
        int max = arr[0];
        for (int a = 1; a < arr.Length; a++) {
            if (arr[a] > max) {
                max = arr[a];
            }
        }
        return max;
    }

    public virtual System.Collections.IEnumerator GenerateOneMob(Transform Mobtype)
    {
        // Once the player transform is gone, all further spawning stops.
        if (!(bool)GG) {
            CancelInvoke("Generating");
            yield break;
        }
        Transform respawn = null;
        // Tries up to ten respawn points in rotation and stops at the first one more than 10 units
        // from the player (squared distance 100); if all ten are closer, the last one tried is
        // used.
        if (!dontCheckPlayerCollision) {
            for (int attempt = 0; attempt < 10; attempt++) {
                if (respForGen < Respawns.Length) {
                    respForGen++;
                }
                if (respForGen == Respawns.Length) {
                    respForGen = 0;
                }
                respawn = Respawns[respForGen];
                if ((GG.position - Respawns[respForGen].position).sqrMagnitude > 100) {
                    break;
                }
            }
        } else {
            if (respForGen < Respawns.Length) {
                respForGen++;
            }
            if (respForGen == Respawns.Length) {
                respForGen = 0;
            }
            respawn = Respawns[respForGen];
        }
        // Scatters the spawn within a disc of radius dispersion around the point, keeping the
        // point's height.
        Vector2 offset = UnityEngine.Random.insideUnitCircle * dispersion;
        Vector3 spawnPos = new Vector3(offset.x + respawn.position.x, respawn.position.y, offset.y + respawn.position.z);
        if ((bool)apearanceEffect) {
            Instantiate(apearanceEffect, spawnPos, respawn.rotation);
        }
        GameObject tempMob = null;
        // MobScript mobs are cloned from a reference instance held in the registry's
        // mobDataContainers, indexed by the data container's id; the list is grown to fit the id
        // first.
        if ((bool)(MobScript) (Mobtype.GetComponent(typeof(MobScript)))) {
            MobDataContainer tempMDC = (MobDataContainer) ((MobScript) Mobtype.GetComponent(typeof(MobScript))).dataGO.GetComponent(typeof(MobDataContainer));
            if (tempMDC.id >= MainSettingsController.registry.msc.mobDataContainers.length) {
                MainSettingsController.registry.msc.mobDataContainers.length = tempMDC.id + 1;
            }
            // With no entry for that id, a container is created from the data prefab and set up,
            // and one frame passes before the entry is read from the registry.
            if (!RuntimeServices.ToBool(MainSettingsController.registry.msc.mobDataContainers[tempMDC.id])) {
                GameObject tempMDCgeneric = (GameObject) Instantiate(((MobScript) (Mobtype.GetComponent(typeof(MobScript)))).dataGO, Vector3.zero, Quaternion.identity);
                tempMDC = (MobDataContainer) tempMDCgeneric.GetComponent(typeof(MobDataContainer));
                tempMDC.SetMobType(tempMDC.referenceMobPrefab);
                yield return null;
            }
            tempMDC = MainSettingsController.registry.msc.mobDataContainers[tempMDC.id] as MobDataContainer;
            tempMob = (GameObject) Instantiate(tempMDC.referenceMobInstance, spawnPos, respawn.rotation);
            // The reference copy is kept inactive, and so is its clone: the spawned mob is woken.
            tempMob.SetActiveRecursively(true);
        } else {
            tempMob = (GameObject) Instantiate(Mobtype.gameObject, spawnPos, respawn.rotation);
        }
        // Mobs from independent generators have canInstCoins turned off.
        if (independentGenerate) {
            ((LifeControl) (tempMob.GetComponent(typeof(LifeControl)))).canInstCoins = false;
        }
    }

    /// <summary>
    /// Replaces each element with the sum of it and all the elements before it, in place; e.g. {2,
    /// 3, 1} becomes {2, 5, 6}.
    /// </summary>
    public virtual void ArrayToRandomGen(int[] arr)
    {
        int arrLength = arr.Length;
        int k = default(int);
        for (k = 1; k <= arrLength - 1; k++) {
            arr[k] = arr[k - 1] + arr[k];
        }
        Array temp = new Array(arr);
        temp.Unshift(0);
        arr = temp.ToBuiltin(typeof(int)) as int[];
    }

    /// <summary>
    /// Both finish paths end here: the repeating Generating calls stop, and
    /// GenPoints.HighlightGenerators runs on these respawn points with both flags false.
    /// </summary>
    public virtual void OnDisable()
    {
        CancelInvoke("Generating");
        GenPoints gp = (GenPoints) (GameObject.Find("GenPoints").GetComponent(typeof(GenPoints)) as GenPoints);
        gp.StartCoroutine(gp.HighlightGenerators((Array) Respawns, false, false));
    }
}
