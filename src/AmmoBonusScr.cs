/// <summary>
/// Ammo pickup that refills one ammo type in the player's InventoryScript when the player enters
/// its trigger. Awake caches the player and inventory. It may remove a late-spawned pickup, then
/// lifts the pickup one unit. OnTriggerEnter calls Pick, which adds AmmoValue up to the cap, plays
/// pickSound, destroys the pickup and resets the GUI gun display.
/// </summary>
[System.Serializable]
[UnityEngine.RequireComponent(typeof(UnityEngine.Rigidbody))]
[UnityEngine.RequireComponent(typeof(BonusBahaviourLifetime))]
public class AmmoBonusScr : UnityEngine.MonoBehaviour
{
    private UnityEngine.Transform player;
    private InventoryScript inv;
    private PlayerScript playerScript;
    public int AmmoValue;
    /// <summary>
    /// Index into the inventory's Ammo, MaxAmmo and MaxAmmoCount arrays, selecting which ammo type
    /// this pickup refills.
    /// </summary>
    public int type;
    public UnityEngine.AudioClip pickSound;
    
    public AmmoBonusScr()
    {
    }
    
    public virtual void Awake()
    {
        UnityEngine.GameObject playerObject = UnityEngine.GameObject.FindWithTag("Player");
        if(playerObject != null)
            this.player = playerObject.transform;
        if(this.player != null)
        {
            this.inv = (InventoryScript)this.player.gameObject.GetComponent(typeof(InventoryScript));
            this.playerScript = (PlayerScript)this.player.gameObject.GetComponent(typeof(PlayerScript));
            // Pickups that exist within the first second after level load skip the checks below,
            // so they stay whatever the stock or crowding.
            if(UnityEngine.Time.timeSinceLevelLoad > 1f)
            {
                // For example, with MaxAmmo 50 a late pickup is removed once ammo reaches 40.
                if(this.inv.Ammo[this.type] >= this.inv.MaxAmmo[this.type] * 0.8f)
                    UnityEngine.Object.Destroy(this.gameObject);
                UnityEngine.Collider[] nearby = UnityEngine.Physics.OverlapSphere(this.transform.position, 40, 65536);
                if(nearby.Length > 4)
                    UnityEngine.Object.Destroy(this.gameObject);
            }
            UnityEngine.Vector3 raisedPosition = this.transform.position;
            raisedPosition.y = this.transform.position.y + 1f;
            this.transform.position = raisedPosition;
        }
    }
    
    public virtual void Pick()
    {
        UnityEngine.Transform guiTransform = UnityEngine.GameObject.Find("GUI").transform;
        GUIScript guiScript = (GUIScript)guiTransform.gameObject.GetComponent(typeof(GUIScript));
        object maxAmmo = null;
        object newAmmo = null;
        if(Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.inv.Ammo[this.type], this.inv.MaxAmmoCount[this.type]) == false)
        {
            newAmmo = this.inv.Ammo[this.type] + this.AmmoValue;
            maxAmmo = this.inv.MaxAmmoCount[this.type];
            // Example: ammo 45, AmmoValue 20 and cap 50 give 65, clamped to 50.
            this.inv.Ammo[this.type] = UnityEngine.Mathf.Clamp(Boo.Lang.Runtime.RuntimeServices.UnboxInt32(newAmmo), 0, Boo.Lang.Runtime.RuntimeServices.UnboxInt32(maxAmmo));
            this.gameObject.AddComponent(typeof(UnityEngine.AudioSource));
            UnityEngine.AudioSource.PlayClipAtPoint(this.pickSound, this.transform.position);
            UnityEngine.Object.Destroy(this.gameObject);
        }
        // Runs whether or not ammo was added.
        guiScript.ResetGun();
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
