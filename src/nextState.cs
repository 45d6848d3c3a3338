/*
 * Runs the end of one game state and the hand-off to the next. Start builds the wave label from
 * the StatesFlow state list and counts the MobGenerator components on this object. In the first
 * two seconds after level load it also picks and highlights spawn points and starts this state's
 * generators. End conditions (a timer, all generators finished, few mobs left, a named mob killed)
 * lead to Exit. For a state with addAfterStateCounter, Exit opens a timed tower-building pause
 * that OnGUI draws and ApplyReadyButton closes; other states go straight on. Both paths end in
 * GoToNexState, which moves StatesFlow on. Spawn points chosen by SetNextWaveGenPoints are cached
 * per generator in the registry and reused by GetNextStateGeneratorPointsArr.
 */
using UnityEngine;
using System.Collections;
using Array = UnityScript.Lang.Array;

[System.Serializable]
public class nextState : MonoBehaviour {
	public Localization localization;
	public int waitingTimeBeforeNextState=4;		//seconds
	
	/// <summary>
	/// End conditions for this state. killAll exits once all generators are done and few mobs
	/// remain, bytimer exits after timeToNextState, KillTheOne waits for one named mob and also
	/// forces killAll on in Start, and byGenAll exits as soon as CheckGenALL finds every generator
	/// finished.
	/// </summary>
	public bool killAll=false;
	public bool bytimer=false;
	public bool KillTheOne=false;
	public bool byGenAll=false;
	
	
	public float timeToNextState=0;					//seconds
	
	
	/// <summary>
	/// CheckKillAll exits once the alive mob count is at or below this, so with 4 the state ends
	/// while up to four mobs still live. Start sets it to 0 for counter or store states.
	/// </summary>
	public int killAllMinus = 4;
	
	
	public GameObject TheOne;
	/// <summary>
	/// When set, GoToNexState jumps straight to this object's state, with SpecificTransitionIndex,
	/// instead of asking StatesFlow for the next one in order.
	/// </summary>
	public Transform SpecificTransition;	//change specific state after this component period
	public int SpecificTransitionIndex;
	
	/// <summary>
	/// Set in Start from the MobGenerator components on this same GameObject. CheckGenetatedAllMobs
	/// compares it with GenetatorsFinished, which this class only reads.
	/// </summary>
	public int GeneratorsCount;		//how much generators there are in this sc
	public int GenetatorsFinished;	//how much geners are ended working
	
	private MemManagementScr MemManagement;		
	
	private StatesFlow statesFlow;
	
	
	public string MemoryManagementName="MemoryManagement";
	
	public string GameStatesName="GameStates";
	
	////mob gen
	public string GeneratorName="Generator";

	/// <summary>
	/// Length in seconds of the tower-building pause. After it, Exit presses the ready button
	/// itself, and OnGUI counts it down.
	/// </summary>
	public float waitAfterStateTime=20f;
	/// <summary>
	/// Marks a state that ends a wave. Start counts these states for the wave label, Exit and
	/// SetNextWaveGenPoints stop their forward scans at the first one, and Exit opens the pause for
	/// it.
	/// </summary>
	public bool addAfterStateCounter=true;
	public bool addAfterStateStore=false;
	public GoalsData[] goalsData;
	
	/// <summary>
	/// Set by ApplyReadyButton so the on-screen button, the E key and the timeout together advance
	/// the state once.
	/// </summary>
	private bool readyButtonPressed=false;
	private float startWaitTime;		//time when Get End text shows
	/// <summary>
	/// Summed in Exit over the generators of the coming states and shown on the between-waves
	/// panel.
	/// </summary>
	private float nextWaveEnemiesCount=0;
	
	public GUIStyle textStyle;
	public GUIStyle buttonStyle;
	
	/// <summary>
	/// Current wave number and total waves shown in wavesStr. Both are worked out once in Start.
	/// </summary>
	private int curentWaveInd = 0;
	private int wavesCount = 0;
	
	private PlayerScript playerScr;
	public bool showLastWaveLabel=false;
	private Texture2D counterPic;
	private Texture2D betweenWavesInfo;
	private Texture2D wavesInfoTex;
	
	private bool lastWave=false;
	public bool exiting=false;
	
	private GameObject jocker;
	
	/// <summary>
	/// Horizontal multiplier for the between-waves panel and ready button. At 1 they sit in place;
	/// at 2 their x is doubled, which pushes them off to the right. Exit slides it toward 1 and
	/// ApplyReadyButton slides it back toward 2.
	/// </summary>
	public float animationKey=0;
	
