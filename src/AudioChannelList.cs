/*
 * Describes a numbered, named audio channel group with a stored maxCount and a channel array, set
 * through the constructor or setACL.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class AudioChannelList
{
	public int id = -1;
	public string name = string.Empty;
	public int maxCount;
	public bool modifyStatus;
	public Array channels;
	
	public AudioChannelList(string _name, int _id, int _maxCount)
	{
		id = _id;
		name = _name;
		maxCount = _maxCount;
		channels = new Array();
	}
	
	public virtual void setACL(string _name, int _id, int _maxCount)
	{
		id = _id;
		name = _name;
		maxCount = _maxCount;
		// Replaces any existing channels with a new empty array.
		channels = new Array();
	}
}
