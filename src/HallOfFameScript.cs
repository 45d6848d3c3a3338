/*
 * Serializable records pairing player names with score text, grouped into arrays per gameplay
 * type.
 */
using System;
using UnityEngine;

[Serializable]
public class Achievement
{
	public string playerName;
	public string scores;
}
[Serializable]
public class AchievementList
{
	public GPType gameplayType;

	[HideInInspector]
	public string gameplayTypeLocalized;

	public Achievement[] achievement;
}