	/// <summary>
	/// Becomes true only after Exit has set up the pause, so clicks and the E key before then do
	/// nothing.
	/// </summary>
	private bool listenExitButton=false;
	
	/// <summary>
	/// Shared buffer: ClampedArr appends to it, GetGenPoints fills it through ClampedArr, and the
	/// highlight calls read it afterwards. Callers reset it before filling it.
	/// </summary>
	public Array nextStateGenPoints=new Array();
	////Drawing last wave
	public Rect waveRect;
	public string wavesStr;
	private Rect wavesCountRect;
	public bool draw=true;
	public float ololo1=1;
	public float ololo2=1;	
	
	
	/// <summary>
	/// Hover state from the previous OnGUI call, so shooting and the crosshair are switched only
	/// when the cursor enters or leaves the ready button.
	/// </summary>
	private bool lastCursorContainingBTN=false;
	private WeaponScript activeGunWS;
	private Crosshair crosshair_Scr;
	private InventoryScript inv;
	
	/// <summary>
	/// Latched true by CheckGenetatedAllMobs. CheckGenALL and CheckKillAll both need it before they
	/// exit.
	/// </summary>
	public bool allGensCompleted = false;
	
	/// <summary>
	/// The component lookups at the top must finish before the wave scan and the GUI setup, because
	/// both use statesFlow and localization. The coroutine part runs only in the first two seconds
	/// of a level, when there is no earlier Exit to prepare spawn points.
	/// </summary>
	public IEnumerator Start() {
		draw=true;
		playerScr = GameObject.FindWithTag("Player").GetComponent("PlayerScript") as PlayerScript;
		
		// Counter and store states wait for every mob to be dead, not just most of them.
		if(addAfterStateCounter || addAfterStateStore)killAllMinus = 0;
	
		
		
		localization=MainSettingsController.registry.localization;
		
		counterPic=MainSettingsController.registry.assetBase.counterPic;
		
		textStyle=MainSettingsController.registry.msc.textStyle;
		buttonStyle = MainSettingsController.registry.assetBase.readyButtonStyle;
		
		GameObject mm= GameObject.Find(MemoryManagementName);
		if(mm)	MemManagement= mm.GetComponent<MemManagementScr>();
		else 	Debug.LogError("Variable mm is Undefined", transform);
		
		GameObject sf = GameObject.Find(GameStatesName);
		if(sf)	statesFlow = sf.GetComponent<StatesFlow>();
		
		betweenWavesInfo=MainSettingsController.registry.assetBase.betweenWavesInfo;
		wavesInfoTex=MainSettingsController.registry.assetBase.wavesInfoTex;
		
		
		//watch previous state that generating mobs before or not
		int curentWaveInd_amin1 = -1;
		GameObject curentState_amin1 = null;
		StateScr curentStateScr_amin1 = null;
		int currentWave = 1;
		// Walks back from the previous state to the nearest boss state (inclusive) and adds one
		// for each counter state on the way. This counts the waves since the last boss into
		// currentWave, which starts at 1.
		if(statesFlow.currentStateIndex > 0){			
			for(int i = statesFlow.currentStateIndex-1; i >= 0; i--){
				curentState_amin1 = statesFlow.awc[i];
				if (curentState_amin1.GetComponent<nextState>().addAfterStateCounter) currentWave++;
				curentStateScr_amin1 = curentState_amin1.GetComponent<StateScr>();
				if(curentStateScr_amin1.bossState){
					curentWaveInd_amin1 = i;
					break;
				}
			}
		}
		
		
		
		int curentWaveInd_p1 = statesFlow.awc.Length-1;
		GameObject curentState_p1 = null;
		StateScr curentStateScr_p1 = null;
		
		// Continues from the current state up to and including the next boss state, adding the
		// remaining counter states. With states [A counter, B counter, C boss counter] and current
		// index 1, the back scan gives 2 and this scan gives 4.
		for(int j = statesFlow.currentStateIndex; j < statesFlow.awc.Length; j++){
			
			curentState_p1 = statesFlow.awc[j];
			
			if (curentState_p1.GetComponent<nextState>().addAfterStateCounter) currentWave++;
			
			curentStateScr_p1 = curentState_p1.GetComponent<StateScr>();
			if(curentStateScr_p1.bossState){
				curentWaveInd_p1 = j;
				break;
			}
		}
		
		
		// Counts every counter state before the current one, from index 0 and not only since the
		// last boss. For the example above this gives 2, so the label reads "2 / 4".
		curentWaveInd = 1;
		for(int k = 0; k < statesFlow.currentStateIndex; k++){
			GameObject cuurrSt  = statesFlow.awc[k];
			if(cuurrSt.GetComponent<nextState>().addAfterStateCounter)	curentWaveInd++;
		}
		
		wavesCount = currentWave;
		
		wavesStr = localization.GetLangString(158) + curentWaveInd + " / " + wavesCount;
		StartCoroutine(SetGUI());
		
		
		
		// Only generators on this state's own GameObject count toward GeneratorsCount.
		Component[] gensArr = gameObject.GetComponents(typeof(MobGenerator));
		if(gensArr!=null)GeneratorsCount=gensArr.Length;
		
		if(KillTheOne)killAll=true;
			
		
		// Exit is started by name after timeToNextState seconds. The exiting guard inside it stops
		// a second run if another condition has already fired.
		if(bytimer)Invoke("Exit", this.timeToNextState);
		
		inv = GameObject.FindWithTag("Player").GetComponent<InventoryScript>();
		crosshair_Scr = GameObject.Find("XHair").gameObject.GetComponent<Crosshair>();
		
		
		
		
		
		//wave text for view (last wave)
		if(showLastWaveLabel){
			// OnGUI shows the large last-wave text for the two seconds this flag stays true.
			lastWave=true;
			
			yield return new WaitForSeconds(2f);
			
			lastWave=false;
		}
		//////generator points for second navigation tab 
		if(Time.timeSinceLevelLoad <= 2){
			GenPoints gps = GameObject.Find("GenPoints").GetComponent<GenPoints>();
			
			yield return StartCoroutine(SetNextWaveGenPoints());
			yield return StartCoroutine(gps.HighlightAllWaveGenerators());
			
			yield return StartCoroutine(GetNextStateGeneratorPointsArr());
			gps.StartCoroutine(gps.HighlightGenerators(nextStateGenPoints, true, false));
			gameObject.GetComponent<StateScr>().StartCoroutine(gameObject.GetComponent<StateScr>().StartGenerators());
		}
	}
	
