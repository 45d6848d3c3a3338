/*
 * Shows on-screen help texts from a queue, one at a time, and works with a shared
 * MainSettingsController so that one help object at a time holds the active slot and the global
 * lock. Start localizes the texts, removes duplicate objects of the same name, builds the queue of
 * helps not yet shown and passes its head to SetCurentHelp. SetCurentHelp either registers this
 * object to wait behind another active help or prepares the conditions, exit keys and arrow
 * texture. Update then polls optional show and exit condition components through reflection,
 * starts the arrow and panel animations once showing begins, and calls RegisterShowedHelp to
 * advance the queue or destroy the object. OnGUI draws the panel, icons, text and a bobbing arrow
 * from the state these methods set.
 */
using UnityEngine;
using System.Collections;

// script that provides simple help GUI
[System.Serializable]
public class HelpScript : MonoBehaviour
{	
    /// <summary>
    /// When set, Start and Update overwrite each Help's text with the language string at its index,
    /// using the alternate-control index when that mode is on and the index is not -1.
    /// </summary>
    public Localization localization;
    [HideInInspector]
    public string currentLang="";
	public Help[] helps; 	// help-strings array
    
	/// <summary>
	/// Queue of helps still to display; element 0 is the current help, and RegisterShowedHelp
	/// shifts it off before moving to the next.
	/// </summary>
	private UnityScript.Lang.Array notShowedHelps=new UnityScript.Lang.Array();

    private Texture2D leftArrowTex;
	private Texture2D rightArrowTex;
	private Texture2D upArrowTex;
	private Texture2D downArrowTex;
	
	public GUIStyle textStyle;
	
	/// <summary>
	/// Holds the object tagged Player; once a help is showing, Update destroys this component if
	/// this becomes falsy.
	/// </summary>
	public object player;
	
	/// <summary>
	/// Stays false until Start finishes its setup, so Update does nothing during Start's waits or
	/// after Start destroys the object.
	/// </summary>
	private bool update=false;

	
	// conditions:
	private bool conditionShowValue=true; 	// bool field stores result of condition for help to show 
	private bool conditionExitValue=true; 	// bool field stores result of condition for help to exit
	/// <summary>
	/// Starts true, but SetCurentHelp resets it to false for each new help.
	/// </summary>
	private bool exitBtnPressed=true; 		// bool field stores result of condition if ExitBtn pressed
	
	private object showScript; 						// stores script for control help showing conditions
	private object exitScript; 						// stores script for control help exit conditions
	private bool listenExitButton=false; 			// simplify listening ExitButton
	/// <summary>
	/// The start value of -11 makes the delay check in Update pass for any
	/// afterExitConditionsShowTime below 11 seconds until a condition stamps a real time.
	/// </summary>
	private float conditionsTrueTime=-11;			// time when showing conditions was true. Used for additional showing time after Conditions are true.
	/// <summary>
	/// Time at which showing began; the timed exit in Update measures showTime from it.
	/// </summary>
	private float showBeginTime;
	
	public float startWaitToShowTime;  		// time for waiting to show the arrow
	
	public Help currentHelp;				// help struct instance: stores current help information	

	private bool showHelpText=false;		// bool - show help or not

	// arrow properties:
	private Texture2D arrowTex;
	/// <summary>
	/// Sign of the arrow's bobbing step, flipped between 1 and -1 when the arrow passes 0.03 on
	/// either side of its target.
	/// </summary>
	private int arrowDirectionV=1;
	/// <summary>
	/// Arrow position as fractions of screen width and height; OnGUI multiplies it by the screen
	/// size.
	/// </summary>
	private Vector2 currentArrowPos;
	

	// UI rect for helps:
	private Rect helpRect;
	
	
	private GUIScript GUI_Scr;
	/// <summary>
	/// OnGUI multiplies the panel height by it: 0 keeps the panel below the screen bottom, and 1
	/// rests it on the bottom edge.
	/// </summary>
	public float animationN;				// animated size of help
	
	public Texture2D helpBGTex;
    
