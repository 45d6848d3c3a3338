/*
 * Advances the game's state flow, either at Awake or on the player's first entry into its trigger.
 * Pick either jumps straight to awc[stateIndex] or sends Exit to the current state object and its
 * children.
 */
using Boo.Lang.Runtime;
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class TriggerNextState : MonoBehaviour
{
	public bool directChangeState;

	public int stateIndex;

	public bool changeStateOnAwake;

	public TriggerNextState()
	{
		this.changeStateOnAwake = true;
	}

	public virtual void Awake()
	{
		if (this.changeStateOnAwake)
		{
			this.Pick();
		}
	}

	public virtual void Pick()
	{
		StatesFlow sFlow = MainSettingsController.registry.statesFlow;
		if (this.directChangeState)
		{
			sFlow.DirectChangeState(sFlow.awc[this.stateIndex], this.stateIndex);
		}
		else
		{
			MonoBehaviour.print(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(sFlow.currentState.name, " "), (object)sFlow.currentStateIndex), " "), (object)sFlow.awc.Length), "++"));
			GameObject cs = sFlow.currentState;
			cs.BroadcastMessage("Exit");
		}
	}

	public virtual void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.CompareTag("Player") && !this.changeStateOnAwake)
		{
			// Removing the collider keeps the trigger from firing a second time.
			UnityEngine.Object.Destroy(this.GetComponent(typeof(Collider)));
			this.Pick();
		}
	}

	public virtual void Main()
	{
	}
}