	/// <summary>
	/// Places the wave counter in the top-right corner from the measured size of wavesStr.
	/// </summary>
	public IEnumerator SetGUI () {
		yield return null;		//frame delays are needed for text style initialization
		yield return null;
		yield return null;
		
		Vector2 waveTextSize=textStyle.CalcSize(new GUIContent(wavesStr));
		
		// Width and height are the text size scaled by 1.4 and 1.3, and the right edge is kept 0.2
		// of that width from the screen edge. A 100x20 text on a 1920-wide screen gives x 1752, y
		// 13, width 140, height 26.
		waveRect=new Rect(Screen.width-waveTextSize.x*1.2f*1.4f, waveTextSize.y/2*1.3f, waveTextSize.x*1.4f, waveTextSize.y*1.3f);
		wavesCountRect=waveRect;
		// The background texture is drawn 1.4 times taller than the label area, 36.4 in the
		// example.
		wavesCountRect.height= wavesCountRect.height*1.4f;
	}
	
	/// <summary>
	/// Runs once per state. It wipes the current highlights, counts the enemies of the coming wave,
	/// and then either opens the counter-state pause or moves on directly.
	/// </summary>
	public IEnumerator Exit() {
		if(exiting)	yield break;		//for bytimer trigger
		animationKey=2;
		exiting = true;
		
		GenPoints gps = GameObject.Find("GenPoints").GetComponent<GenPoints>();
		yield return StartCoroutine(gps.EraseHighlights());

		// Start of the countdown that OnGUI shows.
		startWaitTime=Time.time;
		
		MainSettingsController msc = MainSettingsController.registry.msc;
		GameObject nextStateGameObject = null;
		
		// Adds up CountOfTypes of every generator from the next state onward, up to and including
		// the first counter state, so the panel shows the whole coming wave.
		for (int i=statesFlow.currentStateIndex+1; i<statesFlow.awc.Length; i++) {
			nextStateGameObject = statesFlow.awc[i];
			
			
			Component[] generatorsArr = nextStateGameObject.GetComponents(typeof(MobGenerator));
			foreach(Component sceC in generatorsArr){
				MobGenerator a = sceC as MobGenerator;
				
				for(int d=0; d<a.CountOfTypes.Length;d++)
					nextWaveEnemiesCount +=a.CountOfTypes[d];
					
			}
			
			if(nextStateGameObject.GetComponent<nextState>().addAfterStateCounter){ 
				break;
			}
		}
		
		// Only the big store is switched on here; goalsData is only checked for being empty.
		if (addAfterStateStore) {
			
			GPTypeController gpTypeController = msc.GameplayTypeController.GetComponent<GPTypeController>();
			
			msc.bigStore.active = true;
			
			if(goalsData.Length==0)	Debug.LogError("you don't set GoalsData in nextState script");
		}
		
		// Set-up for the pause: hide the boss mob, switch the camera and the tower store on, show
		// help and slide the panel in.
		if (addAfterStateCounter) 
		{
			jocker = GameObject.Find("Jocker(boss)");
			if(!jocker)jocker = GameObject.Find("Jocker(boss)(Clone)");
			
			if(jocker && jocker.gameObject.GetComponent<MobAbilitiesScript>())
				jocker.gameObject.GetComponent<MobAbilitiesScript>().StartCoroutine(jocker.gameObject.GetComponent<MobAbilitiesScript>().activateAbility(MainSettingsController.registry.assetBase.hideJockerAbil));
			
			CameraScript cam = GameObject.FindWithTag("MainCamera").gameObject.GetComponent<CameraScript>();
			cam.StartCoroutine(cam.ChangeCModeOnTowerBuilding());
		
			TowerStore store = GameObject.Find("TowerStore").GetComponent<TowerStore>();
			store.StartCoroutine(store.EnableStore(true));
		
			MainSettingsController.registry.msc.StartCoroutine(MainSettingsController.registry.msc.ShowHelp(105));
			
			animationKey=2;
			// Ten steps of 0.11 every 0.05 s take animationKey from 2 to 0.9 in about half a
			// second, after which it is set to exactly 1.
			for (int i=0; i<10; i++) 
			{
				animationKey-=0.11f;
				yield return new WaitForSeconds(0.05f);
			}
			animationKey=1;
			
			//get all oncoming waves gen points in Array for player nav
			yield return StartCoroutine(SetNextWaveGenPoints());
			// The cache from SetNextWaveGenPoints covers every state up to the next counter state,
			// so all coming spawn points are highlighted during the pause.
			yield return StartCoroutine(gps.HighlightAllWaveGenerators());
			
			listenExitButton = true;
			
			// Reuses an existing objective object, or else creates one that destroys itself when
			// tower standing ends.
			GameObject curObj = GameObject.Find("CurrentObjective");
			if (curObj) curObj.gameObject.SendMessage("TowersStandingMode", true);
			else {
				curObj = (GameObject)Instantiate(MainSettingsController.registry.towerStore.standTowerCurrentObjective);
				curObj.GetComponent<ShowMessage>().destroyOnStandTowersEnd=true;
				curObj.gameObject.SendMessage("TowersStandingMode", true);
			}
			
			// The player leaves active mode for the pause; GoToNexState switches it back.
			playerScr.switchActiveMode(false);
			
			
			
			yield return new WaitForSeconds(waitAfterStateTime);
			
			
			// Timeout path. If the player has not pressed ready in waitAfterStateTime seconds, the
			// state advances anyway.
			if(!readyButtonPressed)StartCoroutine(ApplyReadyButton());
		}
		else{
			// Non-counter states get no pause: the next state's points are highlighted and the
			// flow moves on in the same coroutine.
			yield return StartCoroutine(GetNextStateGeneratorPointsArr());
			gps.StartCoroutine(gps.HighlightGenerators(nextStateGenPoints, true, false));
			GoToNexState();
		}
	}
	
