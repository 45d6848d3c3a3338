/// <summary>
/// Serializable named group of store buttons with a stored content height.
/// </summary>
[System.Serializable]
public class BSItemList
{
	public string name;

	public BigStoreButton[] button;

	public float buttonsContentHeight;
}
