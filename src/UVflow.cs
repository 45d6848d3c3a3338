/*
 * Scrolls a mesh's texture coordinates every frame by xFlow and yFlow UV units per second,
 * optionally slowing each flow to zero. Start copies the UVs, applies the static offsets and
 * rescales the inspector values, and Update shifts the copy and writes it back to the mesh.
 */
using UnityEngine;
using System;

[System.Serializable]
public class UVflow : MonoBehaviour
{
	public Vector2[] uvs;
	public Mesh mesh;
	
	public float xFlow;
	public float yFlow;
	public float xOffset;
	public float yOffset;
	
	public bool SlowDamping;
	public float SlowDampingSpeedX;
	public float SlowDampingSpeedY;
	
	public UVflow()
	{
	}
	
	public virtual void Start()
	{
		mesh = ((MeshFilter)GetComponent(typeof(MeshFilter))).mesh;
		uvs = mesh.uv;
		
		for(int i = 0; i < uvs.Length; i ++)
		{
			// xOffset is added to v and yOffset to u.
			uvs[i].y += xOffset;
			uvs[i].x += yOffset;
		}
		
		// Inspector flows are scaled down, so xFlow 1 scrolls 0.1 UV units per second; damping
		// speeds are divided by 100.
		xFlow /= 10;
		yFlow /= 10;
		
		SlowDampingSpeedX/= 100;
		SlowDampingSpeedY/= 100;
	}
	
	public virtual void Update()
	{
		if(SlowDamping){
			// Damping is applied per frame, not per second.
			xFlow = Mathf.MoveTowards(xFlow, 0, Mathf.Abs(SlowDampingSpeedX));
			yFlow = Mathf.MoveTowards(yFlow, 0, Mathf.Abs(SlowDampingSpeedY));	
		}
		
		// Damping brings each flow to rest at zero and is stopped once that flow reaches it.
		if(xFlow == 0) SlowDampingSpeedX = 0;
		if(yFlow == 0) SlowDampingSpeedY = 0;
		
		for(int i = 0; i < uvs.Length; i ++)
		{
			uvs[i].y += yFlow*Time.deltaTime; 
			uvs[i].x += xFlow*Time.deltaTime; 
		}
		
		// The shifted array has to be assigned back for the mesh to change.
		mesh.uv = uvs;
	}
}
