/*
 * Serializable data records that pair an ability GameObject with activation and deactivation
 * listeners, each holding an event, trigger value and flag, plus timing values.
 */
using UnityEngine;

[System.Serializable]
public class Listener
{
    public AbilityEvent @event;
    public float triggerValue;
    public bool parallelListening;
};

[System.Serializable]
public class Ability
{
    public GameObject ability;
    public Listener activationListener;
    public Listener deactivationListener;
    public float chillTime, activeTime;
    public GameObject abilInst;
    public float popTime;
}
