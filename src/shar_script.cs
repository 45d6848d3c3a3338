/// <summary>
/// Rolling enemy that chases the player tagged playerTag once it is within viewDistance. It
/// accelerates its Rigidbody toward the player and damages any player- or mob-tagged object it
/// collides with. Update re-evaluates the mode through Think at an interval set by frequency. While
/// in walk mode, Update calls MoveTo every frame.
/// </summary>
[System.Serializable]
public class shar_script : UnityEngine.MonoBehaviour
{
    public float viewDistance;
    public float MaxSpeed;
    public float MaxForce;
    public Mode mode;
    public float attackDamage;
    private UnityEngine.Vector3 force;
    private UnityEngine.Transform player;
    private bool moving;
    private float distanceToEnemy;
    public string playerTag;
    public string mobTag;
    public float frequency;
    private float lastFreqTime;
    
    public shar_script()
    {
        this.viewDistance = 10;
        this.MaxSpeed = 3;
        this.MaxForce = 8;
        this.attackDamage = 100;
        this.playerTag = "Player";
        this.mobTag = "clown1";
    }
    
    public virtual void Awake()
    {
        UnityEngine.GameObject gm = UnityEngine.GameObject.FindWithTag(this.playerTag);
        if(gm != null)
            this.player = gm.transform;
        // Squared once so Think can compare against sqrMagnitude; viewDistance 10 becomes 100.
        this.viewDistance *= this.viewDistance;
    }
    
    public virtual void MoveTo(UnityEngine.Transform target)
    {
        // The pull grows with distance. At 6 units and deltaTime 0.02, velocity gains 0.12 per
        // frame, and the result is then capped at MaxSpeed.
        this.force = (this.player.position - this.transform.position);
        UnityEngine.Rigidbody body = this.transform.gameObject.rigidbody;
        if(body)
        {
            body.velocity += (this.force * UnityEngine.Time.deltaTime);
            body.velocity = UnityEngine.Vector3.ClampMagnitude(body.velocity, this.MaxSpeed);
        }
    }
    
    public virtual void Think()
    {
        if(this.player)
        {
            this.distanceToEnemy = (this.player.position - this.transform.position).sqrMagnitude;
            // Example: with viewDistance 10, a player 8 units away gives 64, which is within 100,
            // so the mode becomes walk.
            if(this.distanceToEnemy <= this.viewDistance)
            {
                this.mode = Mode.walk;
                this.frequency = 1f;
                // A squared distance of 4 means within 2 units, where the ball rethinks ten times
                // a second.
                if(this.distanceToEnemy <= 4)
                    this.frequency = 0.1f;
            }
            else
            {
                this.frequency = 1f;
                this.mode = Mode.idle;
            }
        }
        else
            this.frequency = 100f;
    }
    
    public virtual void Update()
    {
        if(this.player)
        {
            // With frequency at its default of 0, Think runs on the first frame.
            if(UnityEngine.Time.time >= (this.lastFreqTime + this.frequency))
            {
                this.lastFreqTime = UnityEngine.Time.time;
                this.Think();
            }
            if(this.mode == Mode.walk)
                this.MoveTo(this.player);
        }
    }
    
    public virtual void OnCollisionEnter(UnityEngine.Collision col)
    {
        // LifeControl is tried first; PlayerScript takes the damage only when no LifeControl is
        // present.
        if(col.transform.CompareTag(this.playerTag) || col.transform.CompareTag(this.mobTag))
        {
            LifeControl controlScript = null;
            controlScript = col.gameObject.GetComponent("LifeControl") as LifeControl;
            if(controlScript)
                controlScript.ApplyDamage(this.attackDamage);
            else
            {
                PlayerScript playerControlScript = null;
                playerControlScript = col.gameObject.GetComponent("PlayerScript") as PlayerScript;
                if(playerControlScript)
                    playerControlScript.ApplyDamage(this.attackDamage);
            }
        }
    }
    
    public virtual void Main()
    {
    }
}
