/*
 * Starts the attached AudioSource after a delay given in seconds, converting that delay into a
 * sample count.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class PlaySound : MonoBehaviour
{
    public int samplesPerSecond;
    public PlaySound()
    {
        samplesPerSecond = 44100;
    }
    public virtual void PlayCompleteSound(object delay)
    {
        AudioSource audio = (AudioSource) GetComponent(typeof(AudioSource));
        // A delay of "0.5" becomes 0.5 * 44100 = 22050 samples.
        audio.Play((ulong) (float.Parse((string) RuntimeServices.Coerce(delay, typeof(string))) * samplesPerSecond));
    }
    public virtual void Main()
    {
    }
}
