/*
 * Mute toggle that persists the "MusicIsMuted" preference. It mutes the assigned AudioSource, or
 * the global AudioListener volume when none is assigned, and swaps the button sprite to match.
 */
using UnityEngine;

public class MuteSound : MonoBehaviour 
{
    public AudioSource aSource;
    public Sprite soundOn;
    public Sprite soundOff;

    UI2DSprite buttonSprite;
    bool isMuted;

    void OnEnable()
    {
        buttonSprite = GetComponent<UI2DSprite>();

        // Only a stored 1 applies mute here. Otherwise just the "on" sprite is shown.
        if (PlayerPrefs.GetInt("MusicIsMuted", 0) == 1)
        {
            isMuted = true;

            if (aSource)
            {
                aSource.mute = isMuted;
            }
                
            else
            {
                AudioListener.volume = isMuted ? 0 : 1;
            }

            buttonSprite.sprite2D = soundOff;
        }
        else
            buttonSprite.sprite2D = soundOn;
    }

    void OnClick()
    {
        ToggleMusic();
    }

    /// <summary>
    /// Flips the flag, saves it and updates the sprite, then applies it to the same target that
    /// OnEnable uses.
    /// </summary>
    void ToggleMusic()
    {
        if (!isMuted)
        {
            isMuted = true;
            PlayerPrefs.SetInt("MusicIsMuted", 1);

            buttonSprite.sprite2D = soundOff;
        }
        else
        {
            isMuted = false;
            PlayerPrefs.SetInt("MusicIsMuted", 0);
            buttonSprite.sprite2D = soundOn;
        }

        if (aSource)
        {
            aSource.mute = isMuted;
        }
            
        else
        {
            AudioListener.volume = isMuted ? 0 : 1;
        }
    }
}
