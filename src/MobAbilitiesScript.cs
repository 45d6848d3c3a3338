/*
 * Runs a mob's abilities one at a time. SetNextAbility picks a random entry of abilities and
 * either activates it at once or polls its activation condition. activateAbility sends Activate to
 * the spawned instance and, after activeTime or a met deactivation condition, hands back to
 * SetNextAbility. Update polls parallel abilities while none is on, and a shared seed lets only
 * the latest pick or activation act after its wait.
 */
using System;
using System.Collections;
using UnityEngine;

public class MobAbilitiesScript : MonoBehaviour
{
    /// <summary>
    /// Captured in Start; abilities is later replaced as entries are popped out and pushed back,
    /// while the parallel, still and event lists are always rebuilt from this array.
    /// </summary>
    private Ability[] defaultAbilities;
    public Ability[] abilities;
    public Ability[] additionalAbilities;

    public String mobGunplaceBone;

    private Ability currentAbility;

    private Transform player;
    private bool abilityOn = false;
    public Hashtable abilsNameIndexHash = new Hashtable();

    public Ability[] parallelAbilsArr;
    /// <summary>
    /// Generation counter bumped by every SetNextAbility and activateAbility call; a coroutine that
    /// captured an older value does nothing when its wait ends.
    /// </summary>
    private int abilsSeed = 0;

    private Ability[] stillAbils;
    private Ability[] eventAbils;

    /// <summary>
    /// True from activation until deactivateCurrentAbil runs; it gates the Deactivate message,
    /// drops a pick that was waiting out chill time, and makes dispatchEvent ignore everything but
    /// Death.
    /// </summary>
    private bool abilIsActive = false;
    /// <summary>
    /// Lets one GotHit response through; cleared when a GotHit ability starts and set again by
    /// fillAbilsArray.
    /// </summary>
    private bool listenGotHit = false;

    public IEnumerator  Start()
    {
        defaultAbilities = abilities;

        player = MainSettingsController.registry.player.transform;

        StartCoroutine(SetNextAbility());

        // Turns on damage-event dispatch in this object's LifeControl if at least one ability
        // activates on GotHit.
        int k = 0;
        while (k < abilities.Length)
        {
            AbilityEvent t = abilities[k].activationListener.@event;
            if (t == AbilityEvent.GotHit)
                ((LifeControl)gameObject.GetComponent(typeof(LifeControl))).dispatchApplyDamageEvent = true;
            k -= -1;
        }
        fillAbilsArray();
        resetParallelAbilsListeners();

        // The first additional ability skips the random pool; activateAbility bumps the seed, so
        // any wait the picker started above no longer acts when it ends.
        if (additionalAbilities != null && additionalAbilities.Length > 0)
        {
            // The second, where there is one, starts five seconds after the first.
            StartCoroutine(activateAbility(additionalAbilities[0]));
            yield return new WaitForSeconds(5.0f);
            if (additionalAbilities.Length > 1)
                StartCoroutine(activateAbility(additionalAbilities[1]));
        }
    }

    /// <summary>
    /// Invalidates pending waits, restores the parallel list, stops both polls, ends the current
    /// ability and waits out its chillTime, then picks a random entry and instantiates it on first
    /// use.
    /// </summary>
    public IEnumerator SetNextAbility()
    {
        abilsSeed = abilsSeed + 1;
        resetParallelAbilsListeners();
        CancelInvoke("listenDeactivationEvent");
        CancelInvoke("listenActivationEvent");
        print("SetNextAbility.deactivateCurrentAbil();");
        deactivateCurrentAbil();
        if ((currentAbility != null) && (currentAbility.abilInst != null))
        {
            print(Time.time + " yield WaitForSeconds(currentAbility.chillTime) " + currentAbility.chillTime);
            yield return new WaitForSeconds(currentAbility.chillTime);
            if (abilIsActive)
                yield break;
        }
        abilityOn = false;
        currentAbility = abilities[(UnityEngine.Random.Range(0, abilities.Length))];
        print("new random abil = " + currentAbility.ability.name);
        if (currentAbility.abilInst == null)
            currentAbility.abilInst = (GameObject) Instantiate(currentAbility.ability, transform.position, Quaternion.identity);
        AbilityEvent e = currentAbility.activationListener.@event;
        int currentSeed = abilsSeed;
        // An event-triggered pick is polled every 0.7 s, at 0, 0.7 and on up to 3.5 s; if nothing
        // activates or re-picks before 4 s, the seed is unchanged and another pick is made.
        if (e != AbilityEvent.Null)
        {
            print(Time.time + "sna. InvokeRepeating(listenActivationEvent, 0, 0.7);");
            InvokeRepeating("listenActivationEvent", 0.0f, 0.7f);
            print("waiting for 4 sec");
            yield return new WaitForSeconds(4.0f);
            if (currentSeed == abilsSeed)
                SNA();
        }
        else
        {
            StartCoroutine(activateAbility(currentAbility));
        }
    }

