/*
 * A capture point whose counter grows while no matching object is inside its trigger and shrinks
 * while one is. Timer only bundles a direction flag, a per-second step and a limit; the point uses
 * one Timer for the upper bound and one for the lower. On each unpaused frame the counter moves
 * toward the active limit. Its position between the two limits drives particle emission, the scale
 * of one object and the offset of another. Reaching the lower limit spawns a prefab, and a screen
 * text created in Awake shows the counter as a whole number.
 */
using UnityEngine;

[System.Serializable]
public class Timer
{
    [HideInInspector]
    public bool increase = true;
    public float step = 1.0f;
    public float limit;

    public Timer(float limit)
    {
        this.limit = limit;
    }

    public Timer(bool increase, float limit)
    {
        this.increase = increase;
        this.limit = limit;
    }

    public Timer(bool increase, float step, float limit)
    {
        this.increase = increase;
        this.step = step;
        this.limit = limit;
    }
}

[System.Serializable]
public class ControllablePoint : MonoBehaviour
{
    //Timer
    public Timer timerIncrease = new Timer(true, 100.0f);
    public Timer timerDecrease = new Timer(false, 0);
    public float startTimerValue = 100.0f;
    public float currentValue;
    //ParticleEmitter
    public ParticleEmitter emitter;
    public float maxEmit = 100.0f;
    public float minEmit = 10.0f;
    //Scale
    public Transform scalableObject;
    public Vector3 minLocalScale = Vector3.one;
    public Vector3 maxLocalScale = Vector3.one;
    //Shift
    public Transform movingObject;
    public Vector3 maxShift = Vector3.zero;
    public Vector3 minShift = Vector3.zero;
    Vector3 startPosition;
    //
    int currentValueInt;
    //
    bool increase = true;
    public ObjectId identifier;
    //
    public GameObject objectToInstance;
    public bool destroyAfterInstantiation = true;
    //Text parameters
    public Font font;
    public Material material;
    public TextAlignment alignment = TextAlignment.Center;
    public TextAnchor anchor = TextAnchor.UpperCenter;
    public float lineSpacing;
    public float tabSize;
    public FontStyle fontStyle;
    public float coefFontSize = 0.05f;
    //
    GameObject textGO;
    GUIText textGUI;

    MainSettingsController msc;

    /// <summary>
    /// Needs collider, emitter, scalableObject and movingObject assigned. The moving object's start
    /// position recorded here is the base for all later shifts.
    /// </summary>
    void Awake()
    {
        currentValue = startTimerValue;
        currentValueInt = (int)currentValue;

        collider.isTrigger = true;

        textGO = new GameObject("TimerGUI");
        textGUI = (GUIText)textGO.AddComponent(typeof(GUIText));

        textGUI.anchor = anchor;
        textGUI.alignment = alignment;
        textGUI.font = font;
        textGUI.material = material;
        textGUI.lineSpacing = lineSpacing;
        textGUI.tabSize = tabSize;
        textGUI.fontStyle = fontStyle;
        textGUI.text = currentValueInt.ToString();

        emitter.maxEmission = maxEmit;
        emitter.minEmission = maxEmit;

        scalableObject.localScale = maxLocalScale;
        startPosition = movingObject.localPosition;
    }

    void Start()
    {
        // Update reads this controller every frame.
        msc = MainSettingsController.registry.msc;
    }

