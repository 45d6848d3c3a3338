/*
 * A pickup that raises ammo limits. On the player's first touch it increases the entries of the
 * InventoryScript's MaxAmmoCount by percentIncrease percent, then destroys itself.
 */
using UnityEngine;

[System.Serializable]
public class BonusMaxBulletsIncrease : MonoBehaviour {

    public int percentIncrease;
    public void AddPerkToPlayer()
    {
        var player = GameObject.FindWithTag("Player").transform;
        var inventoryScript = player.gameObject.GetComponent(typeof(InventoryScript)) as InventoryScript;
        Destroy(this.GetComponent(typeof(BonusBahaviourLifetime)));
        Destroy(this.GetComponent(typeof(BonusBehaviourRotation)));
        Destroy(gameObject.renderer);
        // The loop starts at index 1, so entry 0 is left unchanged. Integer division rounds down,
        // so at 20% a limit of 50 becomes 60 and a limit of 7 becomes 8.
        for (var i = 1; i < inventoryScript.MaxAmmo.Length; i++) inventoryScript.MaxAmmoCount[i] = (int)inventoryScript.MaxAmmoCount[i] + ((int)inventoryScript.MaxAmmoCount[i] * percentIncrease) / 100;
        Destroy(this.GetComponent(typeof(Collider)));
        Destroy(gameObject);

    }
    public void OnTriggerEnter(Collider col)
    {
        // The pickup is removed after the first touch, so the limits rise only once.
        if (col.gameObject.CompareTag("Player")) AddPerkToPlayer();
    
    }
}
