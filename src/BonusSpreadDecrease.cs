/*
 * Pickup that lowers the player's gun spread and shows a "Spread Decreased!" message when the
 * player enters its trigger. OnTriggerEnter removes the box collider so the pickup fires only
 * once, then starts Pick. Pick removes the lifetime, rotation and renderer components, so the
 * object stays alive but unseen while the coroutine runs. With OnTime set, Pick waits
 * OnTimeActivityTime seconds and calls DecreaseGunsSpread again with false before destroying the
 * object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BonusSpreadDecrease : MonoBehaviour {

	public bool OnTime;
	public float OnTimeActivityTime;

	public float SpreadDecreaseValue;

	public BonusSpreadDecrease()
	{
		OnTimeActivityTime = 5;
		SpreadDecreaseValue = 1.5f;
	}

	public void Start()
	{
		Vector3 pos = transform.position;
		pos.y += 1;
		transform.position = pos;
	}

	public IEnumerator Pick()
	{
		Transform player = GameObject.FindWithTag("Player").transform;
		PlayerScript playerScript = (PlayerScript)player.gameObject.GetComponent(typeof(PlayerScript));

		Destroy((BonusBahaviourLifetime)GetComponent(typeof(BonusBahaviourLifetime)));
		Destroy((BonusBehaviourRotation)GetComponent(typeof(BonusBehaviourRotation)));
		Destroy(gameObject.renderer);

		Transform GUI_element = GameObject.Find("GUI").transform;
		GUIScript GUI_Scr = (GUIScript)GUI_element.gameObject.GetComponent(typeof(GUIScript));

		// The true flag goes with the pickup call, and the false flag with the call after the
		// timed wait; without OnTime, only the true call is made.
		playerScript.DecreaseGunsSpread(SpreadDecreaseValue, true);
		GUI_Scr.Message ("Spread Decreased!");

		if(OnTime)
		{
			yield return new WaitForSeconds (OnTimeActivityTime);
			playerScript.DecreaseGunsSpread (SpreadDecreaseValue, false);
			Destroy(gameObject);
		}
		else
			Destroy (gameObject);
	}

	public void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.CompareTag("Player"))
		{
			Destroy(GetComponent<BoxCollider>());
			StartCoroutine(Pick());
		}
	}
}
