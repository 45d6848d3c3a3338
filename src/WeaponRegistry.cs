/*
 * Builds a table of launch speeds for whole angles from 1 to 45 degrees that throw a projectile
 * one unit on level ground under g 9.8. getThrowingData adapts one table entry to a given
 * horizontal and vertical distance, returning speed, velocity components and flight time.
 */
using System;
using UnityEngine;

[Serializable]
public class throwingCashData{
	public float speed=0;
	public Vector2 speedProjection=Vector2.zero;
	public float time=0;
	public float sin=0;
	public float cos=0;
}

[Serializable]
public class WeaponRegistry:MonoBehaviour {
	public throwingCashData[] throwingData;
	float distance=1;

	void Awake(){
		throwingData=new throwingCashData[45];
	}

	void Start(){
		int _count=0;
		for (float i = 1; i <= 45; i++){

			// The level-ground range formula gives v² = g·R/sin2θ with R 1; at 45 degrees the
			// speed is sqrt(9.8), about 3.13.
			float _readySpeed=Mathf.Sqrt(9.8f/(Mathf.Sin(2*i* Mathf.Deg2Rad)));

			throwingCashData _data=new throwingCashData();
			_data.speed=Mathf.Sqrt(distance)*_readySpeed;
			_data.cos=Mathf.Cos(i * Mathf.Deg2Rad);
			_data.sin=Mathf.Sin(i * Mathf.Deg2Rad);
			_data.speedProjection.x=_data.speed*_data.cos;
			_data.speedProjection.y=_data.speed*_data.sin;

			throwingData[_count]=_data;
			_count++;
		}
	}

	public virtual throwingCashData getThrowingData(float distanceX, float distanceY, float angle){
		// Angles 1 to 45 map to indices 0 to 44, and fractional angles are truncated.
		int _angle=(int)(angle-1);
		throwingCashData _newCashData=new throwingCashData();
		throwingCashData _takedData=null;
		
		float equation;
		_takedData=throwingData[_angle];
		equation=distanceX/distance;
		_newCashData.cos=_takedData.cos;
		_newCashData.sin=_takedData.sin;
		float speedEquation=_takedData.speed*_takedData.speed*equation;
		// speedEquation is the squared speed for level range distanceX. The extra term solves 1/v²
		// for a target distanceY above the launch point.
		_newCashData.speed=Mathf.Sqrt(1/(-1*distanceY*((2*_newCashData.cos*_newCashData.cos)/(9.8f*distanceX*distanceX))+1/speedEquation));

		_newCashData.speedProjection.x=_newCashData.speed*_newCashData.cos;
		_newCashData.speedProjection.y=_newCashData.speed*_newCashData.sin;
		// Flight time is horizontal distance over the horizontal speed component.
		_newCashData.time=distanceX/_newCashData.speedProjection.x;
		
		return _newCashData;
	}
}
