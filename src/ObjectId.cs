/*
 * Serializable pair of a layer number and a tag, set by its constructor.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ObjectId {
	public int layer;
	public String tag;
	public ObjectId(int layer, String tag ) {
		this.layer = layer;
		this.tag = tag;
	}
}
