/*
 * Lets the player destroy a tower from a trigger attached as the tower's child. Entering the
 * trigger enlarges it and arms the Q key, and leaving undoes both. While armed, OnGUI draws a hint
 * at the tower's editorGUIPlace child. Pressing Q credits the player and then sends Death to the
 * tower.
 */
using Boo.Lang.Runtime;
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class TowerEditor : MonoBehaviour
{
	private GameObject tower;

	private bool on;

	private Camera cam;

	public GUIStyle textStyle;

	private Transform egp;

	public virtual void Start()
	{
		this.gameObject.layer = 23;
		// The parent object is treated as the tower, so this component must sit on its child.
		this.tower = this.transform.parent.gameObject;
		this.cam = (GameObject.FindWithTag("MainCamera").GetComponent(typeof(Camera)) as Camera);
		this.textStyle = MainSettingsController.registry.msc.textStyle;
		this.egp = this.tower.transform.Find("editorGUIPlace");
	}

	public virtual void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.CompareTag("Player"))
		{
			this.on = true;
			this.transform.localScale = this.transform.localScale * 1.5f;
		}
	}

	public virtual void OnTriggerExit(Collider col)
	{
		if (col.gameObject.CompareTag("Player"))
		{
			this.on = false;
			this.transform.localScale = this.transform.localScale / 1.5f;
		}
	}

	public virtual void Update()
	{
		if (!this.on)
		{
			return;
		}
		if (Input.GetKeyDown(KeyCode.Q))
		{
			PlayerScript playerScr = MainSettingsController.registry.playerScript;
			// Counts the tower as destroyed and pays out scoreCost divided by sellTowerDevider,
			// truncated: 300 with a divider of 2 gives 150.
			playerScr.goalsData[playerScr.goalDestroyedTowersInd] += 1;
			TowerScript towerScr = (TowerScript)this.tower.GetComponent(typeof(TowerScript));
			MonoBehaviour.print(towerScr.scoreCost);
			playerScr.AddScore((int)((float)towerScr.scoreCost / MainSettingsController.registry.towerStore.sellTowerDevider));
			this.tower.SendMessage("Death");
		}
	}

	public virtual void OnGUI()
	{
		if (!this.on || !this.egp)
		{
			return;
		}
		Vector3 screenPosition = this.cam.WorldToScreenPoint(this.egp.position);
		Vector2 textSize = this.textStyle.CalcSize(new GUIContent(MainSettingsController.registry.localization.GetLangString(366)));
		// The box is 1.3 times the measured text size and is then shifted back by half the extra,
		// which centres it on the label's anchor point. The y value is flipped because screen
		// points count from the bottom.
		Rect posBackground = new Rect(screenPosition.x - textSize.x / 2f, (float)this.cam.pixelHeight - screenPosition.y - textSize.y / 2f, textSize.x * 1.3f, textSize.y * 1.3f);
		posBackground.x -= (textSize.x * 1.3f - textSize.x) / 2f;
		posBackground.y -= (textSize.y * 1.3f - textSize.y) / 2f;
		GUI.Box(posBackground, string.Empty);
		GUI.Label(new Rect(screenPosition.x, (float)this.cam.pixelHeight - screenPosition.y, 0f, 0f), "Q - destroy", this.textStyle);
	}

	public virtual void OnDisable()
	{
		// Clears the armed state so a re-enabled editor starts unarmed.
		this.on = false;
	}

	public virtual void Main()
	{
	}
}
