/*
 * Holds a plot GameObject reference; its Start, Update and OnDestroy do nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class StartGameEnd : MonoBehaviour
{
	public GameObject plot;

	public StartGameEnd()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void OnDestroy()
	{
	}
}
