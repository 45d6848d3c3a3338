using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class Logos : MonoBehaviour
{
	public Texture[] images;
	public Rect imgRect;
	private int currentTextureToShow = 0;
	private GameObject bg;
	public float fadeInSpeed = 0;
	public float fadeOutSpeed = 0;
	public float fixSpeed = 0;
	public float pauseInDark = 0;
	public GameObject objectToInstOnDestroy;
	private bool gameJustStart = true;

	public virtual void Awake()
	{
		// More than one second since startup means this is a later scene load, so the logo
		// sequence is dropped and nothing is spawned on destroy.
		if (Time.realtimeSinceStartup > 1)
		{
			gameJustStart = false;
			Destroy(gameObject);
		}
	}

	public virtual void Start()
	{
		bg = transform.Find("blackBG").gameObject;
		bg.active = true;
		// Detached so the black background stays on screen while this object fades images and is
		// finally destroyed.
		bg.transform.parent = null;
		setNextGUITexture();
	}

	public virtual void Update()
	{
		if (Input.GetKeyDown(KeyCode.Mouse0) || Input.GetKeyDown(KeyCode.Escape))
		{
			setNextGUITexture();
		}
	}

	/// <summary>
	/// imgRect is in percent of the screen; dividing by 100 gives GUITexture viewport units.
	/// Example: width 50 on a 16:9 screen gives scale.x 0.28125, and a 512x256 image then gets
	/// scale.y 0.28125*0.5*1.777 = 0.25, keeping the image's aspect ratio.
	/// </summary>
	public virtual void changeGUITexture(Texture texture)
	{
		guiTexture.texture = texture;
		Vector3 position = transform.position;
		position.x = imgRect.x / 100;
		transform.position = position;
		position = transform.position;
		position.y = imgRect.y / 100;
		transform.position = position;
		float wResolution = Screen.width;
		float hResolution = Screen.height;
		float resProp = wResolution / hResolution;
		float w = texture.width;
		float h = texture.height;
		float proportion = h / w;
		Vector3 scale = transform.localScale;
		scale.x = imgRect.width / 100 / resProp;
		transform.localScale = scale;
		scale = transform.localScale;
		scale.y = transform.localScale.x * proportion * resProp;
		transform.localScale = scale;
	}

	/// <summary>
	/// Each step changes alpha by 0.05*speed every 0.04 s, so speed 1 fades fully in about 0.8 s. A
	/// zero speed never ends the loop.
	/// </summary>
	public virtual IEnumerator FadeGUITexture(float fadeIn, float fadeOut, float fix, float inDark, Boo.Lang.ICallable afterfadeFunc)
	{
		int val = 0;
		var startTexture = guiTexture;
		Color startColor = startTexture.color;
		startColor.a = val;
		startTexture.color = startColor;
		yield return new WaitForSeconds(inDark);
		while (guiTexture.color.a < 1)
		{
			float val2 = guiTexture.color.a + 0.05f * fadeIn;
			var inTexture = guiTexture;
			Color inColor = inTexture.color;
			inColor.a = val2;
			inTexture.color = inColor;
			yield return new WaitForSeconds(0.04f);
		}

		// Forced to exactly 1 because the fade-in steps can overshoot.
		int val3 = 1;
		var fullTexture = guiTexture;
		Color fullColor = fullTexture.color;
		fullColor.a = val3;
		fullTexture.color = fullColor;
		yield return new WaitForSeconds(fix);
		while (guiTexture.color.a > 0)
		{
			float val4 = guiTexture.color.a - 0.05f * fadeOut;
			var outTexture = guiTexture;
			Color outColor = outTexture.color;
			outColor.a = val4;
			outTexture.color = outColor;
			yield return new WaitForSeconds(0.04f);
		}

		object[] obj = null;
		afterfadeFunc.Call(obj);
	}

	/// <summary>
	/// Called again from each fade's callback, so images play in order; a click or Escape starts
	/// the next image on top of the running fade.
	/// </summary>
	public virtual void setNextGUITexture()
	{
		if (currentTextureToShow < images.Length)
		{
			changeGUITexture(images[currentTextureToShow]);
			StartCoroutine(FadeGUITexture(fadeInSpeed, fadeOutSpeed, fixSpeed, pauseInDark, (Boo.Lang.ICallable) new CallableAction(this.setNextGUITexture)));
			currentTextureToShow++;
		}
		else
		{
			StartCoroutine(smoothDestroy());
		}
	}

	public virtual void OnGUI()
	{
	}

	/// <summary>
	/// Fades the detached background at the fade-out speed, then removes it and this object.
	/// </summary>
	public virtual IEnumerator smoothDestroy()
	{
		guiTexture.texture = null;
		while (bg.guiTexture.color.a > 0)
		{
			float val = bg.guiTexture.color.a - 0.05f * fadeOutSpeed;
			var bgTexture = bg.guiTexture;
			Color bgColor = bgTexture.color;
			bgColor.a = val;
			bgTexture.color = bgColor;
			yield return new WaitForSeconds(0.04f);
		}

		Destroy(bg);
		Destroy(gameObject);
	}

	public virtual void OnDestroy()
	{
		bool val = true;
		// objectToInstOnDestroy is only spawned when the logos ran at game start.
		if (objectToInstOnDestroy != null && gameJustStart == val)
		{
			Instantiate(objectToInstOnDestroy);
		}
	}
}
