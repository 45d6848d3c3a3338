using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps at most a limit of registered effect objects (shells, gibs, decals) alive: when one more
/// comes, the oldest still alive is destroyed. MainSettingsController sets the limit by detail
/// level; SetLimit() goes back to the limit set in the inspector.
/// </summary>
[Serializable]
public class ObjectAmountController : MonoBehaviour
{
	public int defaultLimit = 30;

	public int limit;

	private bool limitSet;

	private List<GameObject> queue = new List<GameObject>();

	public virtual void Awake()
	{
		if (!limitSet) limit = defaultLimit;
	}

	public virtual IEnumerator AddToQueue(GameObject obj)
	{
		queue.Add(obj);
		Trim();
		yield break;
	}

	public virtual void SetLimit()
	{
		SetLimit(defaultLimit);
	}

	public virtual void SetLimit(int newLimit)
	{
		limit = newLimit;
		limitSet = true;
		Trim();
	}

	/// <summary>
	/// Forgets the objects destroyed elsewhere, then destroys the oldest until the limit holds.
	/// </summary>
	public virtual void Trim()
	{
		queue.RemoveAll(o => o == null);
		while (queue.Count > limit && queue.Count > 0)
		{
			Destroy(queue[0]);
			queue.RemoveAt(0);
		}
	}
}