	public void Update() {
		// E key alternative to the ready button. It works only during a counter state's pause,
		// after listenExitButton is set, and not while the game is paused.
		if (exiting && addAfterStateCounter && Time.timeScale!=0 && listenExitButton && Input.GetKeyUp(KeyCode.E)) StartCoroutine(ApplyReadyButton());
	}
	
	//nextstate gen points get
	public IEnumerator GetNextStateGeneratorPointsArr () {
		// Collects the spawn points of the state after the current one, or of the current state in
		// the first two seconds of a level, into nextStateGenPoints.
		StatesFlow sf = GameObject.Find("GameStates").GetComponent<StatesFlow>();
		GameObject nextStateName = null;
		//carefully with first wave bug
		if (sf.currentStateIndex + 1 < sf.awc.Length) nextStateName = sf.awc[sf.currentStateIndex+1];
		if(Time.timeSinceLevelLoad <= 2)
			nextStateName = sf.awc[sf.currentStateIndex];
		
		nextStateGenPoints=new Array();
		if (nextStateName != null) {
			nextStateGenPoints= new Array();
			
			Component[] newGeneratorArr = nextStateName.GetComponents(typeof(MobGenerator));
			int gpInd = 0;
			
			for (int i=0; i<newGeneratorArr.Length; i++) {
				
				// Generators with no mob types are skipped here and in SetNextWaveGenPoints, so
				// gpInd counts only the generators that have types. When the cache is filled, its
				// entries are read in order from index 0; they line up with this state's
				// generators when the cache was built starting at this same state.
				if ((newGeneratorArr[i] as MobGenerator).CountOfTypes.Length == 0) continue;
				
				//from the momment memmanager exist
				if(MainSettingsController.registry.nextStateGPs.length > 0)nextStateGenPoints = nextStateGenPoints.Concat(MainSettingsController.registry.nextStateGPs[gpInd++] as Array);
				//only for first wave
				else {
					// With an empty cache, points are picked fresh and appended straight to
					// nextStateGenPoints.
					yield return StartCoroutine(GetGenPoints(newGeneratorArr[i] as MobGenerator));
				}
			}
			
		}
	}
	
