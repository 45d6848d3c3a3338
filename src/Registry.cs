/*
 * Caches references to the main scene objects in public fields and hands out pseudo-random numbers
 * from precomputed tables. Awake looks up managers and the player by name or tag. Start fills two
 * tables of 300 random values, then one frame later finds the pause GUI, store, main menu buttons
 * and states flow. Both Randomize overloads step one shared cyclic index through these tables, so
 * every call shifts the values later calls get. The tables must be filled before either overload
 * is used.
 */
using UnityEngine;
using System.Collections;

public class Registry : MonoBehaviour {

	public MainSettingsController msc;
	public GameObject currentState;
	public StatesFlow statesFlow;
	public PlayerScript playerScript;
	public AudioManager audioManager;
	public GUIScript gui;
	public TowerStore towerStore;
	public Localization localization;
	
	public int randomCount;
	public int[]  basisRandomArrayInt;
	public int minValueInt;
	public int maxValueInt;
	public float[] basisRandomArrayFloat;
	public int indexInArray=-1;

	public UnityScript.Lang.Array nextStateGPs = new UnityScript.Lang.Array();
	public GPTypeController gptc;
	
	public GameObject player;
	public GamePauseGUI pauseScr;
	public float groundPosY;
	public AssetBase assetBase;
	public float guiScale;
	public BigStore bigStore;
	public CameraScript cam;
	
	public MemManagementScr memoryManagement;
	public GamePauseHead gamePauseElements;
	public GameObject mainMenuItems;
	
	public MainMenuPlay mmPlayScr;
	public MainMenuScores mmScoresScr;
	public float camSmoothness;
	
	public virtual void Awake()	{	
			memoryManagement = GameObject.Find("MemoryManagement").gameObject.GetComponent(typeof(MemManagementScr)) as MemManagementScr;
			// These three values set the table size and the int range; Start reads them when it
			// fills the tables.
			randomCount = 300;
			minValueInt = 0;
			maxValueInt = 1000;
			GameObject msGO = GameObject.Find("Technical/MainSettingsController");
			msc 	= msGO.GetComponent(typeof(MainSettingsController)) as MainSettingsController;
			assetBase = msGO.GetComponent(typeof(AssetBase)) as AssetBase;
			towerStore = GameObject.Find("TowerStore").GetComponent(typeof(TowerStore)) as TowerStore;
			localization = msc.localization;
			player = GameObject.FindWithTag("Player");			
			playerScript = player.GetComponent("PlayerScript")  as PlayerScript;
			GameObject audioManagerGO = (GameObject.Find("AudioManager"));
			audioManager = audioManagerGO.GetComponent(typeof(AudioManager)) as AudioManager;
			towerStore = GameObject.Find("TowerStore").GetComponent(typeof(TowerStore)) as TowerStore ;
			
			gptc 	= msc.GameplayTypeController.GetComponent(typeof(GPTypeController)) as GPTypeController;
			
			cam = GameObject.FindWithTag("MainCamera").gameObject.GetComponent(typeof(CameraScript)) as CameraScript;
			TiltShift scr = cam.GetComponent(typeof(TiltShift)) as TiltShift;
			
			// camSmoothness keeps its default when the camera has no TiltShift.
			if (scr) camSmoothness = scr.smoothness;

	} 
	
	
	public virtual float getGunDamageCoef() {// вызывается из GUI
		return playerScript.gunDamageCoef;// актуально для оружия сделано выбором улучшения-перка
      }

	public virtual IEnumerator Start()	{
		GameObject pauseElementsGO  = GameObject.Find("Technical/Main Camera/PauseMenu").gameObject;
		gamePauseElements=  pauseElementsGO.GetComponent(typeof( GamePauseHead)) as GamePauseHead;
			basisRandomArrayInt = new int[randomCount];
			basisRandomArrayFloat = new float[randomCount];
			
			// Integer Random.Range excludes its upper bound, so the +1 lets 1000 appear; the float
			// entries lie in 0..0.999999.
			for (int i=0; i<randomCount; i++)						{	basisRandomArrayInt[i]=Random.Range(minValueInt, maxValueInt+1) ;
																		basisRandomArrayFloat[i]=Random.Range(0, 0.999999f) ;	}
			
			pauseScr = GameObject.Find("GamePauseGUI(Clone)").GetComponent(typeof( GamePauseGUI)) as GamePauseGUI;
			bigStore = msc.bigStore.GetComponent(typeof(BigStore)) as BigStore;
			// The menu lookups and the states lookup run one frame after the tables are filled.
			yield return null;
			for (int i=0; i<mainMenuItems.transform.childCount; i++)	
			{	GameObject child;              
				child = mainMenuItems.transform.GetChild(i).gameObject;
				// Children are matched by exact name; a child that is not found leaves its field
				// unset.
				if (child.name ==  "mainmenu_play") mmPlayScr = child.GetComponent(typeof( MainMenuPlay)) as MainMenuPlay;
				if (child.name == "mainmenu_Scores") mmScoresScr = child.GetComponent(typeof( MainMenuScores)) as MainMenuScores;	
			}
					
			statesFlow = GameObject.Find("GameStates").gameObject.GetComponent(typeof(StatesFlow)) as StatesFlow;
	}
	public virtual int Randomize (int min, int max)
	{ int basisNumber;	
		if (min > max)	{ int tm = min; min = max; max=tm; } 
		// The index moves before the read and wraps from 299 back to 0, so the first call reads
		// entry 0.
		indexInArray += 1;	
		if (indexInArray >= randomCount) 
			indexInArray = 0;
		int min0 =  minValueInt;
		int max0 = maxValueInt;
				
		int x = basisRandomArrayInt[indexInArray];

		float x0 = x; float a1 = max; float a0=min; float xo1=max0; float xo0=min0; 
		// Maps the table value from 0..1000 onto min..max and adds 0.5 before the cast: min 0, max
		// 10 and entry 437 give 4.37+0.5=4.87, which becomes 4; entry 1000 gives 10.
		basisNumber = (int)(x0*(a1-a0)/(xo1-xo0) + a0 + 0.5f);
		return basisNumber;
	}
	/// <summary>
	/// The int overload picks one of equal slices of min..max, then a fraction from the float table
	/// places the value inside it. That overload advances the index too, so each call uses two slots.
	/// </summary>
	public virtual float Randomize (float min, float max)
	{ float basisNumber;	
		if (min > max)	{ float tm = min; min = max; max=tm; } 
		indexInArray+=1;	

		if (indexInArray >= randomCount) 
			indexInArray = 0;
		// The integer parts choose the slice, and the fractional parts are kept to rebuild the
		// exact bounds.
		int  minCorrected= (int)min;
		int maxCorrected = (int)max;
		// This call moves the index on once more and reads its int entry there; the float entry
		// below is read at that same slot.
		int randNumberInt	=   Randomize(minCorrected, maxCorrected);;								
		min=min-minCorrected;
		max = max - maxCorrected;											

		// The span is cut into maxCorrected-minCorrected+1 equal slices: min 2.5 and max 4.5 give
		// three slices of 2/3, and int result 3 with fraction 0.5 gives 2.5+(1+0.5)*2/3=3.5.
		// Dividing by 0.999999 stretches the fraction to 0..1, so the top slice ends at max.
		float randNumberFloat =  ((float)minCorrected + min) + ((float)(randNumberInt - minCorrected) + basisRandomArrayFloat[indexInArray]/(0.999999f)) * (((float)maxCorrected + max) - ((float)minCorrected + min)) / (float)(maxCorrected - minCorrected + 1);
		basisNumber = randNumberFloat;
		return basisNumber;
	}
}
