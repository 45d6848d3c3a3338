/*
 * Steps through a sequence of prefab game states, keeping one instantiated copy at this object's
 * position as currentState and mirroring it into MainSettingsController.registry. A state carrying
 * UndefinedStateScr is recorded in undefinedStateOnscene instead of becoming currentState, so the
 * state it generates stays current until it calls NextState.
 */
using System;

[System.Serializable]
public class StatesFlow : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Ordered state prefabs, indexed by currentStateIndex.
    /// </summary>
    public UnityEngine.GameObject[] awc;
    public int startStateIndex;
    public UnityEngine.GameObject startState;
    public UnityEngine.GameObject undefinedStateOnscene;
    public UnityEngine.GameObject currentState;
    public int currentStateIndex;
    public string GUIName;
    public StatesFlow() => GUIName = "GUI";
    public virtual void Awake()
    {
        // Adds the AudioSource reached through the audio property, with top priority and a
        // panLevel of 0 so the wave sound plays in 2D.
        gameObject.AddComponent(typeof(UnityEngine.AudioSource));
        audio.priority = 0;
        audio.panLevel = (float) 0;
    }
    public virtual void NextState()
    {
        // The index grows even when the method returns early, so a call at the end of awc or with
        // no currentState still moves it on.
        currentStateIndex++;
        if ((bool)currentState && currentStateIndex < awc.Length) UnityEngine.Object.Destroy(currentState);
        else return;
        if (currentStateIndex < awc.Length)
        {
            UnityEngine.GameObject state;
            // A null slot in awc ends the step with the old state already destroyed.
            if ((bool)awc[currentStateIndex]) state = UnityEngine.Object.Instantiate(awc[currentStateIndex], transform.position, transform.rotation) as UnityEngine.GameObject;
            else return;
            CheckUndefined(state);
            if (!(bool)undefinedStateOnscene)
            {
                currentState = state;
                MainSettingsController.registry.currentState = currentState;
            }
        }
    }
    public virtual void DirectChangeState(UnityEngine.GameObject state, int index)
    {
        // Unlike NextState, the current state is kept when the index is already at the last slot
        // of awc; the index comes from the caller and is set last, whatever state was passed.
        if ((bool)currentState && currentStateIndex < awc.Length - 1) UnityEngine.Object.Destroy(currentState);
        UnityEngine.GameObject newState;
        newState = UnityEngine.Object.Instantiate(state, transform.position, transform.rotation) as UnityEngine.GameObject;
        CheckUndefined(newState);
        if (!(bool)undefinedStateOnscene)
        {
            currentState = newState;
            MainSettingsController.registry.currentState = currentState;
        }
        currentStateIndex = index;
    }
    public virtual void CheckUndefined(UnityEngine.GameObject state)
    {
        // Rechecked on every instantiation, so a plain state clears the marker.
        if ((bool)state.GetComponent(typeof(UndefinedStateScr))) undefinedStateOnscene = state;
        else undefinedStateOnscene = null;
    }
    public virtual void PlayNewWaveSound(bool addAfterStateCounter)
    {
        // Plays only when asked and while more states remain, for example with 5 states at indices
        // 0 to 3.
        if (addAfterStateCounter && currentStateIndex < awc.Length - 1)
        {
            audio.clip = MainSettingsController.registry.msc.newWaveSound;
            audio.Play();
        }
    }
    public virtual void Main()
    {
    }
}
