/// <summary>
/// The slow area of the slow-near-mob bonus (BonusSlowNearMob's slowmobbingPrefab). It is the mob
/// slower under the name the bonus knows it by: a mob that enters the area has its run speed
/// multiplied and its attack pauses divided by timeShift for TimeToTurnNormal seconds, and is
/// killed as well when kill is set. A permanent area ignores mobs that enter; the bonus then calls
/// SlowMob(mob, speedCoefficient, seconds) itself, e.g. (mob, 0.00001, 1800) to freeze a mob.
/// </summary>
[System.Serializable]
public class md : MobSlower
{
}
