/// <summary>
/// The direction of a hit shake per axis (HitRotateObject.signs): plus, minus or random.
/// LifeControl reads x for whichever axis the shake uses.
/// </summary>
[System.Serializable]
public class HitRotateSigns
{
	public signChoice x;
	public signChoice y;
	public signChoice z;
}
