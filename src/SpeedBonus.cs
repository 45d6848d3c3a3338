/// <summary>
/// Empty component: its constructor and Main do nothing.
/// </summary>
[System.Serializable]
public class SpeedBonus : UnityEngine.MonoBehaviour
{
    public SpeedBonus()
    {
    }
    
    public virtual void Main()
    {
    }
}
