/*
 * Serializable data holder grouping a player name, a level image, and difficulty, percent, date
 * and time as strings.
 */
using UnityEngine;

[System.Serializable]
public class LoadData {

	public string playerName;
	public Texture2D levelImg;
	public string difficulity;
	public string percent;
	public string dateString;
	public string timeString;
}
