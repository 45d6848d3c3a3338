/// <summary>
/// At start, sets the playback speed of the Animation state named idle to speedController.
/// </summary>
[System.Serializable]
public class animSpeedController : UnityEngine.MonoBehaviour
{
    public float speedController;
    
    public animSpeedController()
    {
    }
    
    public virtual void Start()
    {
        this.animation["idle"].speed = this.speedController;
    }
    
    public virtual void Main()
    {
    }
}