    /// <summary>
    /// Set when the last finished help belonged to a sequence, which lets the next help show even
    /// though lockHelp is still held.
    /// </summary>
    private bool sequenceActivated=false;
    /// <summary>
    /// True while this object waits for another help to release currentActiveHelp; Update leaves
    /// the mode and retries SetCurentHelp once the slot is empty.
    /// </summary>
    private bool _activeListeningMode=false;
    /// <summary>
    /// Resolution at the last font reset; ResetFontsize in update mode skips all work while it
    /// matches the screen.
    /// </summary>
    private Vector2 lastRez=Vector2.zero;
    /// <summary>
    /// Set for arrowShowTime by ShowArrorw; OnGUI draws the arrow only while it is true.
    /// </summary>
    private bool showArrow;


    /// <summary>
    /// Reads the shared settings and localizes first, then yields two frames and, early in a level,
    /// one more second before the duplicate check and queue setup.
    /// </summary>
    public virtual IEnumerator Start()
    {
        print(gameObject.name);
        // get main settings
        GameObject mainSettingsGO = GameObject.Find("Technical/MainSettingsController");
        MainSettingsController msScr = (mainSettingsGO.GetComponent(typeof(MainSettingsController))) as MainSettingsController;

        // Clears a lock that is held with no active help, so a stale lockHelp cannot block every
        // help.
        if (msScr.lockHelp && !msScr.currentActiveHelp) msScr.lockHelp=false;

        helpBGTex = msScr.helpBGTex;

        if (localization)
        {
            for (var i = 0; i < helps.Length; i++)
            if (msScr.alternateControl && helps[i].alternateControlIndexInLang != -1)
            {
                helps[i].text = localization.GetLangString(helps[i].alternateControlIndexInLang);
            }
            else
            {
                helps[i].text = localization.GetLangString(helps[i].indexInLang);
            }

            currentLang = localization.currentLang;
        }

        player = GameObject.FindWithTag("Player");

        yield return null;
        yield return null;

        // Example: 0.4 s after load the coroutine waits a full extra second; at 1.5 s it goes on
        // at once.
        if (Time.timeSinceLevelLoad< 1)
        yield return new WaitForSeconds(1);
        
        // Renames itself for a moment so that GameObject.Find returns another object with the same
        // name rather than this one; the name is restored below if this object survives.
        string gameObjectName = gameObject.name;
        gameObject.name = "123";
        GameObject sameHelp = GameObject.Find(gameObjectName);

        if (sameHelp)
        {
            print(gameObjectName);
            // Destroys this copy when the other object sits at the root while this one is
            // parented, or when its first help has a negative index.
            if ((sameHelp.transform.parent == null && 
               gameObject.transform.parent != null && 
               sameHelp != transform) ||
               helps[0].index < 0)
            {
                Destroy(gameObject);
                print("Destroy"+gameObjectName);
                yield break;
            }
        }

        gameObject.name = gameObjectName;

        var loadedNotShowed=new UnityScript.Lang.Array();
        // read from MainSettingsController notShowedHelps
        if (helps[0].index > 0)
        {
            for (var i=0; i < helps.Length; i++)
            if (msScr.notShowedHelps[helps[i].index])
            {
                loadedNotShowed[loadedNotShowed.length]=helps[i];
                
            }
            notShowedHelps = loadedNotShowed;
            
        }
        else
        {
            notShowedHelps = helps;
        }

        // An empty queue means every help was already shown, so the object is removed without any
        // GUI setup.
        if (notShowedHelps.length> 0)
        {
            // initialize needed GUI parameters
            textStyle.font = msScr.textStyle.font;
            textStyle.normal.textColor = msScr.textStyle.normal.textColor;
            textStyle.alignment = TextAnchor.MiddleCenter;
            textStyle.fontSize = 15;
            textStyle.wordWrap = true;

            leftArrowTex = msScr.leftArrowTex;
            rightArrowTex = msScr.rightArrowTex;
            upArrowTex = msScr.upArrowTex;
            downArrowTex = msScr.downArrowTex;

            // SetCurentHelp needs the arrow textures assigned above, since it picks one by the
            // help's direction.
            SetCurentHelp((notShowedHelps[0] as Help));

            GUI_Scr = ((GameObject.Find("GUI")).GetComponent(typeof(GUIScript))) as GUIScript;
        }
        else
        {
            Destroy(gameObject);
            yield break;
        }

        // Marks setup as complete, which enables Update.
        update = true;
    }
    
