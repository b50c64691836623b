/*
 * Limits how often the two kinds of sequin sound can play. Each Play call plays a random or chosen
 * clip through SoundPlayer and then closes its own gate. Update reopens that gate after delayTime
 * or delayTime2 seconds of frame time have passed. Calls made while a gate is closed are dropped.
 * sp is cached in Start, so playing needs Start to have run and SoundPlayer.Instance to exist by
 * then.
 */
using UnityEngine;

public class SequinsSoundController : MonoBehaviour
{
    public static SequinsSoundController Instance;

    public bool dntDestroyOnLoad;
    [SerializeField] 
    public bool use1Side = true;
    [SerializeField] 
    public bool use2Side = true;
    [SerializeField]
    public bool useDelay = true;
    [SerializeField] 
    public float delayTime = 0.1f;
    [SerializeField] 
    public float delayTime2 = 0.05f;

    private bool canPlaySound = true;
    private bool canPlaySound2 = true;
    private SoundPlayer sp;
    private float delayTimer = 0;
    private float delayTimer2 =0;

    public AudioClip[] sequinsSounds;
    public AudioClip[] sequins2Sounds;

    /// <summary>
    /// With dntDestroyOnLoad set, the first instance stays and later copies destroy themselves.
    /// Without it, each new instance replaces Instance.
    /// </summary>
    void Awake()
    {
        if (Application.isPlaying)
        {
            if (dntDestroyOnLoad)
            {
                DontDestroyOnLoad(gameObject);
                if (Instance != null && Instance != this)
                {
                    Destroy(gameObject);
                }
                else
                {
                    Instance = this;
                }
            }
            else
            {
                Instance = this;
            }
        }
    }

    void Start()
    {
        sp = SoundPlayer.Instance;
    }

    void Update()
    {
        UpdateDelayTimer(); 
    }

    void UpdateDelayTimer()
    {              
        if (canPlaySound == false)
        {
            delayTimer += Time.deltaTime;
                       
            // delayTime 0.1 at about 60 frames per second reopens the gate roughly six frames
            // after it closed.
            if (delayTimer >= delayTime)
            {
                delayTimer = 0;
                canPlaySound = true;               
            }
        }

        if (canPlaySound2 == false)
        {
            delayTimer2 += Time.deltaTime;

            if (delayTimer2 >= delayTime2)
            {
                delayTimer2 = 0;
                canPlaySound2 = true;
            }
        }
    }

    
    public void PlaySequinSound(int soundIndex = -1, float volume = 1) //1 side sound
    {
        if(use1Side)
        {           
            if (canPlaySound)
            {
                if (soundIndex == -1)
                {
                    // Passing -1 picks any clip, because the integer Random.Range excludes its
                    // upper bound; the array must not be empty.
                    sp.PlaySound(sequinsSounds[Random.Range(0, sequinsSounds.Length)], volume);                  
                }
                else
                {
                    sp.PlaySound(sequinsSounds[soundIndex], volume);
                }
               
                // The gate closes only when a sound actually played, so calls blocked by use1Side
                // leave it open.
                canPlaySound = false;
            }
        }
    }

    /// <summary>
    /// Works like PlaySequinSound, but uses the second clip array, use2Side and the shorter
    /// delayTime2 gate.
    /// </summary>
    public void PlaySequin2Sound(int soundIndex = -1, float volume = 1) //2 side sound
    {
        if(use2Side)
        {           
            if (canPlaySound2)
            {
                if (soundIndex == -1)
                {
                    sp.PlaySound(sequins2Sounds[Random.Range(0, sequins2Sounds.Length)], volume);                   
                }
                else
                {
                    sp.PlaySound(sequins2Sounds[soundIndex], volume);
                }
              
                canPlaySound2 = false;
            }
        }
    }


}
