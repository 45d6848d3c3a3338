/// <summary>
/// Which particle-emitter values BurningVisual.Fade lets die down when a fire goes out: energy,
/// size, and the chosen components of the random and local velocities.
/// </summary>
[System.Serializable]
public class BurnParametersForCheck
{
	public bool energy;
	public bool size;
	public boolVector3 rndVelocity = new boolVector3(false, false, false);
	public boolVector3 localVelocity = new boolVector3(false, false, false);
}
