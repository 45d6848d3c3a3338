/*
 * Replaces itself with a run of randomly chosen states. On enable it links to the StatesFlow on
 * the object named GameStatesName, turns the weights in statesProbabilities into cumulative bounds
 * and generates the first state. Each later GenState call destroys the previous generated state,
 * picks a new one by weight and makes it the flow's currentState. Once ciclesCount generations are
 * done, the next call goes to ExitCicle, which hands control back to StatesFlow and destroys this
 * object.
 */
using System;

[System.Serializable]
public class UndefinedStateScr : UnityEngine.MonoBehaviour
{
    public UnityEngine.Transform[] statesSet;
    /// <summary>
    /// Weights, one per entry of statesSet, in the same order.
    /// </summary>
    public int[] statesProbabilities;
    public int ciclesCount;
    public int ciclesLoaded;
    public UnityEngine.GameObject currentGenedState;
    StatesFlow statesFlow;

    public string GameStatesName;
    public UndefinedStateScr() => GameStatesName = "GameStates";
    int[] statesProbability;
    public virtual bool IsExitCicle()
    {
        // ciclesLoaded is incremented before this test, so with ciclesCount 3 the first three
        // GenState calls generate and the fourth exits.
        return ciclesLoaded > ciclesCount ? true : false;
    }
    public virtual int[] ProbToRate(int[] arr)
    {
        // Builds running totals in place and adds a leading 0, so [2,3,5] becomes [0,2,5,10] and
        // statesSet entry i owns the range from rate[i] up to rate[i+1]. An empty input returns
        // [0].
        if (arr.Length != 0)
        {
            for (int i = 1; i < arr.Length; i++) arr[i] = arr[i - 1] + arr[i];
        }

        UnityScript.Lang.Array list = new UnityScript.Lang.Array();
        foreach (int prob in arr)
            list.Add(prob);
        list.Unshift(0);
        arr = list.ToBuiltin(typeof(int)) as int[];
        list.Clear();
        return arr;
    }
    public virtual void GenState()
    {
        ciclesLoaded++;

        if (!IsExitCicle())
        {
            if ((bool)currentGenedState)
            {
                UnityEngine.Object.Destroy(currentGenedState);
                UnityEngine.MonoBehaviour.print(Boo.Lang.Runtime.RuntimeServices.op_Addition(ciclesLoaded, " deleting"));
            }

            // Range with ints excludes the upper bound, so randInt runs from 0 to the total weight
            // minus 1. With [0,2,5,10], a value of 4 falls in [2,5) and picks statesSet[1]. With a
            // total of 0, no range matches and nothing is generated.
            int randInt = UnityEngine.Random.Range(0, statesProbability[statesProbability.Length - 1]);

            UnityEngine.MonoBehaviour.print(Boo.Lang.Runtime.RuntimeServices.op_Addition("randInt ", randInt));
            for (int i = 0; i < statesProbability.Length - 1; i++)
            {
                if (randInt >= statesProbability[i] && randInt < statesProbability[i + 1])
                {
                    UnityEngine.MonoBehaviour.print(Boo.Lang.Runtime.RuntimeServices.op_Addition(ciclesLoaded, " instancing"));

                    UnityEngine.GameObject gened = null;
                    gened = UnityEngine.Object.Instantiate(statesSet[i].gameObject, transform.position, transform.rotation) as UnityEngine.GameObject;
                    UnityEngine.MonoBehaviour.print(statesSet[i]);
                    UnityEngine.MonoBehaviour.print(statesSet[i].name);
                    UnityEngine.MonoBehaviour.print(gened);
                    UnityEngine.MonoBehaviour.print(gened.name);
                    currentGenedState = gened;
                    // The first pick runs from OnEnable inside StatesFlow's Instantiate call,
                    // before CheckUndefined marks this object; that marker then stops StatesFlow
                    // from replacing this value.
                    statesFlow.currentState = gened;
                    break;
                }
            }
        }
        else ExitCicle();
    }
    public virtual void ExitCicle()
    {
        // Destroys the generated state, advances the flow to its next awc entry, clears the flow's
        // marker so later states can become current, and then removes this object.
        UnityEngine.Object.Destroy(currentGenedState);
        statesFlow.NextState();
        statesFlow.undefinedStateOnscene = null;
        UnityEngine.Object.Destroy(gameObject);

    }
    public virtual void OnEnable()
    {
        UnityEngine.GameObject gameStatesObj = UnityEngine.GameObject.Find(GameStatesName);
        // statesFlow is set only when an object named GameStatesName exists.
        if ((bool)gameStatesObj) statesFlow = gameStatesObj.GetComponent(typeof(StatesFlow)) as StatesFlow;
        statesProbability = statesProbabilities;
        // A copy is converted because ProbToRate overwrites the array it is given, so the weights
        // in statesProbabilities stay intact and are converted again on each enable.
        statesProbability = statesProbabilities.Clone() as int[];
        statesProbability = ProbToRate(statesProbability);
        GenState();
    }

    public virtual void Main()
    {
    }
}
