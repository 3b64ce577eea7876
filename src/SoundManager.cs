using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The sound and vibration switches, kept in PlayerPrefs. Each sound gets its own AudioSource on one
/// GameObject made on the first play; its clip is loaded from "Sound/" by the sound's name.
/// </summary>
public class SoundManager : SingleBase<SoundManager>
{
    private GameObject soundRoot;

    private Dictionary<SoundName, AudioSource> dicSource = new Dictionary<SoundName, AudioSource>();

    public bool IsSound
    {
        get { return PlayerPrefsTools.GetData("IsSound", true); }
        set { PlayerPrefsTools.SetData("IsSound", value); }
    }

    public bool IsVibrate
    {
        get { return PlayerPrefsTools.GetData("IsVibrate", true); }
        set { PlayerPrefsTools.SetData("IsVibrate", value); }
    }

    public void PlaySound(SoundName soundName, bool isLoop = false)
    {
        if (!IsSound)
            return;
        if (soundRoot == null)
        {
            // Made again after the scene's objects were destroyed.
            soundRoot = new GameObject("SoundManager");
            dicSource.Clear();
        }
        AudioSource source;
        if (!dicSource.TryGetValue(soundName, out source))
        {
            source = soundRoot.AddComponent<AudioSource>();
            source.clip = Resources.Load<AudioClip>("Sound/" + soundName);
            dicSource[soundName] = source;
        }
        source.loop = isLoop;
        source.Play();
    }

    public void Vibrate()
    {
        if (IsVibrate)
            Handheld.Vibrate();
    }
}
