/// <summary>
/// Gives a menu item its hover colour and sounds. Awake sets the normal colour, and the mouse enter
/// and exit handlers swap between the two colours. Hover and press sounds play only if a clip is
/// assigned, through an AudioSource that this script does not add itself.
/// </summary>
[System.Serializable]
public class MenuElement : UnityEngine.MonoBehaviour {
    public UnityEngine.Color hoverColor;
    public UnityEngine.Color unHoverColor;
    public UnityEngine.AudioClip hoverSound;
    public UnityEngine.AudioClip pressSound;
    public void OnMouseEnter() {
        renderer.material.color = hoverColor;
        if (hoverSound) {
            audio.clip = hoverSound;
            audio.Play();
        }
    }
    public void OnMouseExit() => renderer.material.color = unHoverColor;
    public void OnMouseUp() {
        if (pressSound) {
            audio.clip = pressSound;
            audio.Play();
        }
    }
    public void Awake() => renderer.material.color = unHoverColor;
}
