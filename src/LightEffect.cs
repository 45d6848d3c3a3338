using System;

/// <summary>
/// Settings of a muzzle light (ShootingEffect.light): the intensity it flashes with on a shot.
/// </summary>
[Serializable]
public class LightEffect
{
	public ChangeLightIntensity lightIntensity = new ChangeLightIntensity();
}
