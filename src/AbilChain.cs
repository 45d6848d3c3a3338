/*
 * Serializable holder pairing ability parameters with abort and next-ability listeners.
 */
using Boo.Lang.Runtime;
using System;
using UnityEngine;

[Serializable]
public class AbilChain
{
	public AbilParams @params;

	public Listener abortListener;

	public Listener nextAbilListener;

	public AbilChain()
	{
	}
}
