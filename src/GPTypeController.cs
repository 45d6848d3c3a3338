/*
 * Scene component holding game-wide settings in public fields (difficulty, per-difficulty
 * settings, gameplay type, scene indices, bonus timing, save folder name) and reading a purchase
 * link from disk.
 */
using UnityEngine;

[System.Serializable]
public class GPTypeController : MonoBehaviour
{
	public Difficulity difficulity;
	public GameObject afterStateStore;
	public DifficulitySettings[] difficulitySettings;
	public GPType GameplayType;

	public GameObject GameStates;
	public bool redBlood;
	public bool load;
	public int startSceneIndex;
	public float lastBonusGenTime;
	public float bonusGenPause;
	public bool nextSceneSave;
	public int targetSceneIndex;
	public bool showCredits;
	public GameObject hitParticles;
	public bool playMenuLoadMode;
	public int targetLoadScene;
	public bool demoMode;
	public string saveFolderName = "IAmWeapon";

	/// <summary>
	/// Returns element 0 of the array built from BuyGameURL.k under Application.dataPath, cast to
	/// string.
	/// </summary>
	public virtual string getBuyGameURL(){
		var lines = nz.FileToArray(Application.dataPath+"/BuyGameURL.k");
		return (string)lines[0];
	}

	public virtual void Main(){
	}
}
