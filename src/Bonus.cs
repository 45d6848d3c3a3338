/*
 * Spawns one bonus prefab two units below this object, chosen by weighted chance. Set turns the
 * per-bonus percentages into cumulative bounds with ProbToRate, and GenBonus either spawns the
 * first bonus outright or calls Inst to roll for one.
 */
using UnityEngine;

[System.Serializable]
public class Bonus : MonoBehaviour {
	//masiivs
	public GameObject [] bonuses;
	public int [] Probs;
	
	private System.Object RatedProbs;
	
	public UnityScript.Lang.Array bonusesProbs = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array bonus = new UnityScript.Lang.Array();
	
	Vector3 pos;
	
	// Use this for initialization
	void Start () {Set();}
	
	public void Set(){
		if(Probs!=null){bonusesProbs = Probs;}
		if(bonuses!=null){bonus = bonuses;}
		//вероятность бонуса
		//сумма вероятностей должна быть равна 100!
		//rated probabilities-приведенные к определённому стандарту вероятности
        
		 RatedProbs = bonusesProbs; RatedProbs = ProbToRate(bonusesProbs.ToBuiltin(typeof(int)) as int[]);
	}
	
	public void GenBonus(){
		pos = transform.position;
		
		if(bonus.length==0){return;}
		
		// When the first probability is exactly 100, the first bonus always spawns and the roll is
		// skipped.
		if(object.Equals(bonusesProbs[0], 100)){pos.y = pos.y -2; Instantiate((Object)bonus[0], pos, Quaternion.identity);}
		else {Inst();}
	}
	
	public void Inst(){
		Vector3 pos = transform.position; pos.y = pos.y -2;
		
		/*
		* Бонус, обеспечивающий случайное значение
		*/
		
		int j;
		var randChance = Random.Range(0, 100);
		
		if( RatedProbs != null){
			int[] rated = (int[])RatedProbs;
			j = 0;
			while( j < rated.Length-1){
				// Bonus j owns the range (rated[j], rated[j+1]]; with rated [0,20,50,100], a roll
				// of 35 picks j = 1.
				if(randChance > rated[j] && randChance<=rated[j+1]){
					Instantiate((Object)bonus[j], pos, Quaternion.identity);
					break;
				}
			j++;
			}
		}
		
	}
	
	public int [] ProbToRate(int []arr){
		// Обеспечивает случайный выбор бонуса в зависимости от вероятности данного бонуса
        
		if(arr.Length!=0)
		{	
			// Running total in place: [20,30,50] becomes [20,50,100], and Unshift then adds the
			// leading 0.
			for(var i = 1; i<arr.Length; i++){
				arr[i] = (arr[i-1] + arr[i]);
			}
		}
        
        UnityScript.Lang.Array temp = new UnityScript.Lang.Array();
		foreach (var item in arr)
			temp.Add(item);
		temp.Unshift(0);
		arr = temp.ToBuiltin(typeof(int)) as int[];
		temp.Clear();
        return arr;
	}

}