	//next waves gen points for nav
	public IEnumerator SetNextWaveGenPoints() {
		// Picks spawn points for every generator from the next state (or the current one at level
		// start) up to the first counter state. Each generator's points are pushed as a separate
		// entry into the registry cache.
		StatesFlow sf = GameObject.Find("GameStates").GetComponent<StatesFlow>();
		// Empties the cache before refilling it, so entries from an earlier state are not mixed
		// in.
		MainSettingsController.registry.nextStateGPs.length = 0;//free 
		int searchBeginIndex = sf.currentStateIndex + 1;
		//on level start the current state is searched too
		if(Time.timeSinceLevelLoad <= 2)searchBeginIndex -= 1;
		
		for(int i = searchBeginIndex; i < sf.awc.Length; i++){
			GameObject currGameState = sf.awc[i];
			Component[] generatorsArr = currGameState.GetComponents(typeof(MobGenerator));
			
			for(int j=0;j<generatorsArr.Length;j++){
				if((generatorsArr[j] as MobGenerator).CountOfTypes.Length==0) continue;
				// Each generator starts from an empty buffer, so every cache entry holds exactly
				// that generator's points.
				nextStateGenPoints = null;
				nextStateGenPoints = new Array();
				yield return StartCoroutine(GetGenPoints(generatorsArr[j] as MobGenerator));
				
				MainSettingsController.registry.nextStateGPs.Push(nextStateGenPoints);
			}
			
			
			// The state with addAfterStateCounter is included, then the scan stops, because the
			// cache covers one wave.
			if(currGameState.GetComponent<nextState>().addAfterStateCounter){
				break;
			}	
		}
		
		
	}
	
	/// <summary>
	/// Appends points from each enabled pool (spirals, centre, buildings), in that order, through
	/// ClampedArr.
	/// </summary>
	public IEnumerator GetGenPoints(MobGenerator mb) {
		GenPoints gps = GameObject.Find("GenPoints").GetComponent<GenPoints>();
			
		// Each ClampedArr call waits a frame per picked point, so this coroutine takes as many
		// frames as there are points picked.
		if (mb.AttackPointSpirals) yield return StartCoroutine(ClampedArr(mb.spiralsClamp ,gps.genPointsSpirals));
		
		if (mb.AttackPointCenter) yield return StartCoroutine(ClampedArr(mb.centerClamp ,gps.genPointsCenter));
		
		if (mb.AttackPointBuildings) yield return StartCoroutine(ClampedArr(mb.buildingsClamp ,gps.genPointsBuildings));
	}
	
