/// <summary>
/// Serializable named array of item slots, each holding its own objects.
/// </summary>
[System.Serializable]
public class ItemsBase
{
	public string name;

	public ItemsSlot[] slot;
}
