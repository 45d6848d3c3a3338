/// <summary>
/// Hit overlays shown once the player's hit points fall to remainedHP or below (GUIScript): they
/// appear at alpha and fade out over disappearDeltaTimer seconds.
/// </summary>
[System.Serializable]
public class HitScreenSet
{
	public HitScreen[] hitScreens = new HitScreen[0];
	public float alpha = 1;
	public float disappearDeltaTimer = 1;
	public float remainedHP;
}