    void  Update ()
    {
        if (msc.currentObjective)
        {
            // The text's y offset is screen height minus the current objective's posUnder, or 0
            // when there is no objective; x is then set to the screen centre.
            int posY = Screen.height - msc.currentObjective.posUnder;
            textGUI.pixelOffset = new Vector2(textGUI.pixelOffset.x, posY);
        }
        else
        {
            int posY = 0;
            textGUI.pixelOffset = new Vector2(textGUI.pixelOffset.x, posY);
        }

        textGUI.pixelOffset = new Vector2(Screen.width / 2, textGUI.pixelOffset.y);

        // Font size follows screen height: at 600 pixels and 0.05 it is 30.
        textGUI.fontSize = (int)(Screen.height * coefFontSize);
        // While time is paused, the counter and visuals freeze, but the text is still repositioned
        // and refreshed.
        if (Time.timeScale != 0)
        {
            if (increase)
            {
                if (currentValue < timerIncrease.limit)
                {
                    // The clamp keeps one long frame from overshooting the limit.
                    currentValue += (timerIncrease.step * Time.deltaTime);
                    if (currentValue > timerIncrease.limit)
                        currentValue = timerIncrease.limit;
                }
            }
            else
            {
                if (currentValue > timerDecrease.limit)
                {
                    currentValue -= (timerDecrease.step * Time.deltaTime);
                    if (currentValue < timerDecrease.limit)
                        currentValue = timerDecrease.limit;
                }
                else
                {
                    // Spawns on every unpaused frame the counter sits at the lower limit. With
                    // destroyAfterInstantiation, the point and its text are destroyed, so it
                    // spawns once.
                    Instantiate(objectToInstance, transform.position, Quaternion.identity);
                    if (destroyAfterInstantiation)
                    {
                        Destroy(textGO);
                        Destroy(gameObject);
                    }
                }
            }

            //На входе от 0 до 1, на выходе - от мин. до макс.
            float coef = (currentValue - timerDecrease.limit) / (timerIncrease.limit - timerDecrease.limit);
            // coef is the counter's position between the lower and upper limits, so the two limits
            // must differ. With limits 0 and 100, a counter of 40 gives 0.4 and an emission of
            // (100 - 10) * 0.4 + 10 = 46, used for both min and max.
            emitter.minEmission = (maxEmit - minEmit) * coef + minEmit;
            emitter.maxEmission = emitter.minEmission;
            //Уменьшение X
            float scaleShift = (maxLocalScale.x - minLocalScale.x) * coef + minLocalScale.x;
            // Each axis is interpolated between minLocalScale and maxLocalScale by coef. At coef 1
            // the result is maxLocalScale, the scale Awake starts with.
            Vector3 scale = scalableObject.localScale;
            scale.x = scaleShift;
            scalableObject.localScale = scale;
            //Уменьшение Y
            scaleShift = (maxLocalScale.y - minLocalScale.y) * coef + minLocalScale.y;
            scale = scalableObject.localScale;
            scale.y = scaleShift;
            scalableObject.localScale = scale;
            //Уменьшение Z
            scaleShift = (maxLocalScale.z - minLocalScale.z) * coef + minLocalScale.z;
            scale = scalableObject.localScale;
            scale.z = scaleShift;
            scalableObject.localScale = scale;
            //
            float posShift = startPosition.x
                            + ((maxShift.x - minShift.x) * coef + minShift.x);
            // Position is the start position plus a shift running from minShift at coef 0 to
            // maxShift at coef 1.
            Vector3 shiftPos = movingObject.localPosition;
            shiftPos.x = posShift;
            movingObject.localPosition = shiftPos;
            //
            posShift = startPosition.y
                            + ((maxShift.y - minShift.y) * coef + minShift.y);
            shiftPos = movingObject.localPosition;
            shiftPos.y = posShift;
            movingObject.localPosition = shiftPos;
            //
            posShift = startPosition.z
                            + ((maxShift.z - minShift.z) * coef + minShift.z);
            shiftPos = movingObject.localPosition;
            shiftPos.z = posShift;
            movingObject.localPosition = shiftPos;
        }

        // The cast truncates toward zero, so 99.7 shows as 99.
        currentValueInt = (int)currentValue;
        textGUI.text = currentValueInt.ToString();
    }

    void OnTriggerEnter(Collider collider)
    {
        // Only an object matching both the layer and the tag of identifier flips the direction.
        // The exit of such an object sets it back, with no count of how many are inside.
        if (collider.gameObject.layer == identifier.layer && collider.tag == identifier.tag)
            increase = false;
    }

    void OnTriggerExit(Collider collider)
    {
        if (collider.gameObject.layer == identifier.layer && collider.tag == identifier.tag)
            increase = true;
    }
}