	/// <summary>
	/// Runs the show and exit state machine for the current help each frame once Start has
	/// finished.
	/// </summary>
	public virtual void Update () {
        if (!update) return;
        // If another help was holding the slot and has released it, leave waiting mode and run
        // SetCurentHelp again to claim the slot.
        if (_activeListeningMode && !MainSettingsController.registry.msc.currentActiveHelp)
        {
            setActiveListeningMode(false);
            SetCurentHelp(currentHelp);
        }
        // Reloads every text when the language changes at runtime, with the same index rule as
        // Start.
        if (localization && currentLang != localization.currentLang)
        {
            var mainSettingsGO = GameObject.Find("Technical/MainSettingsController");
            var msScr = ((MainSettingsController)(mainSettingsGO.GetComponent(typeof(MainSettingsController)) as MainSettingsController));

            for (var i = 0; i < helps.Length; i++)
            if (msScr.alternateControl && helps[i].alternateControlIndexInLang != -1)
            {
                helps[i].text = localization.GetLangString(helps[i].alternateControlIndexInLang);
            }
            else
            {
                helps[i].text = localization.GetLangString(helps[i].indexInLang);
            }

            currentLang = localization.currentLang;
        }

		// get show conditions:
        if (Boo.Lang.Runtime.RuntimeServices.ToBool(showScript) && !conditionShowValue)
        {
            // Polls the show-condition component each frame until it returns true; the
            // showTimeDelay wait is then measured from that moment.
            conditionShowValue=System.Convert.ToBoolean((showScript.GetType().InvokeMember("GetShowCondition", System.Reflection.BindingFlags.InvokeMethod, null, showScript, new object[] {currentHelp.additionalShowScriptIndex})));
            if (conditionShowValue) startWaitToShowTime = Time.time;
        }
        
        if (conditionShowValue)
        {
            // Showing begins once the delay has passed and the global lock is free, or when this
            // object is continuing a sequence.
            if (Time.time > startWaitToShowTime + currentHelp.showTimeDelay && !showHelpText)
            {
                var mainSettingsGO = GameObject.Find("MainSettingsController");
			    var msScr =((MainSettingsController)(mainSettingsGO.GetComponent(typeof(MainSettingsController)) as MainSettingsController));
                if (!msScr.lockHelp || sequenceActivated)
                {
				    // Marks the help as shown in the shared table at the moment it appears, so
				    // later Start calls will not queue it again.
				    if (currentHelp.index> 0) msScr.notShowedHelps[currentHelp.index]=false;
				    if (currentHelp.index> 0) transform.parent=null;

				    msScr.lockHelp=true;


				    showBeginTime = Time.time;// < for stop Show when Time.timeScale close to zero
				    showHelpText=true;
				
				    if (currentHelp.index > 0)
				    {
                        // While a message is on screen, a help with negative priority removes
                        // itself and any other hides the message; with no message the help enters
                        // listening mode.
                        if (MainSettingsController.registry.gui.showMessage)
				        {
					        if (currentHelp.priority < 0)
						    Destroy(gameObject);
					        else
						    MainSettingsController.registry.gui.showMessage = false;
				        }
                        else
                        setActiveListeningMode(true);
			        }

			        // Both animations run as coroutines alongside Update.
			        StartCoroutine_Auto(ShowArrorw(currentHelp.arrowShowTime));
                    StartCoroutine_Auto(StartTextAnimation());
                }
            }
            
            if (showHelpText)
            { 
                // A showing help stops as soon as the player object is gone.
                if (!Boo.Lang.Runtime.RuntimeServices.ToBool(player))
                {
                    Destroy((this));
                    return;
                }
                
                if (transform.parent && currentHelp.index> 0) transform.parent=null;

                // Recomputes the font size and arrow position only when the resolution changed
                // since the last call.
                ResetFontsize(true);

                // Exit keys are polled only until one is pressed; a press records the time unless
                // the exit condition was already true.
                if (listenExitButton && !exitBtnPressed)
                {
                    foreach (var KCode in currentHelp.buttonToExit)
                    if (Input.GetKeyDown(KCode))
                    {
                        exitBtnPressed=true;
                        if (!conditionExitValue) conditionsTrueTime=Time.time;
                        break;
                    }
                }
			
                if (Boo.Lang.Runtime.RuntimeServices.ToBool(exitScript) && !conditionExitValue)
                {
                    // Polls the exit-condition component until it returns true, stamping the time
                    // only if no key press already did.
                    conditionExitValue=System.Convert.ToBoolean((exitScript.GetType().InvokeMember("GetExitCondition", System.Reflection.BindingFlags.InvokeMethod, null, exitScript, new object[] {currentHelp.additionalExitScriptIndex})));
                    if (conditionExitValue && !exitBtnPressed) conditionsTrueTime=Time.time;
                }
			
                if (exitBtnPressed || conditionExitValue)// exit button pressed or exit condition true
                {
                    // Keeps the help on screen for afterExitConditionsShowTime after the exit
                    // trigger: with conditionsTrueTime 10 and a value of 2, it closes on the first
                    // frame after 12 seconds.
                    if (Time.time <= conditionsTrueTime + currentHelp.afterExitConditionsShowTime) return;
                    
                    RegisterShowedHelp();
                }
                else
                {
                    // With no exit component the help times out after showTime; both sides are
                    // scaled by timeScale, so with time stopped 0 > 0 is false and the help stays.
                    if (!Boo.Lang.Runtime.RuntimeServices.ToBool(exitScript) && Time.time*Time.timeScale > (showBeginTime + currentHelp.showTime)*Time.timeScale)// when some time after help showing is gone 
                    {
                        // A sequence help frees the global lock on timeout so that its successor
                        // is not blocked.
                        if (currentHelp.sequence) MainSettingsController.registry.msc.lockHelp=false;
                        
                        // With exit keys configured, the timeout by itself does not close the
                        // help.
                        if (listenExitButton)
                        {
                            if (exitBtnPressed) RegisterShowedHelp();
                        }
                        else
                        RegisterShowedHelp();
                    }
                }
            }
        }
	}

