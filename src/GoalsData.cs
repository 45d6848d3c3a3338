using System;

/// <summary>
/// The range of one goal of a wave (time, damage, accuracy, towers, deaths, souls) that BigStore
/// scores: a value at minGoalsData counts as fully achieved, one at maxGoalsData as not at all,
/// and a fully achieved goal is worth scoreForMaxAchieve.
/// </summary>
[Serializable]
public class GoalsData
{
	public float minGoalsData;
	public float maxGoalsData;
	public float scoreForMaxAchieve;
}
