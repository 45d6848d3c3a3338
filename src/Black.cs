/*
 * Two particle switches: Black_hole's Main coroutine emits for one second, and Black_invers counts
 * frames in x to turn emission on and later off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Black_hole : MonoBehaviour
{
    void  Update ()
    {
    }
 IEnumerator Main () {
        particleEmitter.emit = true;
        yield return new WaitForSeconds (1);
        particleEmitter.emit = false;
    }
}


[System.Serializable]
public class Black_invers : MonoBehaviour
{
    public float x;
    
    void  Update ()
    {
      
    	// Starting from x = 0, x climbs by 1 per frame to 20, where emission starts. Above 20 it
    	// gains 2 per frame (22, 24, ...), and reaching 50 stops emission. After that x keeps
    	// growing, so neither test matches again.
    	if(x == 20){
    		particleEmitter.emit=true;
    		x+=1;}
    	else
    	x+=1;
    	if(x>20){
    		x+=1;
    	if(x==50)
    		particleEmitter.emit=false;
    	}
    	
        
    }
    void  Main ()
    {
    	x=0;
    	particleEmitter.emit=false;
        
    }
 
}
