/*
 * Manages the main menu's settings button and applies saved video settings when the menu loads. On
 * Awake it caches the post-effect components on the main camera and records which were enabled at
 * startup. It then makes sure a settings file exists, writing defaults that include a resolution
 * picked from the screen's list. Finally it reads that file to set resolution, fullscreen, quality
 * level, detail-level objects, camera effects, bloom and shadows. Clicking the button opens a
 * settings panel with a collider parented to it, and stops the menu camera from rotating.
 */
using System;
using UnityEngine;
using System.IO;
using UnityScript.Lang;
using Boo.Lang.Runtime;
using Array = UnityScript.Lang.Array;
[Serializable]
public class MainMenuSettings : MonoBehaviour
{
    // Variables
    public GameObject settingsGO;
    /// <summary>
    /// The open settings panel; OnMouseUp only creates a new panel while this is unset or
    /// destroyed.
    /// </summary>
    public GameObject settingsInst;
    public GameObject lockMenuCollider;
    public Color hoverColor;
    public Color unHoverColor;
    public AudioClip hoverSound;
    public AudioClip buttonOnSound;
    /// <summary>
    /// SetVideoSettings reads the entries at indices 0, 1 and 2 by quality level, so quality "5"
    /// needs at least three entries.
    /// </summary>
    public DetalizationLevelFeatures[] detalizationLevelFeatures;
    public DetalizationLevel detalizationLevel;
    public DetalizationLevelObjects[] detalizationLevelObjects;
    public GameObject mainCamera;
    public SSAOEffect SSAOScript;
    public ContrastEnhance ContrastEnhanceScript;
    public SunShafts SunShaftsScript;
    public Crease CreaseScript;
    public AntialiasingAsPostEffect AntialiasingAsPostEffectScript;
    /// <summary>
    /// These flags record whether each effect was enabled when Awake ran. ApplyDetalizationLevel
    /// only toggles effects whose flag is true, so an effect disabled in the scene at startup stays
    /// off at every level.
    /// </summary>
    private bool SSAOAvailable;
    private bool ContrastEnhanceAvailable;
    private bool SunShaftsAvailable;
    private bool CreaseAvailable;
    private bool AntialiasingAsPostEffectAvailable;
    /// <summary>
    /// When true, Awake returns at once, leaving the camera, effect and settings setup undone.
    /// </summary>
    public bool isFalse;
    public MainMenuSettings()
    {
        // This default is replaced when SetVideoSettings runs from Awake.
        this.detalizationLevel = DetalizationLevel.medium;
    }

    /// <summary>
    /// The steps run in a fixed order: effects are cached before SetVideoSettings applies levels,
    /// and the settings file is created before SetVideoSettings reads it.
    /// </summary>
    public virtual void Awake()
    {
        if (this.isFalse)
        {
            return;
        }
        // The AudioSource added here is what the hover and click handlers play through.
        this.gameObject.AddComponent(typeof(AudioSource));
        this.renderer.material.color = this.unHoverColor;
        this.mainCamera = GameObject.Find("Technical/Main Camera");
        this.SSAOScript = this.mainCamera.GetComponent("SSAOEffect") as SSAOEffect;
        this.ContrastEnhanceScript = this.mainCamera.GetComponent("ContrastEnhance") as ContrastEnhance;
        this.SunShaftsScript = this.mainCamera.GetComponent("SunShafts") as SunShafts;
        this.CreaseScript = this.mainCamera.GetComponent("Crease") as Crease;
        this.AntialiasingAsPostEffectScript = this.mainCamera.GetComponent("AntialiasingAsPostEffect") as AntialiasingAsPostEffect;
        // The Unity object-to-bool check treats missing components as false, so their availability
        // flags keep the default false.
        if ((bool)(this.SSAOScript as MonoBehaviour) != false)
        {
            this.SSAOAvailable = (bool)((this.SSAOScript as MonoBehaviour).enabled);
        }
        if ((bool)(this.ContrastEnhanceScript as MonoBehaviour) != false)
        {
            this.ContrastEnhanceAvailable = (bool)((this.ContrastEnhanceScript as MonoBehaviour).enabled);
        }
        if ((bool)(this.SunShaftsScript as MonoBehaviour) != false)
        {
            this.SunShaftsAvailable = (bool)((this.SunShaftsScript as MonoBehaviour).enabled);
        }
        if ((bool)(this.CreaseScript as MonoBehaviour) != false)
        {
            this.CreaseAvailable = (bool)((this.CreaseScript as MonoBehaviour).enabled);
        }
        if ((bool)(this.AntialiasingAsPostEffectScript as MonoBehaviour) != false)
        {
            this.AntialiasingAsPostEffectAvailable = (bool)((this.AntialiasingAsPostEffectScript as MonoBehaviour).enabled);
        }
        MainMenuSettings.CheckSettingsFile();
        this.SetVideoSettings();
    }