    /// <summary>
    /// Activates abil as the current ability; it ends after activeTime or on its deactivation
    /// condition, unless a newer pick or activation bumps the seed first.
    /// </summary>
    public IEnumerator activateAbility(Ability abil)
    {
        abilsSeed = abilsSeed + 1;
        deactivateCurrentAbil();
        // The ability run here becomes the current one, so its end deactivates it and not the
        // one the picker was waiting on.
        currentAbility = abil;
        int currentSeed = abilsSeed;
        // Leaving the parallel list stops Update from triggering it again until SetNextAbility
        // rebuilds the list.
        removeAbilFromParallel(abil);
        CancelInvoke("listenActivationEvent");
        if (abil.abilInst == null)
            abil.abilInst = (GameObject) Instantiate(abil.ability, transform.position, Quaternion.identity);
        abil.abilInst.SendMessage("Activate", gameObject);
        abilIsActive = true;
        abilityOn = true;
        // With a positive popTime, the first entry with the same prefab name leaves the random
        // pool and returnToAbilities adds it back later.
        if (abil.popTime > 0)
        {
            int w = 0;

            while (w < abilities.Length)
            {
                if (abil.ability.name == abilities[w].ability.name)
                {
                    UnityScript.Lang.Array arrab = new UnityScript.Lang.Array();
                    arrab = (UnityScript.Lang.Array) abilities;
                    arrab.RemoveAt(w);
                    abilities = (Ability[]) arrab.ToBuiltin(typeof(Ability));
                    StartCoroutine(returnToAbilities(abil.popTime, abil));
                    break;
                }
                w++;
            }
        }
        // This reads the ability being activated.
        // Animation-based abilities end their own run, so no timer or deactivation listener is set
        // here.
        AnimationBasedAbils animationBasedAbilsInterf = (AnimationBasedAbils) abil.abilInst.GetComponent(typeof(AnimationBasedAbils));
        if (animationBasedAbilsInterf && animationBasedAbilsInterf.animationBasedAbil)
            yield break;
        AbilityEvent de = abil.deactivationListener.@event;
        if (de != AbilityEvent.Null)
            InvokeRepeating("listenDeactivationEvent", 0.0f, 0.7f);
        yield return new WaitForSeconds(abil.activeTime);
        // Runs only if no later pick or activation happened during activeTime.
        if (currentSeed == abilsSeed)
        {
            deactivateCurrentAbil();
            SNA();
        }
    }

    /// <summary>
    /// Waits a random time between 0.7 and 1.6 times popTime, such as 7 to 16 s for popTime 10,
    /// then appends abil to the end of abilities.
    /// </summary>
    private IEnumerator returnToAbilities(float delay, Ability abil)
    {
        delay = UnityEngine.Random.Range(delay * 0.7f, delay * 1.6f);
        yield return new WaitForSeconds(delay);
        UnityScript.Lang.Array arr = new UnityScript.Lang.Array();
        arr = (UnityScript.Lang.Array) abilities;
        arr.Push(abil);
        abilities = (Ability[]) arr.ToBuiltin(typeof(Ability));
        fillAbilsArray();
    }

    public void SNA()
    {
        StartCoroutine(SetNextAbility());
    }

    /// <summary>
    /// Repeated calls send nothing more, since abilIsActive is cleared after the first Deactivate.
    /// </summary>
    public void deactivateCurrentAbil()
    {
        if (currentAbility != null)
        {
            if (currentAbility.abilInst && abilIsActive)
            {
                AnimationBasedAbils animationBasedAbilsInterf = (AnimationBasedAbils) currentAbility.abilInst.GetComponent(typeof(AnimationBasedAbils));
                currentAbility.abilInst.SendMessage("Deactivate", true);
                abilIsActive = false;
            }
        }
    }

    public void Update()
    {
        if (!abilityOn)
            listenParallelAbilsEvent();
    }

    /// <summary>
    /// Polled every 0.7 s while the current ability runs; a met deactivation condition starts
    /// SetNextAbility, which ends the ability and cancels this poll.
    /// </summary>
    public void listenDeactivationEvent()
    {
        if (TestEventDispatch(currentAbility.deactivationListener.@event, currentAbility.deactivationListener.triggerValue))
        {
            print("deactivationListener.SetNextAbility");
            StartCoroutine(SetNextAbility());
        }
    }

    /// <summary>
    /// Polled every 0.7 s after an event-triggered pick; a met condition activates the current
    /// ability, and activateAbility cancels this poll.
    /// </summary>
    public void listenActivationEvent()
    {
        if (TestEventDispatch(currentAbility.activationListener.@event, currentAbility.activationListener.triggerValue))
        {
            print("listenActivationEvent.activateAbility");
            StartCoroutine(activateAbility(currentAbility));
        }
    }