	//array cutting for clamping gen points
	public IEnumerator ClampedArr(GenPointsClampSettings clampSettings, Array genPointsArray) {
		int randInt;
		Array newArr = new Array();
		int i;
		//randomise method var
		int prevRandom = -1;
		int rand;
		Array retArr = new Array();
		
		// The callers pass GenPoints' arrays, which become a new Array at the call, so RemoveAt
		// leaves the GenPoints lists as they are.
		Array gpaCopy=genPointsArray;
		
		// Without clamp the whole pool is used. With clamp, points are drawn at random without
		// repeats, either a random count or a fixed count.
		if(clampSettings.clamp){
			if(clampSettings.random){
				
				///random settings corector
				clampSettings.randomMaxGenPoints = Mathf.Clamp(clampSettings.randomMaxGenPoints, 0, genPointsArray.length);
				
				//limited generators count
				//while set only spawn points count
				randInt = Random.Range(clampSettings.randomMinGenPoints, clampSettings.randomMaxGenPoints);
				
				// Random.Range with ints excludes its maximum, so min 1 and max 3 picks 1 or 2
				// points. The maximum is capped at the pool size first, so a draw never runs past
				// the pool.
				for(i=0;i<randInt;i++){
					yield return null;
					rand = Random.Range(0, gpaCopy.length);
					retArr.Push(gpaCopy[rand]);
					gpaCopy.RemoveAt(rand);
				}
			
			}
			else{
				//number clamp settings check
				clampSettings.fixedNumberClamp = Mathf.Clamp(clampSettings.fixedNumberClamp, 0, genPointsArray.length);
				
				// fixedNumberClamp is capped at the pool size, so a pool of 5 with a setting of 8
				// yields all 5 points in random order.
				for (i=0; i<clampSettings.fixedNumberClamp; i++) 
				{
					yield return null;
					rand = Random.Range(0, gpaCopy.length);
					retArr.Push(gpaCopy[rand]);
					gpaCopy.RemoveAt(rand);
				}
			}
		}
		else{
			
			retArr=genPointsArray;
		}
		
		// Appends instead of replacing, so GetGenPoints gathers all enabled pools into one list.
		nextStateGenPoints=nextStateGenPoints.Concat(retArr);
		
	}
	
