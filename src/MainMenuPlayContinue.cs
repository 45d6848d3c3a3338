/// <summary>
/// Acts as a 3D-text menu button that changes colour and plays a sound on hover. When clicked, it
/// starts either a new game or a continued one. If its TextMesh text matches localized string 112,
/// it clears the load flag, resets resolution settings and starts loading scene 1. Otherwise it
/// sets the load flag and takes the scene index from the text before the first space of the first
/// line of SD/save.k, keeping the inspector value when that file is absent. With no localization
/// assigned, a click only plays the sound.
/// </summary>
[System.Serializable]
public class MainMenuPlayContinue : UnityEngine.MonoBehaviour {
    public Localization localization;
    public UnityEngine.Color hoverColor;
    public UnityEngine.Color unHoverColor;
    public int loadingSceneInd;
    public UnityEngine.AudioClip hoverSound;
    public UnityEngine.AudioClip buttonOnSound;
    public void Start() {
        // The AudioSource is added here, so the audio calls in the mouse handlers have a source to
        // play through.
        gameObject.AddComponent<UnityEngine.AudioSource>();
        renderer.material.color = unHoverColor;
    }
    public void OnMouseEnter() {
        renderer.material.color = hoverColor;
        audio.clip = hoverSound;
        audio.Play();
    }
    public void OnMouseExit() => renderer.material.color = unHoverColor;
    public void OnMouseUp() {
        audio.clip = buttonOnSound;
        audio.Play();
        MainMenuPlay menuPlay = UnityEngine.GameObject.Find("Technical/menuItems/mainmenu_play").GetComponent<MainMenuPlay>();
        if (localization) if (GetComponent<UnityEngine.TextMesh>().text == localization.GetLangString(112)) {
            menuPlay.GPTypeController.GetComponent<GPTypeController>().load = false;
            menuPlay.GPTypeController.GetComponent<GPTypeController>().GameplayType = GPType.Main;
            menuPlay.ResetRezolutionSettings();
            menuPlay.StartCoroutine_Auto(menuPlay.TurnLoading(1, true));
        } else {
            menuPlay.GPTypeController.GetComponent<GPTypeController>().load = true;
            menuPlay.GPTypeController.GetComponent<GPTypeController>().GameplayType = GPType.Main;
            if (System.IO.File.Exists(MainSettingsController.dataPath + "/SD/save.k")) {
                string[] lines = System.IO.File.ReadAllLines(MainSettingsController.dataPath + "/SD/save.k");
                string firstLine = lines[0];
                if (firstLine != null) loadingSceneInd = UnityScript.Lang.UnityBuiltins.parseInt(firstLine.Substring(0, firstLine.IndexOf(" ")));
            }
            menuPlay.StartCoroutine_Auto(menuPlay.TurnLoading(loadingSceneInd, false));
        }
    }
}
