/*
 * Each time the component is enabled, it plays an attack sound in two stages on its AudioSource:
 * the first clip starting one second in, then, after a one-second wait, the second clip on loop.
 * Without an AudioSource nothing plays.
 */
using UnityEngine;
using System.Collections;

#pragma warning disable CS0109 // Member does not hide an inherited member; new keyword is not required
#pragma warning disable CS0168 // Variable is declared but never used
#pragma warning disable CS0219 // Variable is assigned but its value is never used
#pragma warning disable CS1522 // Empty switch block

[System.Serializable]
public class audio_Attack : MonoBehaviour
{
    public AudioClip first;

    public AudioClip second;

    public audio_Attack() {}

    public virtual IEnumerator OnAttack()
    {
        if (audio)
        {
            audio.clip = first;
            audio.Play();
            audio.time = 1f;
            yield return new WaitForSeconds(1f);
            audio.clip = second;
            audio.loop = true;
            audio.Play();
        }
    }

    public virtual void OnEnable()
    {
        StartCoroutine(OnAttack());
    }
}
