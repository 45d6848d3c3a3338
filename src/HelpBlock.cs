/*
 * Serializable record holding an image, text, an index and coefficients.
 */
using UnityEngine;
[System.Serializable] public class HelpBlock {
	public Texture2D image;
	public string text;
	public int indexInLang;
	public Vector2 imageSizeCoeffs;
}