	public void OnGUI () {
		// Nothing is drawn while the game is paused or after draw is cleared.
		if(Time.timeScale==0 || !draw)return;
		
		if(Time.timeScale!=0 && lastWave){
			////for lastWave label
			int tmptextStyle = textStyle.fontSize;
			
			// The shared style is enlarged and re-aligned only for this label and restored right
			// after, since the other labels use the same style.
			textStyle.fontSize = textStyle.fontSize * 3;
			
			
			TextAnchor tmp2Align = textStyle.alignment;
			textStyle.alignment = TextAnchor.MiddleCenter;
					GUI.Label(new Rect(0, 0, Screen.width, Screen.height/2), localization.GetLangString(159), textStyle);	//LAST WAVE
					
				//align returning
				textStyle.alignment = tmp2Align;
					
				//font size
				textStyle.fontSize = tmptextStyle;
		}
		
		////waves drawing
		GUI.DrawTexture(wavesCountRect, wavesInfoTex);
		// The wave counter is drawn every frame, whatever the state.
		GUI.BeginGroup(waveRect);
		GUI.Label(new Rect(0, 0, waveRect.width, waveRect.height), wavesStr, textStyle);
		GUI.EndGroup();
		
		// Between-waves panel. It is shown only while a counter state is exiting, and its x
		// positions scale with animationKey so it slides in and out.
		if (exiting && addAfterStateCounter && Time.timeScale!=0){		
			TextAnchor tmpAlign = textStyle.alignment;
			textStyle.alignment = TextAnchor.MiddleRight;
		
					
					string waveText = localization.GetLangString(136);//NEW WAVE INFO
					// Measured with " 999 " added so the panel is wide enough for up to three
					// digits of the enemy count.
					Vector2 wvSizeV = textStyle.CalcSize(new GUIContent(waveText+" 999 "))*1.3f;
					
					string waveBtnText = localization.GetLangString(138);
					Vector2 waveBtnSize = buttonStyle.CalcSize(new GUIContent(waveBtnText));
					// The button size is the text size plus 1/200 of the screen width, then scaled
					// by 1.5.
					Vector2 waveButtonScaleFactor = new Vector2(waveBtnSize.x + Screen.width / 200 , waveBtnSize.y + Screen.width / 200 );
					waveButtonScaleFactor.x *= 1.5f;
					waveButtonScaleFactor.y *= 1.5f;


					// The panel is at least as wide as the wave counter and sits right below it,
					// right-aligned with it when animationKey is 1.
					float wvWidthV = wvSizeV.x >= waveRect.width ? wvSizeV.x : waveRect.width;
					float wvHeightV = wvSizeV.y*3;
					Rect wavePosV = new Rect(
					    (waveRect.x + waveRect.width - wvWidthV) * animationKey,
					    (waveRect.y + waveRect.height),
					    wvWidthV,
					    wvHeightV
					    );
					Rect wvRectV = wavePosV;
					    
					GUI.DrawTexture(wvRectV, betweenWavesInfo);
					GUI.BeginGroup(wavePosV);
						float wvLabelsPosHeightV = 0f;
						textStyle.alignment = TextAnchor.MiddleCenter;
						GUI.Label(new Rect(0, 0, wavePosV.width,  wvSizeV.y*1.7f), localization.GetLangString(137), textStyle);//NEW WAVE
						wvLabelsPosHeightV = wvSizeV.y + Screen.width / 200;
						GUI.Label(new Rect(0, wvLabelsPosHeightV, wavePosV.width, wvSizeV.y*1.7f), waveText +" "+ nextWaveEnemiesCount, textStyle);	//NEW WAVE INFO
					GUI.EndGroup();


					// The button takes its font and size from the text style so both read alike.
					buttonStyle.fontSize = textStyle.fontSize;
					buttonStyle.font = textStyle.font;
					TextAnchor tmpAlign2 = buttonStyle.alignment;
					buttonStyle.alignment = TextAnchor.MiddleCenter;
					
					
					Rect readyButtonRect = new Rect(
				    	waveRect.x + waveRect.width - waveButtonScaleFactor.x,
				    	(wvRectV.y + wvRectV.height),
				    	waveButtonScaleFactor.x,
				    	waveButtonScaleFactor.y
				    	);
				    // Slides the button with the panel. At animationKey 2 its x doubles and it
				    // leaves the screen.
				    readyButtonRect.x = readyButtonRect.x * animationKey; 
				    
				    Rect counterRect = new Rect(
				    	wavePosV.x,
				    	readyButtonRect.y,
				    	readyButtonRect.width * 0.7f,
				    	readyButtonRect.width * 0.7f);

				    
				    // Centres the button vertically against the square countdown picture to its
				    // left.
				    readyButtonRect.y += counterRect.height/2 - readyButtonRect.height/2;

					// Clicks before listenExitButton is set are ignored.
					if(GUI.Button( readyButtonRect, waveBtnText, buttonStyle)){
						if(listenExitButton)StartCoroutine(ApplyReadyButton());	//I'M READY
					}
					
					textStyle.alignment = tmpAlign;
				
				// Whole seconds left, minus one and never below zero. With 20 s and 0.5 s gone it
				// shows 19; after 19.2 s it shows 0.
				float c =  waitAfterStateTime-Mathf.FloorToInt(Time.time-startWaitTime)-1;
				if(c<0)c=0;
				
				
				GUI.DrawTexture(counterRect,counterPic);
				Vector2 cSizeV = textStyle.CalcSize(new GUIContent(""+c));
				// Centres the digits inside the counter picture, nudged by a small fraction of the
				// screen width.
				Rect cPosV = new Rect(
				    counterRect.x + counterRect.width/2 - cSizeV.x/2 - (Screen.width/100)*0.1480497f,
				    counterRect.y + counterRect.height/2 - cSizeV.y/2 - (Screen.width/100)*-0.1519503f,
				    cSizeV.x,
				    cSizeV.y
				    );
				GUIScript.DrawLabel(cPosV, ""+c, textStyle, textStyle.alignment, 1.0f);
				
				
				buttonStyle.alignment=tmpAlign2;
				Vector2 mpos = Input.mousePosition;
				// Input.mousePosition counts y from the bottom, GUI counts from the top, so y is
				// flipped before the hit test.
				mpos.y = Screen.height - Input.mousePosition.y;
				bool contMandBTN=readyButtonRect.Contains(mpos);
				// While the cursor is over the button, scrolling is locked.
				if(contMandBTN){
					playerScr.scrollLock = true;
				}
				else {
					playerScr.scrollLock = false;
				}
				
				
				// Only on entering or leaving the button are shooting blocked and the GUI
				// crosshair shown, or the reverse, so the gun state is not rewritten every frame.
				if(lastCursorContainingBTN != contMandBTN){
					activeGunWS = inv.ActiveGun.GetComponent<WeaponScript>();
					if(contMandBTN){
						if(activeGunWS.blockShoot == false)activeGunWS.blockShoot = true;
						if(crosshair_Scr.crosshairTexture == crosshair_Scr.crosshairGameTexture)crosshair_Scr.crosshairTexture = crosshair_Scr.crosshairGUITexture;
					}
					else{
						if(activeGunWS.blockShoot == true)activeGunWS.blockShoot = false;
						if(crosshair_Scr.crosshairTexture != crosshair_Scr.crosshairGameTexture)crosshair_Scr.crosshairTexture = crosshair_Scr.crosshairGameTexture;
					}
				}
				
				lastCursorContainingBTN = contMandBTN;
		}
	}
	
	
	/// <summary>
	/// Ends the pause once. It unblocks the gun, closes the store, slides the panel out, highlights
	/// the next state's points and advances.
	/// </summary>
	private IEnumerator ApplyReadyButton () {
    	if(readyButtonPressed)yield break;
    				////turn on cursor mode 
						activeGunWS = inv.ActiveGun.GetComponent<WeaponScript>();
						
						activeGunWS.blockShoot = false;
						
						crosshair_Scr.crosshairTexture = crosshair_Scr.crosshairGameTexture;
						
						readyButtonPressed=true;
						
						TowerStore ts = GameObject.Find("TowerStore").GetComponent<TowerStore>();
						ts.StartCoroutine(ts.EnableStore(false));
						
		// A tower still being placed is returned to idle before the store closes.
		if(ts.settingTowerMode)ts.ReturnToIdleMode(ts.ActiveTower.gameObject);				
						
						
						animationKey=1;
					// Mirror of Exit's slide: from 1 up to 2.1 in ten steps, then set to exactly
					// 2.
					for (int i=0; i<10; i++) {
						animationKey+=0.11f;
						yield return new WaitForSeconds(0.05f);
					}
					animationKey=2;
					
					
					
						//watch previous and current gps from bug with gens killing when switch states
						GenPoints gps = GameObject.Find("GenPoints").GetComponent<GenPoints>();
						// Next-state points are taken from the cache built when the pause began
						// and highlighted before the state changes.
						yield return StartCoroutine(GetNextStateGeneratorPointsArr());
						gps.StartCoroutine(gps.HighlightGenerators(nextStateGenPoints, true, false));
					
					GoToNexState();
					
					//mystic fix jocker animation
					if(jocker && jocker.gameObject.GetComponent<MobAbilitiesScript>())
						jocker.gameObject.GetComponent<MobAbilitiesScript>().StartCoroutine(jocker.gameObject.GetComponent<MobAbilitiesScript>().activateAbility(MainSettingsController.registry.assetBase.revealJockerAbil));
					
					GameObject curObj = GameObject.Find("CurrentObjective");
					// Turns tower-standing mode off on the objective that Exit switched on.
					if (curObj && addAfterStateCounter) curObj.gameObject.SendMessage("TowersStandingMode", false);
	}
	
