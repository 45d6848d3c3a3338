/*
 * Added to the player, it pushes the CharacterController against the player's moveDirection every
 * frame and removes itself after activityTime seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BonusMoveInvert : MonoBehaviour {

    CharacterController controller;
    public float activityTime;
    private PlayerScript playerScript;
    public IEnumerator Start()
    {
        controller = GetComponent(typeof(CharacterController)) as CharacterController;
        playerScript=gameObject.GetComponent(typeof(PlayerScript)) as PlayerScript;
        yield return new WaitForSeconds(activityTime);
        Destroy(this);
    }
    public void Update()
    {
        
        // Only x and z are reversed and doubled, so a moveDirection of (1, 0, 3) gives (-2, 0,
        // -6), and y is always zero.
        Vector3 dir = new Vector3(-playerScript.moveDirection.x*2,0,-playerScript.moveDirection.z*2);
        controller.Move(dir * Time.deltaTime);
    }

}
