/*
 * Shakes a three-joint arm chain by moving its end target out along a direction and back, solving
 * the joints with JointCalculations.ThreeNodesSolve every LateUpdate. Shake starts a cycle and
 * sets the coordinate space the offset is expressed in. LateUpdate grows the offset step by step,
 * reverses at the distance limit, optionally freezes there until StopShaking, and ends when it is
 * back near zero. While the inventory's ActiveGunIndex is 0, the chain is instead posed at a fixed
 * free-hands point computed in Start.
 */
using UnityEngine;
using System;

[System.Serializable]
public class ShakeHandsSettings 
{
	public float distance;
	public float speed;
	public Vector3 vectorDirection;
	public float mistake;
	public bool hold;
	
	public ShakeHandsSettings()
	{
	}
}

[System.Serializable]
public class ShakeHands : MonoBehaviour 
{
	/// <summary>
	/// Marks the start of a shake cycle, written by Shake.
	/// </summary>
	public float attackTime;
	
	public bool hold;
	public int holdCoef; //to have the possibility to switch off holding mode
	
	public Transform nodeRoot;
	public Transform nodeOne;
	public Transform nodeLast;
	public bool overAnimation;
	
	public float distance;
	public float speed;
	public Vector3 vectorDirection;
	public float mistake;
	
	#region to drop weapon
	public Transform freeHandsCoordSpace;
	public Vector3 vectorFreeMoving;
	public Vector3 vectorHandRotation;
	
	private Vector3 positionFreeHands;
	private Vector3 rotationFreeHands;
	#endregion
	
	private float dtMax;
	private float dtMin;
	private float dt;
	private Transform coordSpace;
	
	/// <summary>
	/// The sign is the travel direction: negative moves out along -vectorDirection, positive moves
	/// back.
	/// </summary>
	private float directionCoef;
	/// <summary>
	/// Accumulated offset of the end target from nodeLast, in coordSpace directions.
	/// </summary>
	private Vector3 vector;
	private Vector3 delta;
	private Transform[] nodes;
	private bool shake;
	private float shakeTime;
	private float deltaScalar;
	
	private GameObject player;
	private InventoryScript inventoryScript;
	
	public ShakeHands()
	{
		holdCoef = 1;
		overAnimation = true;
		vectorDirection = Vector3.zero;
		mistake = 0.1f;
		
		vectorFreeMoving = Vector3.zero;
		vectorHandRotation = Vector3.zero;
		
		dtMax = 0.03f;
		dtMin = 0.000001f;
		directionCoef = 1.0f;
		vector = Vector3.zero;
		delta = Vector3.zero;
		nodes = new Transform[3];
		shakeTime = -1.0f;
	}
	
	public virtual void Awake()
	{
		player = GameObject.FindWithTag("Player");
		inventoryScript = player.GetComponent("InventoryScript") as InventoryScript;
	}
	
	public virtual void Start()
	{
		vectorDirection = vectorDirection.normalized;
		// The step time is clamped, so a slow frame moves at most speed * 0.03 per step.
		dt = Mathf.Clamp(Time.deltaTime, dtMin, dtMax);
		deltaScalar = speed * dt;
		
		// The solver gets the nodes only when all three are assigned.
		if(nodeRoot != null && nodeOne != null && nodeLast != null)
		{
			nodes[0] = nodeRoot;
			nodes[1] = nodeOne;
			nodes[2] = nodeLast;
		}
		
		// The free-hands point is stored in freeHandsCoordSpace's local space, so it follows that
		// transform as it moves.
		positionFreeHands = freeHandsCoordSpace.InverseTransformPoint(nodeLast.position + nodes[2].TransformDirection(vectorFreeMoving));
		rotationFreeHands = nodes[2].localRotation.eulerAngles + vectorHandRotation;
	}
	
	public virtual void LateUpdate()
	{
		if(inventoryScript != null)
		{
			if(inventoryScript.ActiveGunIndex != 0)
			{
			if(shake)
			{
				// Returning and within one step of zero ends the cycle; any remainder below one
				// step stays in vector for the next cycle.
				if(vector.sqrMagnitude <= deltaScalar*deltaScalar && directionCoef > 0)
				{
					shake = false;
					holdCoef = 1;
				}
				else if(vector.sqrMagnitude > (distance*distance) && directionCoef < 0)  
				{
					directionCoef = -directionCoef;
					if(hold)
					holdCoef = 0;
				}
				
				dt = Mathf.Clamp(Time.deltaTime, dtMin, dtMax);
				deltaScalar = speed * dt;
				// Example: speed 2 and a frame of 0.05 s clamp to dt 0.03, a step of 0.06; with
				// distance 0.2 the turn happens after four steps at 0.24.
				delta = vectorDirection * directionCoef * deltaScalar;
				vector = vector + (delta * holdCoef);
				
				if(nodeRoot != null && nodeOne != null && nodeLast != null)
				JointCalculations.ThreeNodesSolve(nodes, nodeLast.position + coordSpace.TransformDirection(vector));  
			}
			}
			else
			{
				// Runs every frame while ActiveGunIndex is 0, overriding the animated pose because
				// LateUpdate comes after animation.
				JointCalculations.ThreeNodesSolve(nodes, freeHandsCoordSpace.TransformPoint(positionFreeHands));
				Quaternion handRotation = nodes[2].localRotation;
				handRotation.eulerAngles = rotationFreeHands;
				nodes[2].localRotation = handRotation;
			}
		}
	}
	
	public virtual void SetShake(bool _val)
	{
		shake = _val;
	}
	
	public virtual void StopShaking()
	{
		holdCoef = 1;
	}

	public virtual void Shake(Transform space)
	{
		shakeTime = Time.time;
		// coordSpace is set only here, and the shaking branch uses it to turn vector into a world
		// offset.
		coordSpace = space;
		shake = true;
		dt = Mathf.Clamp(Time.deltaTime, dtMin, dtMax);
		deltaScalar = speed * dt;
		// A new cycle always starts moving out, even if called during a return.
		if(directionCoef > 0)
		{
			directionCoef = -directionCoef;
		}
	}
}