    /// <summary>
    /// Draws the help panel only while a help is showing.
    /// </summary>
    public virtual void OnGUI()
    {
        if (showHelpText)
        {
            // Nothing is drawn while time is stopped.
            if (Time.timeScale == 0) return;

            float guiScale = GUI_Scr.guiScale;

            // Panel width is the screen width minus two guiScale-scaled margins; the left margin
            // also sets helpRect.x below.
            float currentWidth = (Screen.width - Screen.width / 6.37678f * guiScale - Screen.width / 8.076548f * 2.2f * guiScale);
            // Height fits the wrapped text and is clamped between one and two base units of
            // Screen.height / 7.028782 * guiScale, then padded by 10 percent.
            float currentHeight = Mathf.Clamp(textStyle.CalcHeight(new GUIContent(currentHelp.text), currentWidth), Screen.height / 7.028782f * guiScale, Screen.height / 7.028782f * guiScale * 2);
            currentHeight *= 1.1f;
		
            // animationN slides the panel: y = Screen.height - height * animationN, so at 1 a
            // 100-pixel panel sits at Screen.height - 100, and at 0 it is just below the screen.
            helpRect = new Rect(Screen.width / 5.84233f * guiScale, Screen.height - currentHeight * animationN, currentWidth, currentHeight);
            // Only tracked helps, with a positive index, get the background texture.
            if (currentHelp.index > 0) GUI.DrawTexture(helpRect, helpBGTex);
            
            if (currentHelp.img.Length > 0)
            {
                Rect imgRect = new Rect();
                // Each icon is an eighth of the panel width, scaled by imgWidthMul.
                var iconWidth = helpRect.width / 2 / 4 * currentHelp.imgWidthMul;

                imgRect.width = iconWidth;

                Vector2 secCont = textStyle.CalcSize(new GUIContent(currentHelp.text));

                // Centers the icons, separators and one-line text: a panel 800 wide with one
                // 100-wide icon and 300-wide text gives 400 - (100 + 300 + 20) / 2 = 190, and the
                // panel moves right only when this exceeds helpRect.x.
                var centerOffset = helpRect.width/2 - (iconWidth*currentHelp.img.Length + secCont.x + imgRect.width/5)/2;
                if (centerOffset > helpRect.x)
                {
                    helpRect.x+= centerOffset;
                    helpRect.width-= centerOffset;
                }
                
                // Rects inside the group are relative to helpRect.
                GUI.BeginGroup(helpRect);

                //positioning icon rect:
                imgRect.height = helpRect.height / 1.2f;
                imgRect.y = helpRect.height / 10;
                imgRect.x = helpRect.width / 100;
                
                // Icons are laid out left to right; buttonToExit is indexed by the same i, so with
                // drawButtonToExitAboveImg set it needs at least as many entries as img.
                for (var i=0; i < currentHelp.img.Length; i++)
                {
                    // draw icon
                    GUI.DrawTexture(imgRect, currentHelp.img[i], ScaleMode.ScaleToFit);

                    // Alignment is saved and restored for each icon so the style keeps its setting
                    // after the loop.
                    object prevStyle=null;
				    prevStyle= textStyle.alignment;
				    textStyle.alignment = TextAnchor.MiddleCenter;
                    // draw button to exit
                    if (currentHelp.drawButtonToExitAboveImg &&
                        currentHelp.buttonToExit != null && 
					    currentHelp.buttonToExit[i] != KeyCode.Mouse2)// > simple solution: Mouse2 - it is not needed button for current help
                    {
						// Shows the key's enum name over the icon; Mouse2 entries are left blank.
						GUI.Label(imgRect, string.Empty + currentHelp.buttonToExit[i], textStyle);
                    }

                    // draw "/" if two (or more) icons: 
                    if (currentHelp.img.Length >=  1 && 
					    i != currentHelp.img.Length - 1)
                    {
						var labelRect = imgRect;
						labelRect.x=imgRect.x + imgRect.width;
						labelRect.width=imgRect.width/5;
						GUI.Label(labelRect, "/", textStyle);
						imgRect.x+= imgRect.width + imgRect.width/5;
					}

                    textStyle.alignment = (TextAnchor)(prevStyle);
                }

                //positioning text rect:
                Rect textRect = new Rect();
                textRect.y = 0;
                textRect.height = helpRect.height;
                // Text starts just right of the last icon, at its right edge plus a fiftieth of
                // the panel width.
                textRect.x = imgRect.width + imgRect.x + helpRect.width/50;
                textRect.width = helpRect.width - textRect.x;
			
                object prevStyle2 =null;
                prevStyle2= textStyle.alignment;
                textStyle.alignment = TextAnchor.MiddleLeft;
                // draw text
                GUI.Label(textRect, currentHelp.text, textStyle);
                textStyle.alignment = (TextAnchor)(prevStyle2);
                GUI.EndGroup();
            }
            else
            {
                // Without icons the text fills the whole panel, centred.
                GUI.Label(helpRect, currentHelp.text, textStyle);
            }
            
            if (currentHelp.arrow && showArrow)
            {
                // The arrow is drawn at currentArrowPos in screen pixels and is one seventeenth of
                // the screen in each direction.
                GUI.BeginGroup(new Rect(Screen.width * currentArrowPos.x, Screen.height * currentArrowPos.y, 200, Screen.height));
                GUI.DrawTexture(new Rect(0, 0, Screen.width / 17, Screen.height / 17), arrowTex, ScaleMode.StretchToFill, true);
                GUI.EndGroup();

                // The position moves only on Repaint events, so several GUI events in one frame do
                // not speed it up.
                if (Event.current.type == EventType.Repaint)
                {
                    if (currentHelp.arrowDirection == ArrowDirection.Left || currentHelp.arrowDirection == ArrowDirection.Right)
                    {
                        // Each step is 0.005 * fixedDeltaTime * 35 of the screen; with
                        // fixedDeltaTime 0.02 that is 0.0035, reversing beyond 0.03 on either side
                        // of arrowPosition.
                        currentArrowPos.x += 0.005f * arrowDirectionV * Time.fixedDeltaTime * 35;
                        if (currentArrowPos.x > currentHelp.arrowPosition.x + 0.03f) arrowDirectionV = -1;
                        if (currentArrowPos.x < currentHelp.arrowPosition.x - 0.03f) arrowDirectionV = 1;
                    }
                    else if (currentHelp.arrowDirection == ArrowDirection.Up || currentHelp.arrowDirection == ArrowDirection.Down)
                    {
                        currentArrowPos.y += 0.005f * arrowDirectionV * Time.fixedDeltaTime * 35;
                        if (currentArrowPos.y > currentHelp.arrowPosition.y + 0.03f) arrowDirectionV = -1;
                        if (currentArrowPos.y < currentHelp.arrowPosition.y - 0.03f) arrowDirectionV = 1;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Closes the current help. For a tracked help it marks it shown, releases the lock or keeps it
    /// through sequenceActivated for a sequence, shifts the queue, and then starts the next help or
    /// destroys the object and clears currentActiveHelp. An untracked help releases the lock and
    /// the slot and is destroyed at once.
    /// </summary>
    public virtual void RegisterShowedHelp() // unregister help as --NOT SHOWED--
	{
	    showHelpText = false;

        GameObject PMSCIns = GameObject.Find("MainSettingsController");
		var msScr = ((MainSettingsController)(PMSCIns.GetComponent(typeof(MainSettingsController)) as MainSettingsController));


        if (currentHelp.index> 0)
        {
            msScr.notShowedHelps[currentHelp.index]=false;

            if (!currentHelp.sequence)
            {
                msScr.lockHelp=false;
                sequenceActivated = false;
            }
            else sequenceActivated = true;

            notShowedHelps.Shift();
            if (notShowedHelps.length==0)
            {
                // The last help of a sequence must release the lock that was kept for its
                // successors.
                if (currentHelp.sequence) msScr.lockHelp = false;
                print(gameObject.name + " " + currentHelp.index + " 5");
                Destroy(gameObject);
                MainSettingsController.registry.msc.currentActiveHelp = null;
            }
            else
            {
                SetCurentHelp((notShowedHelps[0] as Help));
            }
        }
        else
        {
            print(gameObject.name + " " + currentHelp.index + " 7");
            MainSettingsController.registry.msc.currentActiveHelp = null;
            msScr.lockHelp=false;
            Destroy(this.gameObject);
        }
	}
    
    /// <summary>
    /// Switches waiting mode, and applies the removal rules for negative-priority helps.
    /// </summary>
    private void setActiveListeningMode(bool setValue)
    {
        print(gameObject.name+"setActiveListeningMode "+setValue);
        _activeListeningMode = setValue;
        
        // On leaving waiting mode, a negative-priority help whose exit condition is already true
        // is destroyed instead of being shown.
        if ((!setValue && 
		     Boo.Lang.Runtime.RuntimeServices.ToBool(exitScript) && 
		     Boo.Lang.Runtime.RuntimeServices.ToBool(exitScript.GetType().InvokeMember("GetExitCondition", System.Reflection.BindingFlags.InvokeMethod, null, exitScript, new object[] {currentHelp.additionalExitScriptIndex})) && 
		     currentHelp.priority < 0))
         {
             Destroy(gameObject);
         }
        // Same on-screen message rule as in Update.
        if (MainSettingsController.registry.gui.showMessage)
         {
			 if (currentHelp.priority < 0)
			 Destroy(gameObject);
			 else
			 MainSettingsController.registry.gui.showMessage = false;
		}
    }

    /// <summary>
    /// If another object holds currentActiveHelp, registers this one to wait through
    /// registerWaitHelp and enters waiting mode, and Update retries once the slot clears. Otherwise
    /// it claims the slot and resets all per-help state.
    /// </summary>
    public virtual void SetCurentHelp(Help help)
    {
        currentHelp = help;
        print("SetCurentHelp "+gameObject.name+" "+MainSettingsController.registry.msc.currentActiveHelp);

         if (MainSettingsController.registry.msc.currentActiveHelp &&
            MainSettingsController.registry.msc.currentActiveHelp != gameObject)
         {
             print("\tif (MainSettingsController.registry.msc.currentActiveHelp && MainSettingsController.registry.msc.currentActiveHelp != gameObject) ");
            MainSettingsController.registry.msc.registerWaitHelp(this);
            setActiveListeningMode(true);
         }
         else
         {
            print("\t!!!!if (MainSettingsController.registry.msc.currentActiveHelp && MainSettingsController.registry.msc.currentActiveHelp != gameObject) ");
            if (MainSettingsController.registry.gui.showMessage && currentHelp.priority < 0)
            {
			    Destroy(gameObject);
            }
            else
            {
			    // Components are looked up by the names stored in the help; with no show component
			    // the help counts as ready at once.
			    showScript= gameObject.GetComponent(help.additionalShowScriptName);
			    if (Boo.Lang.Runtime.RuntimeServices.ToBool(showScript)) conditionShowValue = false;
			    else conditionShowValue = true;
			
			    exitScript = gameObject.GetComponent(help.additionalExitScriptName);
                // Exit flags are reset so that exit state from the previous help does not carry
                // over.
                conditionExitValue = false;
			
			    if (help.buttonToExit.Length> 0) listenExitButton = true;
			    else listenExitButton = false;
			    exitBtnPressed = false;
			
			    // A direction outside these four cases leaves the previous arrow texture.
			    switch (help.arrowDirection)
			    {
				    case ArrowDirection.Left: arrowTex = leftArrowTex;
				    break;
				    case ArrowDirection.Right: arrowTex = rightArrowTex;
				    break;
				    case ArrowDirection.Up: arrowTex = upArrowTex;
				    break;	 
				    case ArrowDirection.Down: arrowTex = downArrowTex;
				    break;
			    }
			
			    MainSettingsController.registry.msc.currentActiveHelp = gameObject;
                print(" MainSettingsController.registry.msc.currentActiveHelp = "+MainSettingsController.registry.msc.currentActiveHelp);

                // The show delay is counted from here unless a show component later stamps a new
                // time.
                startWaitToShowTime = Time.time;
			
                // Passing false forces a recalculation even at an unchanged resolution.
                ResetFontsize(false);
            }
        }
    }
    
	/// <summary>
	/// Later checks override earlier ones: at 1280x720 the size goes 17, 19, 18, 14, then times 1.5
	/// gives 21; widths above 1680 get 24.
	/// </summary>
	public virtual void ResetFontsize(bool updateMode) {
        if (updateMode && lastRez.x == Screen.width && lastRez.y == Screen.height) return;

		// correction fontSize from screen resolution
		textStyle.fontSize = 16; 
		if (Screen.width <= 1680) textStyle.fontSize = 17; 
        if (Screen.width <= 1400) textStyle.fontSize = 19; 
		if (Screen.width <= 1280)
		{
			if (Screen.height <= 1024) textStyle.fontSize = 18;
			if (Screen.height <= 720) textStyle.fontSize = 14;
		}
		if (Screen.width <= 1152) textStyle.fontSize = 16;
		if (Screen.width <= 1024) textStyle.fontSize = 13;
		if (Screen.width <= 800) textStyle.fontSize = 10; 
		if (Screen.width <= 720) textStyle.fontSize = 9;
		if (Screen.width <= 640) textStyle.fontSize = 8; 

        textStyle.fontSize = (int)(textStyle.fontSize*1.5f);
		
		// dynamicaly get arrow position:
		if (currentHelp.additionalArrowPosInd >= 0)
		{
			// Reads the arrow position in pixels from the HelpConditions component, converts it to
			// screen fractions, and writes it back into arrowPosition as the bobbing centre.
			currentArrowPos.x = ((((HelpConditions)(GetComponent (typeof(HelpConditions)))).GetArrowPos(currentHelp.additionalArrowPosInd)).x);
			currentArrowPos.y = ((((HelpConditions)(GetComponent (typeof(HelpConditions)))).GetArrowPos(currentHelp.additionalArrowPosInd)).y);
			currentArrowPos.x = currentArrowPos.x / Screen.width;
			currentArrowPos.y = currentArrowPos.y / Screen.height;
			currentHelp.arrowPosition.x = currentArrowPos.x;
			currentHelp.arrowPosition.y = currentArrowPos.y;
		}
        lastRez = new Vector2(Screen.width, Screen.height);
	}

    /// <summary>
    /// Keeps showArrow true for time multiplied by the current timeScale.
    /// </summary>
    public virtual IEnumerator ShowArrorw(float time)
    {
        showArrow = true;
        yield return new WaitForSeconds(time * Time.timeScale);
        showArrow = false;
    }

    /// <summary>
    /// For a tracked help with centerOnAppear, animationN rises from -1 in 0.2 steps, is held at
    /// 2.73448 for 1 * timeScale seconds, then falls in 0.15 steps to 1. Otherwise it climbs 0,
    /// 0.3, 0.6, 0.9 and is clamped to 1.
    /// </summary>
    public virtual IEnumerator StartBGAnimation(bool centerOnAppear) {// smooth bar size animation
		if (centerOnAppear && currentHelp.index > 0)
		{
			animationN = -1;
			while (animationN < 2.73448f)
			{
				animationN+= 0.2f;
				yield return new WaitForSeconds(0.01f*Time.deltaTime);
			}
			animationN = 2.73448f;
			yield return new WaitForSeconds(1*Time.timeScale);// wait at the center position
			while (animationN > 1)
			{
				animationN -= 0.15f;
				yield return new WaitForSeconds(0.01f*Time.deltaTime);
			}
			animationN = 1;
		}
		else
		{
			animationN = 0;
			while (animationN < 1)
			{
				animationN = Mathf.Clamp(animationN + 0.3f, 0, 1);
				yield return new WaitForSeconds(Time.fixedDeltaTime*Time.timeScale);
			}
			animationN = 1;
		}
	}
	
    /// <summary>
    /// Starts the panel animation, then grows the font from 1 by a third of the target per step: a
    /// target of 21 goes 1, 8, 15, then 22 clamped to 21.
    /// </summary>
    public virtual IEnumerator StartTextAnimation()
    {
        StartCoroutine_Auto(StartBGAnimation(currentHelp.centerOnAppear));
		
		int normatFontSize = textStyle.fontSize;
		textStyle.fontSize = 1;
		while (textStyle.fontSize < normatFontSize)
		{
			textStyle.fontSize = Mathf.Clamp(textStyle.fontSize + normatFontSize/3, 0, normatFontSize);
			yield return new WaitForSeconds(Time.fixedDeltaTime*Time.timeScale);
		}
		textStyle.fontSize = normatFontSize;
	}
	
	
    /// <summary>
    /// If this object held the active slot, frees both the slot and the lock so that waiting helps
    /// can go on.
    /// </summary>
    public virtual void OnDestroy() {
        if (MainSettingsController.registry.msc.currentActiveHelp == this.gameObject)
        {
			MainSettingsController.registry.msc.currentActiveHelp = null;
            MainSettingsController.registry.msc.lockHelp = false;
        }
    }
}
