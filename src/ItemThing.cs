/// <summary>
/// Serializable item reference by slot and index, plus bone placement offsets.
/// </summary>
[System.Serializable]
public class ItemThing
{
	public int itemsBaseSlot;

	public int indexInSlot;

	public string playerParentBone;

	public UnityEngine.Vector3 positionShift;

	public UnityEngine.Vector3 rotation;
}
