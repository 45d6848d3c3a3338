/// <summary>
/// Serializable named slot holding an array of Unity game object references.
/// </summary>
[System.Serializable]
public class ItemsSlot
{
	public string name;

	public UnityEngine.GameObject[] item;
}