    /// <summary>
    /// Plays the hover sound and tints the button until OnMouseExit restores the normal color.
    /// </summary>
    public virtual void OnMouseEnter()
    {
        this.audio.clip = this.hoverSound;
        this.audio.Play();
        this.renderer.material.color = this.hoverColor;
    }

    public virtual void OnMouseExit()
    {
        this.renderer.material.color = this.unHoverColor;
    }

    public virtual void OnMouseUp()
    {
        // Nothing happens while a panel is already open, so repeated clicks do not stack panels.
        if (!(bool)this.settingsInst)
        {
            this.audio.clip = this.buttonOnSound;
            this.audio.Play();
            this.settingsInst = (GameObject)GameObject.Instantiate(this.settingsGO, this.transform.position, this.transform.rotation);
            // Parenting the collider to the panel means it goes away when the panel is destroyed.
            GameObject lockMenuColliderInstance = (GameObject)GameObject.Instantiate(this.lockMenuCollider, this.transform.position, this.transform.rotation);
            lockMenuColliderInstance.transform.parent = this.settingsInst.transform;
            ((MainMenuCamera)GameObject.FindWithTag("MainCamera").GetComponent(typeof(MainMenuCamera))).rotate = false;
        }
    }

    /// <summary>
    /// Picks a resolution whose aspect ratio matches the last entry of Screen.resolutions and whose
    /// width is at least 1000. An exact match comes first, then the nearest aspect, then the
    /// array's last entry. The array is expected to hold at least one resolution, since both the
    /// target and the fallback index its last entry.
    /// </summary>
    private static Resolution getOptimalResolution(Resolution[] resolutionArray)
    {
        Resolution arr = new Resolution();
        // The target aspect comes from Screen.resolutions, not from the parameter. For example, a
        // last entry of 1920x1080 gives about 1.7778.
        float width = Screen.resolutions[Screen.resolutions.Length - 1].width;
        float height = Screen.resolutions[Screen.resolutions.Length - 1].height;
        float targetAspect = width / height;
        float aspect = 0f;
        if (!(arr.width != 0) || !(arr.height != 0))
        {
            // Holds one aspect per resolution at the same index, so aspects[i] belongs to
            // resolutionArray[i].
            Array aspects = new Array();
            for (int i = 0; i < resolutionArray.Length; ++i)
            {
                width = resolutionArray[i].width;
                height = resolutionArray[i].height;
                aspect = width / height;
                aspects.Push(aspect);
                MonoBehaviour.print("" + width + " " + height + " " + aspect);
            }
            // This exact-match pass goes upward and skips the last entry, which is the target
            // itself. The first entry with width 1000 or more and the same aspect wins. For
            // example, 1280x720 matches a 1920x1080 target.
            for (int i = 0; i < aspects.length - 1; ++i)
            {
                if (resolutionArray[i].width >= 1000)
                {
                    MonoBehaviour.print("optimal finding" + aspects[i] + " " + targetAspect);
                    if (RuntimeServices.EqualityOperator(aspects[i], targetAspect))
                    {
                        arr.width = resolutionArray[i].width;
                        arr.height = resolutionArray[i].height;
                        MonoBehaviour.print("optimal found");
                        break;
                    }
                }
            }
            // This pass runs only when no exact match was found.
            if (!(arr.width != 0) || !(arr.height != 0))
            {
                // This starting value is far larger than any real aspect difference, so the first
                // entry checked is always taken.
                float nearestDifference = 999f;
                // The pass walks downward from the entry before the last and stops at the first
                // entry narrower than 1000, so entries below that one are never checked.
                for (int i = resolutionArray.Length - 2; i >= 0; --i)
                {
                    if (resolutionArray[i].width < 1000)
                    {
                        break;
                    }
                    width = resolutionArray[i].width;
                    height = resolutionArray[i].height;
                    aspect = width / height;
                    MonoBehaviour.print("nearest finding " + Mathf.Abs(targetAspect - aspect) + " " + nearestDifference + " " + aspect + " " + width + " " + height);
                    // A tie also replaces the pick, and the walk goes downward, so among equally
                    // close aspects the lowest index wins. For example, with a 1.7778 target,
                    // 1680x1050 (1.6) is taken first and is then replaced by 1600x900 (about
                    // 1.7778).
                    if (!(Mathf.Abs(targetAspect - aspect) > nearestDifference))
                    {
                        arr.width = resolutionArray[i].width;
                        arr.height = resolutionArray[i].height;
                        nearestDifference = Mathf.Abs(targetAspect - aspect);
                    }
                }
            }
            MonoBehaviour.print(" targetAR = " + targetAspect + " " + arr.width + " - " + arr.height);
            // If both passes found nothing, the array's last entry is used.
            if (!(arr.width != 0) || !(arr.height != 0))
            {
                arr.width = resolutionArray[(resolutionArray).Length-1].width;
                arr.height = resolutionArray[(resolutionArray).Length-1].height;
            }
            MonoBehaviour.print("3 targetAR =" + targetAspect + " " + arr.width + " - " + arr.height);
        }
        return arr;
    }

