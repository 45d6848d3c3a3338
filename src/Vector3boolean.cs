/// <summary>
/// Serializable holder of three independent bool flags named x, y and z.
/// </summary>
[System.Serializable]
public class Vector3boolean
{
	public bool x;
	public bool y;
	public bool z;

	public Vector3boolean(bool x, bool y, bool z)
	{
		this.x = x;
		this.y = y;
		this.z = z;
	}
}
