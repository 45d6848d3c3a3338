/// <summary>
/// Health pickup that heals the player by HealValue on contact. Awake removes it when the player
/// already has at least three quarters of MaxHP, or when more than four colliders in the layer mask
/// lie within 40 units. It then lifts the kit one unit. Pick heals and destroys the kit only when
/// hit points are below the maximum.
/// </summary>
[System.Serializable]
public class MedKit : UnityEngine.MonoBehaviour
{
    private UnityEngine.Transform player;
    private PlayerScript playerScript;
    public int HealValue;
    public UnityEngine.AudioClip pickSound;
    
    public MedKit()
    {
    }
    
    public virtual void Awake()
    {
        if(UnityEngine.GameObject.FindWithTag("Player"))
        {
            this.player = UnityEngine.GameObject.FindWithTag("Player").transform;
            this.playerScript = (PlayerScript)this.player.gameObject.GetComponent(typeof(PlayerScript));
            // With MaxHP 200, a kit that spawns while the player has 150 or more is removed.
            if(this.playerScript.hitPoints >= (this.playerScript.MaxHP * 0.75f))
                UnityEngine.Object.Destroy(this.gameObject);
            UnityEngine.Collider[] nearby = UnityEngine.Physics.OverlapSphere(this.transform.position, 40, 65536);
            if(nearby.Length > 4)
                UnityEngine.Object.Destroy(this.gameObject);
        }
        // Runs even when no player was found.
        UnityEngine.Vector3 raisedPosition = this.transform.position;
        raisedPosition.y = this.transform.position.y + 1f;
        this.transform.position = raisedPosition;
    }
    
    public virtual void Pick()
    {
        // At full health the kit stays in place to be picked up later.
        if(this.playerScript.hitPoints != this.playerScript.MaxHP)
        {
            this.playerScript.AddHP(this.HealValue);
            this.gameObject.AddComponent(typeof(UnityEngine.AudioSource));
            UnityEngine.AudioSource.PlayClipAtPoint(this.pickSound, this.transform.position);
            UnityEngine.Object.Destroy(this.gameObject);
        }
    }
    
    public virtual void OnTriggerEnter(UnityEngine.Collider col)
    {
        if(col.transform == this.player)
            this.Pick();
    }
    
    public virtual void Main()
    {
    }
}
