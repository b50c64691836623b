/*
 * Link button: hides itself or its parent when the android flag is off, and opens andoidURL when
 * clicked.
 */
using UnityEngine;

public class OpenUrl : MonoBehaviour
{
    public bool android = true;
    public bool IOS = true;
    public bool WP8 = true;

    public string andoidURL;
    public string iosURL;
    public string wp8URL;

    public bool disableParent;

    void Start ()
    {
        if (!android)
        {
            if (disableParent)
                transform.parent.gameObject.SetActive(false);

            else
            gameObject.SetActive(false);
        }
    }
	
   void OnClick()
    {
        Application.OpenURL(andoidURL);
    }
    
}