    /// <summary>
    /// Runs on every Awake, but it writes default settings only when the file is absent and never
    /// rewrites an existing file. The resolution is computed even when the file already exists.
    /// </summary>
    public static void CheckSettingsFile()
    {
        Resolution arr = getOptimalResolution(Screen.resolutions);
        // The SD folder under the data path is created here if it is missing.
        DirectoryInfo dataDirectory = new DirectoryInfo(MainSettingsController.getDataPath() + "/SD");
        if (!dataDirectory.Exists)
        {
            dataDirectory.Create();
        }
        if (!File.Exists(MainSettingsController.getDataPath() + "/Settings.k"))
        {
            // The index layout must match SetVideoSettings: 4 and 5 are the width and height, 6 is
            // fullscreen, 7 is the quality level, 9 is bloom and 10 is shadows.
            Array array = new Array();
            array[array.length] = "PlayerName";
            array[array.length] = "redbloodon";
            array[array.length] = "0.5";
            array[array.length] = "0.3";
            MonoBehaviour.print("ololo1");
            array[array.length] = string.Empty + arr.width;
            array[array.length] = string.Empty + arr.height;
            array[array.length] = "True";
            // The default quality level "1" makes SetVideoSettings choose quality 1 and the detail
            // level of detalizationLevelFeatures[0].
            array[array.length] = "1";
            array[array.length] = "wasdControl";
            array[array.length] = "False";
            array[array.length] = "False";
            array[array.length] = "True";
            MonoBehaviour.print("ololo2");
            nz.WriteArrayToFile(array, MainSettingsController.getDataPath() + "/Settings.k");
        }
    }

