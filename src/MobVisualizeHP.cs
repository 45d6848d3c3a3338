/*
 * Draws a health bar over a mob in screen space. A fixed-size texture is clipped to a width
 * proportional to the LifeControl's current hit points, measured against the hit points read in
 * Awake.
 */
using UnityEngine;

[System.Serializable]
public class MobVisualizeHP : MonoBehaviour
{
	public Texture textureHP;

	private LifeControl lc;

	public Camera cam;

	public float HPWidth;

	public bool visualiseHP;

	public float pixelsWidthHP;

	public float pixelsHeightHP;

	public Transform shiftFromTransform;

	public Vector3 shiftVisualisationHP;

	public Vector2 shiftOnScreenHP;

	private float coefHP;

	public float maxHP;

	public MobVisualizeHP ()
	{
		this.coefHP = 1.0f;
		this.maxHP = 100.0f;
	}

	public virtual void Awake()
	{
		lc = gameObject.GetComponent(typeof(LifeControl)) as LifeControl;
		cam = GameObject.FindWithTag("MainCamera").camera;
		
		// maxHP is the starting hit points, so the bar starts full; e.g. with a width of 100, hit
		// points falling from 200 to 50 give HPWidth 25.
		maxHP = lc.hitPoints;	
		coefHP = maxHP/pixelsWidthHP;
		
		HPWidth = pixelsWidthHP* lc.hitPoints/maxHP;
	}

	public virtual void OnGUI()
	{


		if (shiftFromTransform) 
		{
			Vector3 pos = cam.WorldToScreenPoint(shiftFromTransform.position + shiftVisualisationHP);
			// The group is only HPWidth wide, so the full-width texture inside is cropped to the
			// remaining share; y is flipped because screen points count from the bottom.
			GUI.BeginGroup(new Rect(pos.x - pixelsWidthHP/2 + shiftOnScreenHP.x, cam.pixelHeight - pos.y - pixelsHeightHP/2 + shiftOnScreenHP.y, HPWidth, Screen.height));

			GUI.DrawTexture(new Rect(0,0,pixelsWidthHP, pixelsHeightHP), textureHP, ScaleMode.ScaleAndCrop);
			GUI.EndGroup();
		}

		// HPWidth is refreshed after drawing, so the new width shows on the next repaint.
		if (Event.current.type == EventType.Repaint) 
			HPWidth = pixelsWidthHP* lc.hitPoints/maxHP;
	}
}
