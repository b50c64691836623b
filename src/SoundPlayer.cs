/*
 * Plays audio clips that were loaded by name from Resources/Sounds. One-shots each get a new child
 * object with its own AudioSource. Loops play either on the shared loopSoundSource or on named
 * child objects kept in loopObjectsList. A delayed loop request is stored and counted down in
 * Update, and StopLoopSound cancels it. Every play call first checks that the clip's name is in
 * the loaded dictionary.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundPlayer : MonoBehaviour
{
    /// <summary>
    /// Maps each clip's name to the clip, filled once by GetAllSounds; play requests are checked
    /// against these keys.
    /// </summary>
    private Dictionary<string, AudioClip> sounds = new Dictionary<string, AudioClip>();
    /// <summary>
    /// Keys are the postfix followed by a running count; entries stay here after timed auto-destroy
    /// until StopAllOneshots clears the list.
    /// </summary>
    private SortedList<string, GameObject> oneshotObjectsList = new SortedList<string, GameObject>();
    /// <summary>
    /// Keyed by the caller's postfix, so only one named loop can exist per postfix.
    /// </summary>
    private SortedList<string, GameObject> loopObjectsList = new SortedList<string, GameObject>();
    
    public static SoundPlayer Instance;
    
    public bool dntDestroyOnLoad;
    
    public bool manualOneShotsClear = false;
    
    public AudioSource oneShotSoundsSource;
    public AudioSource loopSoundSource;
    public AudioSource[] sources;
    
    private bool isSoundMuted;
    
    private float delayedLoopPlay;
    private float delayedPlay;

    private AudioClip delayedLoopClip;
    private AudioClip delayedClip;

    private bool canStop;


    void Awake()
    {
        if (Application.isPlaying)
        {
            // With dntDestroyOnLoad the first instance survives scene loads and any later one
            // destroys itself; without it, each new instance replaces Instance.
            if (dntDestroyOnLoad)
            {
                DontDestroyOnLoad(gameObject);
                if (Instance != null)
                    Destroy(gameObject);
                else
                    Instance = this;
            }
            else
            {
                Instance = this;
            }
            // This still runs on a duplicate that was just destroyed, because Destroy takes effect
            // only at the end of the frame.
            GetAllSounds();
        }
    }

    void Update()
    {
        // The countdown runs only while canStop is set, which PlayLoopSound sets and
        // StopDelayedSound clears; for example, a 1.5 second delay at 60 fps fires after about 90
        // frames.
        if (delayedLoopPlay > 0 && canStop)
        {
            delayedLoopPlay -= Time.deltaTime;
            if (delayedLoopPlay <= 0)
            {
                delayedLoopPlay = 0;
                // Called with the default delay and postfix, so the delayed clip always goes to
                // the shared loopSoundSource.
                PlayLoopSound(delayedLoopClip);
            }
        }
    }

    void GetAllSounds()
    {
        // Every asset in the folder is cast to AudioClip, and Dictionary.Add throws if two clips
        // share a name.
        var sound = Resources.LoadAll("Sounds");
        if (sound.Length > 0)
            foreach (var obj in sound)
            {
                AudioClip c = (AudioClip)obj;
                sounds.Add(c.name, c);
            }
        else
            Debug.LogWarning("Can't find sounds in dir _assets/Resources/Sounds_!");
    }

    public void PlaySound(AudioClip clip, float volume = 1f)
    {
        if (clip)
        {
            // Only the name is looked up; the clip passed in is the one that plays.
            if(sounds.ContainsKey(clip.name))
                CreateOneShotObject(clip, clip.name, volume);
            else
                Debug.LogWarning("Can't find audioclip with name : " + clip.name);
        }
        else
            Debug.LogWarning("Audioclip not attached to script");
    }

    void CreateOneShotObject(AudioClip clip, string postfix, float volume = 1f)
    {
        var obj = new GameObject();
        obj.transform.parent = transform;
        var source = obj.AddComponent<AudioSource>();
        obj.name = "OneShotObject_" + postfix;
        // The key appends the list size plus one; for example, postfix "click" with two entries
        // already stored gives "click3".
        oneshotObjectsList.Add(postfix + (oneshotObjectsList.Count + 1), obj);
        source.volume = volume;
        source.PlayOneShot(clip);

        // With manualOneShotsClear the objects stay until StopOneShotSound or StopAllOneshots;
        // otherwise they are destroyed once the clip ends.
        if(!manualOneShotsClear)
            Destroy(obj, clip.length);
    }

    public void StopOneShotSound(string postfix)
    {
        // GameObject.Find matches the object's name, which has no counter, so only the first
        // active match is destroyed and its list entry stays.
        Destroy(GameObject.Find("OneShotObject_" + postfix));
    }
    
    public void StopAllOneshots()
    {
        // Objects already removed by timed Destroy are still passed here, then the whole list is
        // emptied.
        foreach (GameObject obj in oneshotObjectsList.Values)
        {
            Destroy(obj);
        }
        oneshotObjectsList.Clear();
    }
    
    public void PlayLoopSound(AudioClip clip, float delay = 0f, string postfix = "")
    {
        if (clip)
        {
            if (sounds.ContainsKey(clip.name))
            {
                // A delay of exactly 0 plays at once; a positive delay is handed to Update; a
                // negative delay is stored but never counts down, because Update requires a value
                // above 0.
                if (delay == 0)
                {
                    if (postfix == string.Empty)
                    {
                        // A loop already playing on the shared source is left as it is, not
                        // replaced by the new clip.
                        if (!loopSoundSource.isPlaying)
                        {
                            loopSoundSource.clip = sounds[clip.name];
                            loopSoundSource.loop = true;
                            loopSoundSource.Play();
                        }
                    }
                    else
                        CreateLoopObject(clip, postfix);
                }
                else
                {
                    // A new delayed request overwrites any pending one, and on this path the
                    // postfix is ignored.
                    delayedLoopPlay = delay;
                    delayedLoopClip = clip;
                    canStop = true;
                }
            }
            else
                Debug.LogWarning("Can't find audioclip with name : " + clip.name);
        }
        else
            Debug.LogWarning("Audioclip not attached to script");
    }

    void CreateLoopObject(AudioClip clip, string postfix)
    {
        var obj = new GameObject();
        obj.transform.parent = transform;
        var source = obj.AddComponent<AudioSource>();
        obj.name = "LoopSoundObject_" + postfix;
        source.clip = sounds[clip.name];
        source.loop = true;
        source.Play();
        // SortedList.Add throws if this postfix is already in use, after the object has already
        // been created.
        loopObjectsList.Add(postfix, obj);
    }

    public void StopLoopSound(string postfix = "")
    {
        // An empty postfix means the shared source: it is stopped and cleared, and any pending
        // delayed loop is cancelled too.
        if (postfix == string.Empty)
        {
            if (loopSoundSource)
            {
                loopSoundSource.Stop();
                loopSoundSource.loop = false;
                loopSoundSource.clip = null;
            }

            StopDelayedSound();
        }
        else
        {
            if (loopObjectsList.ContainsKey(postfix))
            {
                Destroy(loopObjectsList[postfix].gameObject);
                loopObjectsList.Remove(postfix);
            }
        }
    }

    void StopDelayedSound()
    {
        if (canStop)
        {
            canStop = false;
            delayedLoopPlay = 0;
            delayedLoopClip = null;
        }
    }

    public void MuteSounds(bool mute)
    {
        // Only the sources array is muted; one-shot and named loop objects made at runtime are not
        // in it.
        foreach (var item in sources)
        {
            item.mute = mute;
        }
    }

    public void SetLoopPitch(float value)
    {
        // Pitch applies to the shared loop source only, unlike SetLoopVolume, which also reaches
        // the named loops.
        loopSoundSource.pitch = value;
    }

    public void SetLoopVolume(float value)
    {
        loopSoundSource.volume = value;
        if (loopObjectsList.Count > 0)
        {
            foreach (var item in loopObjectsList.Values)
            {
                item.GetComponent<AudioSource>().volume = value;
            }
        }
    }
}