    /// <summary>
    /// Objects whose level is above the requested one are deactivated, objects at that level are
    /// activated, and lower-level objects are activated unless they are marked thisLevelOnly. Every
    /// feature entry with the requested level then sets the effects, so when several entries match,
    /// the last one wins.
    /// </summary>
    public virtual void ApplyDetalizationLevel(DetalizationLevel level)
    {
        // Effects are changed only when their startup flag equals this true value, which means
        // only effects that were enabled at Awake.
        bool available = true;
        if (level == DetalizationLevel.high)
        {
            DetalizationLevelObjects[] levelObjects = this.detalizationLevelObjects;
            for (int i = 0; i < levelObjects.Length; ++i)
            {
                DetalizationLevelObjects entry = levelObjects[i];
                if (entry.detalizationLevel == DetalizationLevel.high)
                {
                    for (int j = 0; j < entry.gameObjects.Length; ++j)
                    {
                        entry.gameObjects[j].SetActiveRecursively(true);
                    }
                }
                else if (entry.detalizationLevel == DetalizationLevel.medium)
                {
                    // Medium objects marked thisLevelOnly are left in whatever state they already
                    // have at high.
                    if (!entry.thisLevelOnly)
                    {
                        for (int j = 0; j < entry.gameObjects.Length; ++j)
                        {
                            entry.gameObjects[j].SetActiveRecursively(true);
                        }
                    }
                }
                else if (entry.detalizationLevel == DetalizationLevel.low)
                {
                    if (!entry.thisLevelOnly)
                    {
                        for (int j = 0; j < entry.gameObjects.Length; ++j)
                        {
                            entry.gameObjects[j].SetActiveRecursively(true);
                        }
                    }
                }
            }
            DetalizationLevelFeatures[] features = this.detalizationLevelFeatures;
            for (int i = 0; i < features.Length; ++i)
            {
                DetalizationLevelFeatures feature = features[i];
                if (feature.detalizationLevel == DetalizationLevel.high)
                {
                    // Each effect also needs a cached component, so a missing camera script is
                    // skipped.
                    if (this.SSAOScript != null && this.SSAOAvailable == available)
                    {
                        this.SSAOScript.enabled = feature.ssao;
                    }
                    if (this.ContrastEnhanceScript != null && this.ContrastEnhanceAvailable == available)
                    {
                        this.ContrastEnhanceScript.enabled = feature.contrastEnhance;
                    }
                    if (this.SunShaftsScript != null && this.SunShaftsAvailable == available)
                    {
                        this.SunShaftsScript.enabled = feature.sunShafts;
                    }
                    if (this.CreaseScript != null && this.CreaseAvailable == available)
                    {
                        this.CreaseScript.enabled = feature.crease;
                    }
                    if (this.AntialiasingAsPostEffectScript != null && this.AntialiasingAsPostEffectAvailable == available)
                    {
                        this.AntialiasingAsPostEffectScript.enabled = feature.antialiasing;
                    }
                }
            }
        }
        else if (level == DetalizationLevel.medium)
        {
            DetalizationLevelObjects[] levelObjects = this.detalizationLevelObjects;
            for (int i = 0; i < levelObjects.Length; ++i)
            {
                DetalizationLevelObjects entry = levelObjects[i];
                if (entry.detalizationLevel == DetalizationLevel.high)
                {
                    // At medium, high-detail objects are turned off so that lowering the level
                    // undoes an earlier high setting.
                    for (int j = 0; j < entry.gameObjects.Length; ++j)
                    {
                        entry.gameObjects[j].SetActiveRecursively(false);
                    }
                }
                else if (entry.detalizationLevel == DetalizationLevel.medium)
                {
                    for (int j = 0; j < entry.gameObjects.Length; ++j)
                    {
                        entry.gameObjects[j].SetActiveRecursively(true);
                    }
                }
                else if (entry.detalizationLevel == DetalizationLevel.low)
                {
                    // Low objects marked thisLevelOnly are not deactivated here; they keep their
                    // current state.
                    if (!entry.thisLevelOnly)
                    {
                        for (int j = 0; j < entry.gameObjects.Length; ++j)
                        {
                            entry.gameObjects[j].SetActiveRecursively(true);
                        }
                    }
                }
            }
            DetalizationLevelFeatures[] features = this.detalizationLevelFeatures;
            for (int i = 0; i < features.Length; ++i)
            {
                DetalizationLevelFeatures feature = features[i];
                if (feature.detalizationLevel == DetalizationLevel.medium)
                {
                    if (this.SSAOScript != null && this.SSAOAvailable == available)
                    {
                        this.SSAOScript.enabled = feature.ssao;
                    }
                    if (this.ContrastEnhanceScript != null && this.ContrastEnhanceAvailable == available)
                    {
                        this.ContrastEnhanceScript.enabled = feature.contrastEnhance;
                    }
                    if (this.SunShaftsScript != null && this.SunShaftsAvailable == available)
                    {
                        this.SunShaftsScript.enabled = feature.sunShafts;
                    }
                    if (this.CreaseScript != null && this.CreaseAvailable == available)
                    {
                        this.CreaseScript.enabled = feature.crease;
                    }
                    if (this.AntialiasingAsPostEffectScript != null && this.AntialiasingAsPostEffectAvailable == available)
                    {
                        this.AntialiasingAsPostEffectScript.enabled = feature.antialiasing;
                    }
                }
            }
        }
        else if (level == DetalizationLevel.low)
        {
            DetalizationLevelObjects[] levelObjects = this.detalizationLevelObjects;
            for (int i = 0; i < levelObjects.Length; ++i)
            {
                DetalizationLevelObjects entry = levelObjects[i];
                DetalizationLevel entryLevel = entry.detalizationLevel;
                // At low, every high and medium object is deactivated, and every low object is
                // activated whatever its thisLevelOnly flag.
                if (entryLevel == DetalizationLevel.high || entryLevel == DetalizationLevel.medium)
                {
                    for (int j = 0; j < entry.gameObjects.Length; ++j)
                    {
                        entry.gameObjects[j].SetActiveRecursively(false);
                    }
                }
                else if (entryLevel == DetalizationLevel.low)
                {
                    for (int j = 0; j < entry.gameObjects.Length; ++j)
                    {
                        entry.gameObjects[j].SetActiveRecursively(true);
                    }
                }
            }
            DetalizationLevelFeatures[] features = this.detalizationLevelFeatures;
            for (int i = 0; i < features.Length; ++i)
            {
                DetalizationLevelFeatures feature = features[i];
                if (feature.detalizationLevel == DetalizationLevel.low)
                {
                    if (this.SSAOScript != null && this.SSAOAvailable == available)
                    {
                        this.SSAOScript.enabled = feature.ssao;
                    }
                    if (this.ContrastEnhanceScript != null && this.ContrastEnhanceAvailable == available)
                    {
                        this.ContrastEnhanceScript.enabled = feature.contrastEnhance;
                    }
                    if (this.SunShaftsScript != null && this.SunShaftsAvailable == available)
                    {
                        this.SunShaftsScript.enabled = feature.sunShafts;
                    }
                    if (this.CreaseScript != null && this.CreaseAvailable == available)
                    {
                        this.CreaseScript.enabled = feature.crease;
                    }
                    if (this.AntialiasingAsPostEffectScript != null && this.AntialiasingAsPostEffectAvailable == available)
                    {
                        this.AntialiasingAsPostEffectScript.enabled = feature.antialiasing;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reads the settings file that CheckSettingsFile guarantees exists, and applies display,
    /// quality, detail, bloom and shadow settings from fixed indices.
    /// </summary>
    public virtual void SetVideoSettings()
    {
        Array array = new Array();
        array = nz.FileToArray(MainSettingsController.getDataPath() + "/Settings.k");
        bool fullScreen;
        // Only the exact text "False" turns fullscreen off; any other value means fullscreen.
        if (RuntimeServices.EqualityOperator(array[6], "False"))
        {
            fullScreen = false;
        }
        else
        {
            fullScreen = true;
        }
        // The resolution changes only when the size or fullscreen mode differs from the current
        // screen, which avoids a redundant switch.
        if (!(Screen.width == UnityBuiltins.parseInt(array[4].ToString()) && Screen.height == UnityBuiltins.parseInt(array[5].ToString())) || Screen.fullScreen != fullScreen)
        {
            Screen.SetResolution(UnityBuiltins.parseInt(array[4].ToString()), UnityBuiltins.parseInt(array[5].ToString()), fullScreen);
        }
        // Quality levels map onto feature entries: "0" and "1" use entry 0, "2" to "4" use entry
        // 1, and "5" uses entry 2. Any other text falls back to quality 3 with entry 1.
        object qualityLevel = array[7];
        if (RuntimeServices.EqualityOperator(qualityLevel, "0"))
        {
            // Quality levels 0 to 2 are set without expensive changes, while 3 to 5 and the
            // fallback pass true.
            QualitySettings.SetQualityLevel(0, false);
            this.detalizationLevel = this.detalizationLevelFeatures[0].detalizationLevel;
            this.ApplyDetalizationLevel(this.detalizationLevelFeatures[0].detalizationLevel);
        }
        else if (RuntimeServices.EqualityOperator(qualityLevel, "1"))
        {
            QualitySettings.SetQualityLevel(1, false);
            this.detalizationLevel = this.detalizationLevelFeatures[0].detalizationLevel;
            this.ApplyDetalizationLevel(this.detalizationLevelFeatures[0].detalizationLevel);
        }
        else if (RuntimeServices.EqualityOperator(qualityLevel, "2"))
        {
            QualitySettings.SetQualityLevel(2, false);
            this.detalizationLevel = this.detalizationLevelFeatures[1].detalizationLevel;
            this.ApplyDetalizationLevel(this.detalizationLevelFeatures[1].detalizationLevel);
        }
        else if (RuntimeServices.EqualityOperator(qualityLevel, "3"))
        {
            QualitySettings.SetQualityLevel(3, true);
            this.detalizationLevel = this.detalizationLevelFeatures[1].detalizationLevel;
            this.ApplyDetalizationLevel(this.detalizationLevelFeatures[1].detalizationLevel);
        }
        else if (RuntimeServices.EqualityOperator(qualityLevel, "4"))
        {
            QualitySettings.SetQualityLevel(4, true);
            this.detalizationLevel = this.detalizationLevelFeatures[1].detalizationLevel;
            this.ApplyDetalizationLevel(this.detalizationLevelFeatures[1].detalizationLevel);
        }
        else if (RuntimeServices.EqualityOperator(qualityLevel, "5"))
        {
            QualitySettings.SetQualityLevel(5, true);
            this.detalizationLevel = this.detalizationLevelFeatures[2].detalizationLevel;
            this.ApplyDetalizationLevel(this.detalizationLevelFeatures[2].detalizationLevel);
        }
        else
        {
            QualitySettings.SetQualityLevel(3, true);
            this.detalizationLevel = this.detalizationLevelFeatures[1].detalizationLevel;
            this.ApplyDetalizationLevel(this.detalizationLevelFeatures[1].detalizationLevel);
        }
        // Bloom is on only for the exact text "True"; any other value turns it off.
        bool bloomEnabled = RuntimeServices.EqualityOperator(array[9], "True");
        BloomAndLensFlares bloom = null;
        // Bloom is looked up on Camera.main, which may not be the object found by path in Awake.
        bloom = Camera.main.GetComponent("BloomAndLensFlares") as BloomAndLensFlares;
        SettingsMenu.SetBloom(bloomEnabled, bloom);
        MainMenuPlay mainMenuPlay;
        // The shadow light stays null when the play menu item is not in the scene, and it is still
        // passed to SetShadows.
        Light shadowLight = null;
        if ((bool)GameObject.Find("Technical/menuItems/mainmenu_play"))
        {
            mainMenuPlay = (MainMenuPlay)GameObject.Find("Technical/menuItems/mainmenu_play").gameObject.GetComponent(typeof(MainMenuPlay));
            shadowLight = mainMenuPlay.lightWithShadow;
        }
        // As with bloom, shadows are on only for the exact text "True".
        bool shadowsEnabled = RuntimeServices.EqualityOperator(array[10], "True");
        SettingsMenu.SetShadows(shadowsEnabled, shadowLight);
    }
}
