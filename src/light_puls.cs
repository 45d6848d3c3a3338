/*
 * Pulses the attached light's intensity between 0 and 0.4 on a cosine with a period of ten times
 * duration.
 */
using UnityEngine;

[System.Serializable]
public class light_puls : MonoBehaviour
{
	public float duration;
	
	public light_puls()
	{
		duration = 1.0f;
	}

	public virtual void Update (){
		float pCurVal = (Time.time/duration)*0.2f*Mathf.PI;
		float fOutp = (0.2f*(Mathf.Cos(pCurVal))+0.2f);
		light.intensity = fOutp;	
	}
}
