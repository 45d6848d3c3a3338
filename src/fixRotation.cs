/// <summary>
/// Resets the object's world rotation to identity every frame, overriding any rotation inherited
/// from its parent.
/// </summary>
[System.Serializable]
public class fixRotation : UnityEngine.MonoBehaviour
{
    
    public fixRotation()
    {
    }
    
    public virtual void Update()
    {
        this.transform.rotation = UnityEngine.Quaternion.identity;
    }
    
    public virtual void Main()
    {
    }
}
