/*
 * Drives a game camera through three watch modes (top, back and tower placing), each described by
 * its own settings object that names the watched object, the look-at offset, the camera offset and
 * the zoom range. Awake finds the player, pause GUI and crosshair, builds two helper objects (a
 * look-at point and a target camera position) and places the camera for the top mode. Each
 * LateUpdate carries the camera along with the look-at point's movement and then runs FollowPlayer
 * for user orbit, zoom and edge scrolling. Mode changes and "show this object" moves run as
 * coroutines that arc the camera to the helper target, and the switchingCMode and showingObject
 * flags keep them from overlapping and pause the per-frame controls. A recursive helper collects
 * components of one type from a transform hierarchy together with their slash-joined paths.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

/// <summary>
/// All movement and rotation is applied to this component's own transform, so the script is meant
/// to sit on the camera object; the helper objects pointToWatch and newCameraPositionObject are
/// created in Awake and shared by every later method.
/// </summary>
[System.Serializable()]
public class CameraScript : MonoBehaviour
{
    /// <summary>
    /// Depth-first walk: the node's own component is recorded before its children, so a parent
    /// always comes before its descendants in both lists. The two arrays are filled in step, and
    /// index i of _arrayStr is the path of the component at index i of _arrayComp.
    /// </summary>
    public virtual void advGetCmponentsInChildren(Transform _transform, Type _type, string _path, UnityScript.Lang.Array _arrayStr, UnityScript.Lang.Array _arrayComp)
    {
        Component _comp = _transform.GetComponent(_type);
        if (_comp != null)
        {
            _arrayStr.Add(_path);
            _arrayComp.Add(_comp);
        }
        // Enumerating a Transform yields its direct children; deeper levels are reached through
        // the recursive call.
        IEnumerator _transform_ = UnityRuntimeServices.GetEnumerator(_transform);
        while (_transform_.MoveNext())
        {
            object _item = _transform_.Current;
            if (!(_item is Transform))
                _item = RuntimeServices.Coerce(_item, typeof(Transform));
            Transform _tf = (Transform)_item;
            // The child path is the parent path plus "/" plus the child's name, e.g. "Root" and a
            // child "Gun" give "Root/Gun"; a child without the component adds nothing but is still
            // searched.
            advGetCmponentsInChildren(_tf, _type, RuntimeServices.op_Addition(RuntimeServices.op_Addition(_path, "/"), _tf.gameObject.name), _arrayStr, _arrayComp);
            UnityRuntimeServices.Update(_transform_, _tf);
        }
    }

    #region Fields declaration
    public topCameraMovingMode modeTop;
    public backCameraMovingMode modeBack;
    public towerPlacingCameraMovingMode modeTowerPlacing;
    /// <summary>
    /// Awake sets this to top again, so the inspector value does not choose the starting mode.
    /// </summary>
    public CameraWatchMode cameraWatchMode = CameraWatchMode.top;
    /// <summary>
    /// Copied once into showCoordShift in Awake; SetLookAt places the camera at the shown object's
    /// position plus that offset.
    /// </summary>
    public Vector3 coordShift = new Vector3(10f, 1f, 10f);
    public Vector3 showCoordShift;
    public Transform @object;
    public float rangeToTarget;
    public float angleRotation = 200f;
    /// <summary>
    /// Fraction of the screen width, at each side, where pushing the mouse outward orbits the
    /// camera in top mode; 0.1 on a 1000-pixel screen gives bands below x 100 and above x 900.
    /// </summary>
    public float partOfScreenToEdgeRotate = 0.1f;
    public float speedCoefToEdgeRotation = 0.1f;
    public int zoomSpeed = 50;
    private float rotation;
    private float zoom;
    /// <summary>
    /// Same kind of screen fraction as partOfScreenToEdgeRotate, but it pans the look-at point in
    /// tower placing mode and is applied to both width and height.
    /// </summary>
    public float partOfScreenToEdgeMove = 0.1f;
    public float stepOfEdgeMove = 1f;
    /// <summary>
    /// prevPos and deltaPos track how far pointToWatch moved since the last LateUpdate, so the
    /// camera can be moved by the same amount.
    /// </summary>
    private Vector3 prevPos;
    private Vector3 deltaPos;
    private bool alternateControlMode;
    public CameraMode mode;
    /// <summary>
    /// The four move and rotate speeds below are multiplied by advSpeedCoef in Awake, so 0.4
    /// becomes 6.8 at run time.
    /// </summary>
    public float onChangeWModeMovingSpeed = 0.4f;
    public float onChangeWModeRotationSpeed = 0.4f;
    public float onChangeWModeMovingMistake = 0.1f;
    public float onShowMovingSpeed = 0.4f;
    public float onShowRotationSpeed = 0.4f;
    public float onShowMovingMistake = 0.1f;
    /// <summary>
    /// Target the camera flies to during a switch; it is unparented in top and tower placing modes
    /// and parented to the watched object in back mode so it moves and turns with it.
    /// </summary>
    private GameObject newCameraPositionObject;
    /// <summary>
    /// Point the camera looks at; it is parented to the watched object except in tower placing
    /// mode, where it is detached so FollowPlayer can pan it freely.
    /// </summary>
    private GameObject pointToWatch;
    private Vector3 fullShift;
    private Vector3 oldPosition;
    /// <summary>
    /// Both limits are squared right after being read from a mode's settings, because they are
    /// compared with squared distances; 15 and 50 become 225 and 2500.
    /// </summary>
    private float zoomMin = 15f;
    private float zoomMax = 50f;
    public string GunAimName = "GunAim";
    private GameObject GunAim;
    private DrawCrossAim drawCrossAim;
    public KeyCode changeWatchModeButton;
    public float speedOnShowObject = 20f;
    /// <summary>
    /// Set while a mode switch or a show move owns the camera; LateUpdate then skips user control,
    /// and a new SwitchCameraWatchMode call does nothing.
    /// </summary>
    [HideInInspector()]
    public bool switchingCMode = false;
    [HideInInspector()]
    public bool showingObject = false;
    private float shiftTime;
    private Quaternion targetRotation;
    private float limit;
    private float deltaSqr;
    private Vector3 beginPos;
    private Vector3 endPos;
    /// <summary>
    /// Frame time for FollowPlayer's rotation and zoom, refreshed in FixedUpdate.
    /// </summary>
    private float dt = 0.01f;
    /// <summary>
    /// Fixed step used by the switch and show animations, both to advance their progress and as the
    /// wait between steps.
    /// </summary>
    private float dtSwitchMode = 0.01f;
    private float advSpeedCoef = 17f;
    private PlayerScript playerScript;
    private GameObject objectOrientingPlane;
    /// <summary>
    /// Toggled by ChangeCModeOnTowerBuilding; while set, the change-mode key is ignored and
    /// prevCMode holds the mode to return to.
    /// </summary>
    private bool swichedForTowerBuilding = false;
    private CameraWatchMode prevCMode;
    [HideInInspector()]
    public GamePauseGUI pauseGUI;
    public GameObject player;
    public bool editorMode;
    private bool flNeedToMove;
    private float axMove;
    private float dRot;
    private Vector3 moveDirection;
    private Vector3 center;
    #endregion

    #region Methods declaration
    public virtual CameraWatchMode GetCurrentMode()
    {
        return this.cameraWatchMode;
    }

    /// <summary>
    /// Setup order matters here: speeds are scaled first, then the crosshair and player are found,
    /// and only when a PlayerScript is found are the helper objects created; without one,
    /// pointToWatch stays null and LateUpdate does nothing.
    /// </summary>
    public virtual void Awake()
    {
        // With advSpeedCoef 17 and the default 0.4, each of these speeds becomes 6.8.
        Debug.Log(RuntimeServices.op_Addition("advSpeedCoef=", this.advSpeedCoef));
        this.onChangeWModeMovingSpeed *= this.advSpeedCoef;
        this.onChangeWModeRotationSpeed *= this.advSpeedCoef;
        this.onShowMovingSpeed *= this.advSpeedCoef;
        this.onShowRotationSpeed *= this.advSpeedCoef;
        this.dt = Time.deltaTime;
        this.cameraWatchMode = CameraWatchMode.top;
        this.GunAim = GameObject.Find(this.GunAimName);
        this.objectOrientingPlane = GameObject.FindWithTag("Orienting");
        if (this.GunAim)
        {
            this.drawCrossAim = this.GunAim.GetComponent(typeof(DrawCrossAim)) as DrawCrossAim;
            // cameraWatchMode was just set to top, so the crosshair starts in non-FPS mode.
            CameraWatchMode _switchValue = cameraWatchMode;
            if (_switchValue == CameraWatchMode.top)
                this.drawCrossAim.FPSmode = false;
            else if (_switchValue == CameraWatchMode.back)
                this.drawCrossAim.FPSmode = true;
        }
        this.player = GameObject.FindWithTag("Player");
        if (this.player)
        {
            this.playerScript = this.player.GetComponent(typeof(PlayerScript)) as PlayerScript;
            this.pauseGUI = this.playerScript.PauseGUIScr;
        }
        if (this.playerScript != null)
        {
            this.modeTop.objectToWatch = GameObject.FindWithTag(this.modeTop.objectToWatchTag);
            this.modeBack.objectToWatch = GameObject.FindWithTag(this.modeBack.objectToWatchTag);
            this.modeTowerPlacing.objectToWatch = GameObject.FindWithTag(this.modeTowerPlacing.objectToWatchTag);
            this.pointToWatch = new GameObject("pointToWatch");
            this.newCameraPositionObject = new GameObject("newCameraPositionObject");
            this.newCameraPositionObject.active = false;
            // Each mode's remembered camera offset starts as its configured cameraPositionShift
            // and is later overwritten when leaving that mode.
            this.modeTop.oldPosition = this.modeTop.cameraPositionShift;
            this.modeBack.oldPosition = this.modeBack.cameraPositionShift;
            CameraWatchMode _switchValue = cameraWatchMode;
            if (_switchValue == CameraWatchMode.top)
            {
                this.zoomMin = this.modeTop.minDistanceToWatchPoint;
                this.zoomMax = this.modeTop.maxDistanceToWatchPoint;
                this.@object = this.modeTop.objectToWatch.transform;
                this.pointToWatch.transform.parent = this.modeTop.objectToWatch.transform;
                Vector3 _v3Zero = Vector3.zero;
                // Resets the look-at point's local rotation to zero so it matches the watched
                // object's orientation before its offset is applied.
                Quaternion _tempQuat0 = this.pointToWatch.transform.localRotation;
                Vector3 _v3Zero2;
                _tempQuat0.eulerAngles = (_v3Zero2 = _v3Zero);
                this.pointToWatch.transform.localRotation = _tempQuat0;
                this.pointToWatch.transform.localPosition = this.modeTop.pointToWatchShift;
                this.newCameraPositionObject.active = true;
                this.newCameraPositionObject.transform.parent = null;
                // In top mode the target is a world-space offset from the watched object, so it
                // keeps its compass direction when the object turns.
                this.newCameraPositionObject.transform.position = this.modeTop.objectToWatch.transform.position + this.modeTop.oldPosition;
            }
            else if (_switchValue == CameraWatchMode.back)
            {
                this.zoomMin = this.modeBack.minDistanceToWatchPoint;
                this.zoomMax = this.modeBack.maxDistanceToWatchPoint;
                this.@object = this.modeBack.objectToWatch.transform;
                this.pointToWatch.transform.parent = this.modeBack.objectToWatch.transform;
                Vector3 _v3Zero3 = Vector3.zero;
                Quaternion _tempQuat2 = this.pointToWatch.transform.localRotation;
                Vector3 _v3Zero4;
                _tempQuat2.eulerAngles = (_v3Zero4 = _v3Zero3);
                this.pointToWatch.transform.localRotation = _tempQuat2;
                this.pointToWatch.transform.localPosition = this.modeBack.pointToWatchShift;
                this.newCameraPositionObject.active = true;
                // In back mode the target is parented, so oldPosition is an offset in the watched
                // object's local space and the camera stays behind it as it turns.
                this.newCameraPositionObject.transform.parent = this.modeBack.objectToWatch.transform;
                this.newCameraPositionObject.transform.localPosition = this.modeBack.oldPosition;
            }
            // The first placement is instant; only later switches animate.
            transform.position = this.newCameraPositionObject.transform.position;
            transform.LookAt(this.pointToWatch.transform);
            this.showCoordShift = this.coordShift;
            this.prevPos = this.pointToWatch.transform.position;
            this.deltaPos = Vector3.zero;
            // Squared here once, after the values were set for the current mode.
            this.zoomMax *= this.zoomMax;
            this.zoomMin *= this.zoomMin;
            this.ResetControl();
        }
    }

    public virtual void FixedUpdate()
    {
        // When time is stopped Time.deltaTime is zero, so fixedDeltaTime is used to keep dt above
        // zero and let the camera still react while paused.
        if (!(Time.timeScale <= 0))
            this.dt = Time.deltaTime;
        else
            this.dt = Time.fixedDeltaTime;
    }

    /// <summary>
    /// Ends at once, doing nothing, while another switch or a show move is running. Otherwise it
    /// sets up the helper objects for the new mode, stores the leaving mode's camera offset if
    /// asked, then animates one dtSwitchMode step per wait until the camera is within movingMistake
    /// of the target.
    /// </summary>
    public virtual IEnumerator SwitchCameraWatchMode(CameraWatchMode mode, System.Boolean rememberOldPosition, System.Single rotationSpeed, System.Single movingSpeed, System.Single movingMistake)
    {
        if (!this.switchingCMode && !this.showingObject)
        {
            this.switchingCMode = true;
            this.shiftTime = 0;
            CameraWatchMode _switchValue = mode;
            if (_switchValue == CameraWatchMode.top)
            {
                // Leaving tower placing turns objectToDisable back on; entering tower placing
                // turns it off.
                if (this.modeTowerPlacing.objectToDisable != null)
                    this.modeTowerPlacing.objectToDisable.SetActiveRecursively(true);
                if (rememberOldPosition)
                {
                    CameraWatchMode _switchValue2 = cameraWatchMode;
                    // Back mode's offset is saved as the target's local position, because in back
                    // mode the target is parented to the watched object.
                    if (_switchValue2 == CameraWatchMode.back)
                        this.modeBack.oldPosition = this.newCameraPositionObject.transform.localPosition;
                }
                this.zoomMin = this.modeTop.minDistanceToWatchPoint;
                this.zoomMax = this.modeTop.maxDistanceToWatchPoint;
                this.@object = this.modeTop.objectToWatch.transform;
                if (this.drawCrossAim)
                {
                    this.drawCrossAim.FPSmode = false;
                    this.drawCrossAim.blockPositioning = true;
                }
                this.pointToWatch.transform.parent = this.modeTop.objectToWatch.transform;
                Vector3 _v3Zero = Vector3.zero;
                Quaternion _tempQuat0 = this.pointToWatch.transform.localRotation;
                Vector3 _v3Zero2;
                _tempQuat0.eulerAngles = (_v3Zero2 = _v3Zero);
                this.pointToWatch.transform.localRotation = _tempQuat0;
                this.pointToWatch.transform.localPosition = this.modeTop.pointToWatchShift;
                this.newCameraPositionObject.active = true;
                this.newCameraPositionObject.transform.parent = null;
                this.newCameraPositionObject.transform.position = this.modeTop.objectToWatch.transform.position + this.modeTop.oldPosition;
                this.prevPos = this.pointToWatch.transform.position;
            }
            else if (_switchValue == CameraWatchMode.back)
            {
                if (this.modeTowerPlacing.objectToDisable != null)
                    this.modeTowerPlacing.objectToDisable.SetActiveRecursively(true);
                if (rememberOldPosition)
                {
                    CameraWatchMode _switchValue3 = cameraWatchMode;
                    if (_switchValue3 == CameraWatchMode.top)
                        this.modeTop.oldPosition = transform.position - this.modeTop.objectToWatch.transform.position;
                }
                this.zoomMin = this.modeBack.minDistanceToWatchPoint;
                this.zoomMax = this.modeBack.maxDistanceToWatchPoint;
                this.@object = this.modeBack.objectToWatch.transform;
                if (this.drawCrossAim)
                {
                    this.drawCrossAim.FPSmode = true;
                    this.drawCrossAim.blockPositioning = true;
                }
                this.pointToWatch.transform.parent = this.modeBack.objectToWatch.transform;
                Vector3 _v3Zero3 = Vector3.zero;
                Quaternion _tempQuat2 = this.pointToWatch.transform.localRotation;
                Vector3 _v3Zero4;
                _tempQuat2.eulerAngles = (_v3Zero4 = _v3Zero3);
                this.pointToWatch.transform.localRotation = _tempQuat2;
                this.pointToWatch.transform.localPosition = this.modeBack.pointToWatchShift;
                this.newCameraPositionObject.active = true;
                this.newCameraPositionObject.transform.parent = this.modeBack.objectToWatch.transform;
                this.newCameraPositionObject.transform.localPosition = this.modeBack.oldPosition;
                this.prevPos = this.pointToWatch.transform.position;
            }
            else if (_switchValue == CameraWatchMode.towerPlacing)
            {
                if (this.modeTowerPlacing.objectToDisable != null)
                    this.modeTowerPlacing.objectToDisable.SetActiveRecursively(false);
                if (rememberOldPosition)
                {
                    CameraWatchMode _switchValue4 = cameraWatchMode;
                    if (_switchValue4 == CameraWatchMode.top)
                        this.modeTop.oldPosition = transform.position - this.modeTop.objectToWatch.transform.position;
                    else if (_switchValue4 == CameraWatchMode.back)
                        this.modeBack.oldPosition = this.newCameraPositionObject.transform.localPosition;
                }
                this.zoomMin = this.modeTowerPlacing.minDistanceToWatchPoint;
                this.zoomMax = this.modeTowerPlacing.maxDistanceToWatchPoint;
                this.@object = this.modeTowerPlacing.objectToWatch.transform;
                if (this.drawCrossAim)
                {
                    this.drawCrossAim.FPSmode = false;
                    this.drawCrossAim.blockPositioning = true;
                }
                this.pointToWatch.transform.parent = this.modeTowerPlacing.objectToWatch.transform;
                Vector3 _v3Zero5 = Vector3.zero;
                Quaternion _tempQuat4 = this.pointToWatch.transform.localRotation;
                Vector3 _v3Zero6;
                _tempQuat4.eulerAngles = (_v3Zero6 = _v3Zero5);
                this.pointToWatch.transform.localRotation = _tempQuat4;
                this.pointToWatch.transform.localPosition = this.modeTowerPlacing.pointToWatchShift;
                // Detached after being placed, so the look-at point stays where the user pans it
                // instead of moving with the watched object.
                this.pointToWatch.transform.parent = null;
                this.newCameraPositionObject.active = true;
                this.newCameraPositionObject.transform.parent = null;
                // Tower placing always starts from its configured cameraPositionShift; no offset
                // is remembered for this mode.
                this.newCameraPositionObject.transform.position = this.modeTowerPlacing.objectToWatch.transform.position + this.modeTowerPlacing.cameraPositionShift;
                this.prevPos = this.pointToWatch.transform.position;
                // An instance is created each time this mode is entered, when both references are
                // set.
                if (this.modeTowerPlacing.instantiatePosition != null && this.modeTowerPlacing.objectToInstantiate != null)
                    UnityEngine.Object.Instantiate(this.modeTowerPlacing.objectToInstantiate, this.modeTowerPlacing.instantiatePosition.position, UnityEngine.Quaternion.identity);
            }
            // The new mode is stored before the animation, so LateUpdate already sees it during
            // the move.
            this.cameraWatchMode = mode;
            this.zoomMax *= this.zoomMax;
            this.zoomMin *= this.zoomMin;
            this.limit = movingMistake * movingMistake;
            this.deltaSqr = (transform.position - this.newCameraPositionObject.transform.position).sqrMagnitude;
            // deltaSqr is measured before each step, so the loop runs one more step after the
            // camera arrives, and that step only re-applies the end position.
            while (deltaSqr > limit)
            {
                this.deltaSqr = (transform.position - this.newCameraPositionObject.transform.position).sqrMagnitude;
                this.shiftTime += dtSwitchMode;
                // Positions are taken relative to the watched object so Slerp moves the camera
                // along an arc around it rather than straight through it.
                this.beginPos = transform.position - this.@object.position;
                this.endPos = this.newCameraPositionObject.transform.position - this.@object.position;
#region time-based animation

                // Slerp clamps its factor at 1; with movingSpeed 6.8 and a 0.01 step the factor
                // grows by 0.068 per step and reaches the end after about 15 steps.
                transform.position = Vector3.Slerp(this.beginPos, this.endPos, shiftTime * movingSpeed) + this.@object.position;

#endregion

                this.targetRotation = Quaternion.LookRotation(this.pointToWatch.transform.position - transform.position, Vector3.up);
                // The factor keeps growing with shiftTime, so the turn speeds up and ends facing
                // the look-at point.
                transform.rotation = Quaternion.Slerp(transform.rotation, this.targetRotation, this.shiftTime * rotationSpeed);
                yield return StartCoroutine(MainSettingsController.registry.gui.WaitForPauseSeconds(this.dtSwitchMode));
            }
            // Clears the external pause that SetLookAt turns on, so a return from showing an
            // object releases it here.
            MainSettingsController.registry.pauseScr.externalPauseMode = false;
            // Snaps to the exact target to remove the error of up to movingMistake left by the
            // loop.
            transform.position = this.newCameraPositionObject.transform.position;
            transform.LookAt(this.pointToWatch.transform);
            // The crosshair stays blocked in tower placing mode.
            if (this.drawCrossAim && mode != CameraWatchMode.towerPlacing)
                this.drawCrossAim.blockPositioning = false;
            this.switchingCMode = false;
        }
    }

    /// <summary>
    /// Starts a switch that remembers the leaving mode's camera offset and uses the change-mode
    /// speeds.
    /// </summary>
    public virtual void SwitchCameraWatchMode(CameraWatchMode mode)
    {
        StartCoroutine_Auto(SwitchCameraWatchMode(mode, true, onChangeWModeRotationSpeed, this.onChangeWModeMovingSpeed, this.onChangeWModeMovingMistake));
    }

    /// <summary>
    /// Calls toggle between the tower placing mode and the mode that was active before the first
    /// call. It waits one frame at a time for a running switch to finish before starting its own.
    /// </summary>
    public virtual IEnumerator ChangeCModeOnTowerBuilding()
    {
        while (switchingCMode)
            yield return null;
        if (!switchingCMode)
            if (!this.swichedForTowerBuilding)
            {
                this.swichedForTowerBuilding = true;
                // Remembered so that the next call can return to this mode.
                this.prevCMode = cameraWatchMode;
                StartCoroutine_Auto(SwitchCameraWatchMode(CameraWatchMode.towerPlacing, true, this.onChangeWModeRotationSpeed, this.onChangeWModeMovingSpeed, this.onChangeWModeMovingMistake));
            }
            else
            {
                StartCoroutine_Auto(SwitchCameraWatchMode(this.prevCMode, true, this.onChangeWModeRotationSpeed, this.onChangeWModeMovingSpeed, this.onChangeWModeMovingMistake));
                this.swichedForTowerBuilding = false;
            }
    }

    /// <summary>
    /// pointToWatch is only null when Awake found no player, so nothing here runs in that case.
    /// </summary>
    public virtual void LateUpdate()
    {
        if (this.pointToWatch != null)
        {
            // deltaPos is how far the look-at point moved since the last frame, e.g. when the
            // watched object moved or FollowPlayer panned it.
            this.deltaPos = this.pointToWatch.transform.position - this.prevPos;
            if (this.switchingCMode)
            {
                // During a top-mode switch the target is unparented, so it is shifted by the same
                // movement to keep the moving camera aimed at the right spot; in back mode the
                // parenting does this.
                if (!this.showingObject && this.cameraWatchMode == CameraWatchMode.top)
                    this.newCameraPositionObject.transform.Translate(this.deltaPos, Space.World);
            }
            else
                transform.position = transform.position + this.deltaPos;
            // prevPos must be reset every frame, including during switches, or the next frame
            // would apply the same movement again.
            this.prevPos = this.pointToWatch.transform.position;
            this.deltaPos = Vector3.zero;
            if (!this.switchingCMode)
            {
                CameraMode _switchValue5 = mode;
                if (_switchValue5 == CameraMode.normal)
                    this.FollowPlayer();
                // The key only toggles between top and back; it is ignored while the pause menu is
                // active or tower placing is active.
                if (Input.GetKeyDown(changeWatchModeButton) && pauseGUI != null && !pauseGUI.flActive && !swichedForTowerBuilding)
                {
                    CameraWatchMode _switchValue6 = cameraWatchMode;
                    if (_switchValue6 == CameraWatchMode.top)
                        StartCoroutine_Auto(SwitchCameraWatchMode(CameraWatchMode.back, true, onChangeWModeRotationSpeed, onChangeWModeMovingSpeed, onChangeWModeMovingMistake));
                    else if (_switchValue6 == CameraWatchMode.back)
                        StartCoroutine_Auto(SwitchCameraWatchMode(CameraWatchMode.top, true, onChangeWModeRotationSpeed, onChangeWModeMovingSpeed, onChangeWModeMovingMistake));
                }
            }
        }
    }

    /// <summary>
    /// Applies per-frame user control: panning in tower placing mode, turning toward the look-at
    /// point, zoom while the middle mouse button or F is held, and otherwise edge orbit in top mode
    /// or free orbit and pitch in back mode. It does nothing while the pause menu is active.
    /// </summary>
    public virtual void FollowPlayer()
    {
        if (this.@object && pauseGUI != null && !pauseGUI.flActive)
        {
            if (cameraWatchMode == CameraWatchMode.towerPlacing && this.objectOrientingPlane != null)
            {
                this.moveDirection = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
                // Edge pan only happens when the mouse is in the edge band and still moving toward
                // that edge, each adding stepOfEdgeMove to the axis input.
                if (Input.mousePosition.x < Screen.width * this.partOfScreenToEdgeMove && Input.GetAxis("Mouse X") < 0)
                    this.moveDirection.x -= this.stepOfEdgeMove;
                if (Input.mousePosition.x > Screen.width * (1f - this.partOfScreenToEdgeMove) && Input.GetAxis("Mouse X") > 0)
                    this.moveDirection.x += this.stepOfEdgeMove;
                if (Input.mousePosition.y < Screen.height * this.partOfScreenToEdgeMove && Input.GetAxis("Mouse Y") < 0)
                    this.moveDirection.z -= this.stepOfEdgeMove;
                if (Input.mousePosition.y > Screen.height * (1f - this.partOfScreenToEdgeMove) && Input.GetAxis("Mouse Y") > 0)
                    this.moveDirection.z += this.stepOfEdgeMove;
                // Input is read in the orienting plane's local space and turned into a world
                // direction, so up on the keys follows that plane's forward.
                this.moveDirection = this.objectOrientingPlane.transform.TransformDirection(this.moveDirection);
                // The step is not scaled by dt, so the pan distance per frame depends on the frame
                // rate.
                this.moveDirection *= this.modeTowerPlacing.movingSpeed;
                this.pointToWatch.transform.Translate(this.moveDirection, Space.World);
            }
            else
            {
                this.targetRotation = Quaternion.LookRotation(this.pointToWatch.transform.position - transform.position, Vector3.up);
                // Turns a part of the way each frame; with dt 0.02 and speed 6.8 the factor is
                // 0.136.
                transform.rotation = Quaternion.Slerp(transform.rotation, this.targetRotation, this.dt * onChangeWModeRotationSpeed);
            }
            // The middle button zooms only when alternate control is off; F zooms in both control
            // schemes.
            if (Input.GetKey(KeyCode.Mouse2) && !alternateControlMode || Input.GetKey(KeyCode.F))
            {
                // Squared distance, compared with the squared zoomMin and zoomMax.
                this.rangeToTarget = (this.pointToWatch.transform.position - transform.position).sqrMagnitude;
                this.zoom = Input.GetAxis("Mouse Y") * this.zoomSpeed * this.dt;
                this.flNeedToMove = true;
                // At or inside the minimum range, upward mouse movement (zooming in) is blocked;
                // e.g. 200 against a minimum of 225 with Mouse Y 0.5 sets zoom to 0, while Mouse Y
                // -0.5 may still back out.
                if (!(rangeToTarget > zoomMin) && !(Input.GetAxis("Mouse Y") <= 0))
                {
                    this.zoom = 0;
                    this.flNeedToMove = false;
                }
                // At or beyond the maximum range, downward mouse movement (zooming out) is blocked
                // in the same way.
                if (!(rangeToTarget < zoomMax) && !(Input.GetAxis("Mouse Y") >= 0))
                {
                    this.zoom = 0;
                    this.flNeedToMove = false;
                }
                if (this.flNeedToMove)
                {
                    CameraWatchMode _switchValue7 = cameraWatchMode;
                    if (_switchValue7 == CameraWatchMode.top)
                    {
                        // Top mode zooms toward the watched object itself, not the look-at point;
                        // the orbit and re-aim below also run only while zooming is allowed.
                        transform.Translate(((this.modeTop.objectToWatch.transform.position - transform.position).normalized) * this.zoom, Space.World);
                        this.rotation = Input.GetAxis("Mouse X") * this.angleRotation * this.dt;
                        transform.RotateAround(this.pointToWatch.transform.position, Vector3.up, this.rotation);
                        this.targetRotation = Quaternion.LookRotation(this.pointToWatch.transform.position - transform.position, Vector3.up);
                        transform.rotation = Quaternion.Slerp(transform.rotation, this.targetRotation, this.dt * onChangeWModeRotationSpeed);
                    }
                    else if (_switchValue7 == CameraWatchMode.back)
                        transform.Translate(Vector3.forward * this.zoom, Space.Self);
                    else if (_switchValue7 == CameraWatchMode.towerPlacing)
                    {
                        transform.Translate(Vector3.forward * this.zoom, Space.Self);
                        this.rotation = Input.GetAxis("Mouse X") * this.angleRotation * this.modeTowerPlacing.angleRotationCoef * this.dt;
                        // This overload takes no point, so the camera turns about the world up
                        // axis without orbiting the look-at point.
                        transform.RotateAround(Vector3.up, rotation);
                    }
                }
            }
            else
            {
                CameraWatchMode _switchValue8 = cameraWatchMode;
                if (_switchValue8 == CameraWatchMode.top)
                {
                    // Edge orbit is skipped while the pointer is over a tower store button.
                    if (!MainSettingsController.registry.towerStore.buttonHover)
                    {
                        if (Input.mousePosition.x < Screen.width * this.partOfScreenToEdgeRotate && Input.GetAxis("Mouse X") < 0)
                        {
                            // The angle grows with depth into the band: on a 1000-pixel screen at
                            // x 50 it is (50-100)*0.1*200*dt, so -20 degrees at dt 0.02.
                            this.rotation = (Input.mousePosition.x - Screen.width * this.partOfScreenToEdgeRotate) * this.speedCoefToEdgeRotation * this.angleRotation * this.dt;
                            transform.RotateAround(this.pointToWatch.transform.position, Vector3.up, this.rotation);
                        }
                        if (Input.mousePosition.x > Screen.width * (1f - this.partOfScreenToEdgeRotate) && Input.GetAxis("Mouse X") > 0)
                        {
                            this.rotation = (Input.mousePosition.x - Screen.width * (1f - this.partOfScreenToEdgeRotate)) * this.speedCoefToEdgeRotation * this.angleRotation * this.dt;
                            transform.RotateAround(this.pointToWatch.transform.position, Vector3.up, this.rotation);
                        }
                    }
                }
                else if (_switchValue8 == CameraWatchMode.back)
                {
                    this.rotation = Input.GetAxis("Mouse X") * this.angleRotation * this.dt;
                    // Back mode orbits around the look-at point's own up axis, so yaw follows the
                    // watched object's tilt.
                    transform.RotateAround(this.pointToWatch.transform.position, this.pointToWatch.transform.up, this.rotation);
                    this.axMove = Input.GetAxis("Mouse Y");
                    this.rotation = this.axMove * this.angleRotation * this.dt;
                    // Pitch difference between camera and look-at point, wrapped into -180 to 180
                    // so that, e.g., 350-10=340 becomes -20.
                    this.dRot = transform.rotation.eulerAngles.x - this.pointToWatch.transform.rotation.eulerAngles.x;
                    if (!(this.dRot <= 180))
                        dRot -= 360;
                    else if (this.dRot < -180)
                        dRot += 360;
                    // Pitch is applied only while the difference stays within the minAngleY and
                    // maxAngleY limits for the given direction of mouse movement.
                    if (this.dRot < -1 * this.modeBack.minAngleY && this.axMove < 0 || this.dRot > -1 * this.modeBack.maxAngleY && this.axMove > 0)
                        transform.RotateAround(this.pointToWatch.transform.position, -1f * this.pointToWatch.transform.right, this.rotation);
                    // Roll is forced to zero after the two orbits so the horizon stays level.
                    float _tempDouble0 = 0;
                    Quaternion _tempQuat8 = transform.rotation;
                    Vector3 _eulerAngles = _tempQuat8.eulerAngles;
                    _eulerAngles.z = _tempDouble0;
                    _tempQuat8.eulerAngles = _eulerAngles;
                    transform.rotation = _tempQuat8;
                }
            }
        }
    }

    /// <summary>
    /// With turnNormal false it arcs the camera around the midpoint between itself and objectToLook
    /// to a spot offset by showCoordShift, under an external pause. With turnNormal true it ends
    /// any show and animates back to the current mode's stored position without overwriting it.
    /// </summary>
    public virtual IEnumerator SetLookAt(bool turnNormal, Transform objectToLook)
    {
        if (turnNormal)
        {
            // Clearing showingObject stops a running show loop at its next step, and clearing
            // switchingCMode lets the return switch start.
            this.showingObject = false;
            this.switchingCMode = false;
            StartCoroutine_Auto(SwitchCameraWatchMode(cameraWatchMode, false, onShowRotationSpeed, this.onShowMovingSpeed, this.onShowMovingMistake));
            this.mode = CameraMode.normal;
        }
        else
        {
            this.showingObject = true;
            while (this.switchingCMode)
                yield return StartCoroutine(MainSettingsController.registry.gui.WaitForPauseSeconds(this.dtSwitchMode));
            // Claimed for the whole show, so user control and other switches stay off; it stays
            // set after the show ends until a call with turnNormal true clears it.
            this.switchingCMode = true;
            if (drawCrossAim)
                this.drawCrossAim.blockPositioning = true;
            this.mode = CameraMode.lookAt;
            CameraWatchMode _switchValue9 = cameraWatchMode;
            // Stores the current mode's camera offset so the later return switch, which does not
            // store it again, goes back to where the camera was.
            if (_switchValue9 == CameraWatchMode.top)
                this.modeTop.oldPosition = transform.position - this.modeTop.objectToWatch.transform.position;
            else if (_switchValue9 == CameraWatchMode.back)
                this.modeBack.oldPosition = this.newCameraPositionObject.transform.localPosition;

            this.newCameraPositionObject.transform.parent = null;
            this.newCameraPositionObject.transform.position = objectToLook.position + this.showCoordShift;
            this.shiftTime = 0;
            this.limit = this.onShowMovingMistake * this.onShowMovingMistake;
            this.deltaSqr = (transform.position - newCameraPositionObject.transform.position).sqrMagnitude;
            // The midpoint is fixed at the start, so the arc does not change if objectToLook moves
            // during the show.
            center = (transform.position + objectToLook.position) / 2;
            // Turned off again at the end of the switch started by SetLookAt(true).
            MainSettingsController.registry.pauseScr.externalPauseMode = true;
            while (deltaSqr > limit)
            {
                if (!showingObject)
                {
                    break;
                }
                this.deltaSqr = (transform.position - this.newCameraPositionObject.transform.position).sqrMagnitude;
                this.shiftTime += dtSwitchMode;
                this.beginPos = transform.position - center;
                this.endPos = this.newCameraPositionObject.transform.position - center;
                transform.position = Vector3.Slerp(this.beginPos, this.endPos, this.shiftTime * this.onShowMovingSpeed) + center;
                this.targetRotation = Quaternion.LookRotation(objectToLook.position - transform.position, Vector3.up);
                transform.rotation = Quaternion.Slerp(transform.rotation, this.targetRotation, this.shiftTime * onShowRotationSpeed);
                yield return StartCoroutine(MainSettingsController.registry.gui.WaitForPauseSeconds(this.dtSwitchMode));
            }
            // The snap to the final view is skipped when the show was cancelled partway.
            if (this.showingObject)
            {
                transform.position = this.newCameraPositionObject.transform.position;
                transform.LookAt(objectToLook.transform);
            }
            this.showingObject = false;
        }
    }

    /// <summary>
    /// Reads the control scheme from the MainSettingsController scene object; alternate control
    /// turns off middle-button zoom in FollowPlayer.
    /// </summary>
    public virtual void ResetControl()
    {
        GameObject _tempGO0 = GameObject.Find("MainSettingsController");
        MainSettingsController _tempComp0 = _tempGO0.GetComponent(typeof(MainSettingsController)) as MainSettingsController;
        if (_tempComp0.alternateControl)
            alternateControlMode = true;
        else
            alternateControlMode = false;
    }

    public virtual void Main()
    {
    }
    #endregion
}
