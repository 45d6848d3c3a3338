/// <summary>
/// Plays a randomly picked idle animation on the menu character. A coroutine chooses a clip name
/// and then waits for that clip's length multiplied by its speed before picking again. Each frame,
/// Update queues a two-second crossfade to the current clip.
/// </summary>
[System.Serializable]
public class MainMenuPlayerAnimation : UnityEngine.MonoBehaviour {
    public string curAnimClip;
    public void Awake() {
        curAnimClip = "idle";
        StartCoroutine_Auto(ChangeAnimation());
    }
    public System.Collections.IEnumerator ChangeAnimation() {
        for (; ; ) {
            int randomInt = UnityEngine.Random.Range(0, 4);
            if (randomInt == 0) curAnimClip = "idle"; else if (randomInt == 1) curAnimClip = "idle0"; else if (randomInt == 2) curAnimClip = "idle01"; else if (randomInt == 3) curAnimClip = "idle012"; else if (randomInt == 4) curAnimClip = "idle0123";
            yield return new UnityEngine.WaitForSeconds(animation[curAnimClip].length * animation[curAnimClip].speed);
        }
    }
    public void Update() => animation.CrossFadeQueued(curAnimClip, 2f, UnityEngine.QueueMode.CompleteOthers, UnityEngine.PlayMode.StopSameLayer);
}