    /// <summary>
    /// Called from Update each frame while no ability is on; each parallel ability whose condition
    /// holds is activated and leaves parallelAbilsArr.
    /// </summary>
    public void listenParallelAbilsEvent()
    {
        int m = 0;
        while (m < parallelAbilsArr.Length)
        {
            Ability paralAbil = parallelAbilsArr[m];

            if (TestEventDispatch(paralAbil.activationListener.@event, paralAbil.activationListener.triggerValue))
            {
                print("listenParallelAbilsEvent" + paralAbil.ability.name);
                StartCoroutine(activateAbility(paralAbil));
            }
            m++;
        }
    }

    /// <summary>
    /// Compares squared distances to avoid a square root: value 5 gives 25, so a player 4 units
    /// away (16) passes PlayerRangeLessThan; every other event returns false.
    /// </summary>
    public bool TestEventDispatch(AbilityEvent @event, float value)
    {
        bool test = false;
        switch (@event)
        {
            case AbilityEvent.PlayerRangeLessThan:
                test = (player.position - transform.position).sqrMagnitude < (value * value);
                break;
            case AbilityEvent.PlayerRangeModeThan:
                test = (player.position - transform.position).sqrMagnitude > (value * value);
                break;
        }
        return test;
    }

    public void dispatchEvent(string @event)
    {
        if ((@event != "Death") && (abilIsActive))
            return;
        switch (@event)
        {
            case "GotHit":
                // Every GotHit ability in the pool is started; each activateAbility call
                // deactivates the one before it, so the last match stays active.
                if (listenGotHit)
                {
                    print("GotHit");
                    int n = 0;
                    Ability[] uaa2 = abilities;
                    int n2 = uaa2.Length;
                    while (n < n2)
                    {
                        # region if
                        if (uaa2[n].activationListener.@event == AbilityEvent.GotHit)
                        {
                            listenGotHit = false;
                            StartCoroutine(activateAbility(uaa2[n]));
                        }
                        # endregion
                        n++;
                    }
                }
                break;
            // Sends Deactivate to, then destroys, each spawned instance of the abilities now in
            // the pool.
            case "Death":
                int n3 = 0;
                Ability[] a_m_t = abilities;
                int m_t = a_m_t.Length;
                while (n3 < m_t)
                {
                    if (a_m_t[n3].abilInst != null)
                    {
                        a_m_t[n3].abilInst.SendMessage("Deactivate", true);
                        Destroy(a_m_t[n3].abilInst);
                    }
                    n3++;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Abilities with no activation event go to stillAbils if not parallel-listening and to
    /// eventAbils if they are; then GotHit responses are re-enabled.
    /// </summary>
    public void fillAbilsArray()
    {
        UnityScript.Lang.Array eventAbilArr = new UnityScript.Lang.Array();
        UnityScript.Lang.Array stillAbilArr = new UnityScript.Lang.Array();
        foreach (Ability uab in defaultAbilities)
        {
            # region if
            if (uab.activationListener.@event == AbilityEvent.Null)
            {
                if (!uab.activationListener.parallelListening)
                {
                    stillAbilArr.Push(uab);
                }
                else
                {
                    eventAbilArr.Push(uab);
                }
            }
            # endregion
        }
        eventAbils = (Ability[]) eventAbilArr.ToBuiltin(typeof(Ability));
        stillAbils = (Ability[]) stillAbilArr.ToBuiltin(typeof(Ability));
        listenGotHit = true;
    }

    /// <summary>
    /// Keeps defaultAbilities order: defaults A (parallel, range), B (still) and C (parallel,
    /// range) give [A, C] with A→0 and C→1.
    /// </summary>
    public void resetParallelAbilsListeners()
    {
        UnityScript.Lang.Array arrParall = new UnityScript.Lang.Array();
        int parallelAbilsCount = 0;
        int n = 0;
        while (n < defaultAbilities.Length)
        {
            Ability uab = defaultAbilities[n];
            if (uab.activationListener.parallelListening && (uab.activationListener.@event != AbilityEvent.Null))
            {
                arrParall.push(uab);
                abilsNameIndexHash[uab] = parallelAbilsCount;

                parallelAbilsCount += 1;
            }
            n++;
        }
        parallelAbilsArr = (Ability[]) arrParall.ToBuiltin(typeof(Ability));
    }

    /// <summary>
    /// Removes abil at its stored index, then renumbers the rest so indices match positions again:
    /// removing A from [A, C] leaves [C] with C→0.
    /// </summary>
    public void removeAbilFromParallel(Ability abil)
    {
        if (abilsNameIndexHash.ContainsKey(abil))
        {
            UnityScript.Lang.Array arirPr = new UnityScript.Lang.Array();
            arirPr = (UnityScript.Lang.Array) parallelAbilsArr;
            arirPr.RemoveAt(Boo.Lang.Runtime.RuntimeServices.UnboxInt32(abilsNameIndexHash[abil]));
            abilsNameIndexHash.Remove(abil);
            parallelAbilsArr = (Ability[]) arirPr.ToBuiltin(typeof(Ability));
            int u = 0;
            while (u < parallelAbilsArr.Length)
            {
                abilsNameIndexHash[parallelAbilsArr[u]] = u;
                u++;
            }
        }
    }

    public void OnDestroy()
    {
    }

    public void Main()
    {
    }
}
