/*
 * Logs once at start the vertex and submesh counts of its MeshFilter's shared mesh; it logs
 * nothing if either is absent.
 */
using System;
using UnityEngine;

[Serializable]
public class GetMeshInfo : MonoBehaviour
{
	void Start () 
	{
		Mesh  meah = null;
		MeshFilter mf = GetComponent(typeof(MeshFilter)) as MeshFilter;
		if (mf != null) 
		{
			meah = mf.sharedMesh;
			if (meah != null) 
			{
				print("Vertices count = " + meah.vertexCount + ",\nSubmeshes count = " + meah.subMeshCount);
			}
		}
	}
}
