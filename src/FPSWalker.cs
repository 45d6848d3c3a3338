/*
 * Moves a CharacterController each physics step. Input is read only while the previous move
 * touched the ground, so in the air the last direction carries on while gravity lowers the
 * vertical speed each step.
 */
using UnityEngine;

#pragma warning disable CS0109 // Member does not hide an inherited member; new keyword is not required
#pragma warning disable CS0168 // Variable is declared but never used
#pragma warning disable CS0219 // Variable is assigned but its value is never used
#pragma warning disable CS1522 // Empty switch block

[System.Serializable]
[RequireComponent(typeof(CharacterController))]
public class FPSWalker : MonoBehaviour
{
    public float speed;

    public float jumpSpeed;

    public float gravity;

    private Vector3 moveDirection;

    private bool grounded;

    public FPSWalker()
    {
        speed = 6f;
        jumpSpeed = 8f;
        gravity = 20f;
        moveDirection = Vector3.zero;
    }

    public virtual void FixedUpdate()
    {
        if ((bool)grounded)
        {
            moveDirection = new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical"));
            moveDirection = ((Component)this).transform.TransformDirection(moveDirection);
            moveDirection *= speed;
            // Jumping overwrites the vertical speed with jumpSpeed, and gravity is then subtracted
            // in this same step.
            if ((bool)Input.GetButton("Jump")) moveDirection.y = (float)jumpSpeed;
        }

        moveDirection.y = moveDirection.y - gravity * Time.deltaTime;
        var controller = (object)(CharacterController)this.GetComponent(typeof(CharacterController)) as CharacterController;
        if ((bool)controller)
        {
            CollisionFlags flags = controller.Move(moveDirection * Time.deltaTime);
            // Tests the bit that CollisionFlags.Below uses, so grounded is true only when this
            // move hit something underneath.
            grounded = !(((int)flags & 4) == 0);
        }
    }
}
