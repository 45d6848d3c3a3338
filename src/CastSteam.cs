/*
 * Two serializable settings holders: Measure carries energy, size and emission ranges plus scale,
 * growth and forward-velocity values with defaults, and Customize holds one flag per group, all on
 * by default.
 */
using UnityEngine;

[System.Serializable]

public class Measure
	{public float minEnergy;
	 public float maxEnergy;
	 public float minSize;
	 public float maxSize;
	 public float minEmission;
	 public float maxEmission;
	 public float scale;
	 public float sizeGrow;
	 public float forwardVelocity;

	public Measure()
	{minEnergy = 0.9f;
    maxEnergy = 1.0f;
    minSize = 0.1f;
    maxSize = 0.5f;
    minEmission = 50.0f;
    maxEmission = 100.0f;
    scale = 2.0f;
    sizeGrow = 1.0f;
    forwardVelocity = 1.0f;
	}
}

[System.Serializable]
public class Customize
	{public bool energy;
	 public bool size;
	 public bool emission;
	 public bool sizeGrow;
	 public bool lengthScale;

	public Customize()
	{energy = true;
	 size = true;
	 emission = true;
	 sizeGrow = true;
	 lengthScale = true;
	}
}