	/// <summary>
	/// Exit when byGenAll is on and CheckGenetatedAllMobs has already latched allGensCompleted.
	/// </summary>
	public void CheckGenALL() {
		if(byGenAll){
			if(allGensCompleted)StartCoroutine(Exit());
		}
	}
	
	//generator stoped
	public bool CheckGenetatedAllMobs () {
		// Once set, the flag stays true. With GeneratorsCount 0 it is set on the first call. The
		// return value is always false.
		if(GeneratorsCount <= GenetatorsFinished) allGensCompleted = true;
		return false;
	}
	
	
	/// <summary>
	/// Waits three frames before reading the alive count, then exits if all generators are done and
	/// few enough mobs remain.
	/// </summary>
	public IEnumerator CheckKillAll () {
		yield return null;
		yield return null;
		yield return null;
		if (MemManagement && allGensCompleted && (MemManagement.AliveMobsOnScene <= killAllMinus)) {
			StartCoroutine(Exit());
		}
	}
	
	public void CheckKillTheOne (GameObject sum) {
		// Spawned copies get "(Clone)" added to their name, so the kill is matched by the name of
		// TheOne plus that suffix.
		if (sum.name== TheOne.name+"(Clone)") {
			KillTheOne=false;
		}
	}
	
	public void MobKilled (GameObject summoner) {
		// After the named mob dies KillTheOne is cleared, and later kills go through the killAll
		// branch, which Start forced on.
		if (KillTheOne) {
			CheckKillTheOne(summoner);
			StartCoroutine(CheckKillAll());
		}
		else if (killAll) StartCoroutine(CheckKillAll());
	}
	
	/// <summary>
	/// Restores player mode and camera after a counter state, plays the new-wave sound, then either
	/// lets an undefined state on the scene make the next state, jumps to SpecificTransition, or
	/// asks StatesFlow for the next state in order.
	/// </summary>
	public void GoToNexState() {
		if(addAfterStateCounter){
			playerScr.switchActiveMode(true);
			
			CameraScript cam = GameObject.FindWithTag("MainCamera").gameObject.GetComponent<CameraScript>();
			cam.StartCoroutine(cam.ChangeCModeOnTowerBuilding());
		}
	
	
		statesFlow.PlayNewWaveSound(addAfterStateCounter);
		
		//laser test init
		if(statesFlow.undefinedStateOnscene){
			UndefinedStateScr ust = statesFlow.undefinedStateOnscene.GetComponent<UndefinedStateScr>();
			ust.GenState();
		}
		else if (SpecificTransition == null) statesFlow.NextState();
		else statesFlow.DirectChangeState(SpecificTransition.gameObject, SpecificTransitionIndex);
	}
}
