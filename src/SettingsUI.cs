/*
 * Singleton settings screen that shows an "off" overlay image for background music and another for
 * sound effects when either is disabled. Start finds those images among the grandchildren of a
 * named background child and then hides the screen. Each later activation refreshes both overlays
 * from the saved settings.
 */
using UnityEngine;
using System.Xml.Serialization;
using UnityEngine.UI;

public class SettingsUI : MonoBehaviour 
{
    #region Field
    public static SettingsUI s_instance = null;

    Image   m_uiImgBgmOff        = null;
    Image   m_uiImgSfxOff        = null;
    #endregion  // Field

    #region Private Function
    void Start()
    {
        s_instance = this;

        // The lookup below still works while the object is inactive, because it walks transforms
        // by name.
        this.gameObject.SetActive(false);

        foreach (Transform child in this.transform)
        {
            if (child.name == "SettingsScreenBackground")
            {
                foreach (Transform grandChild in child.transform)
                {
                    if (grandChild.name == "off_bgm")
                        m_uiImgBgmOff = grandChild.gameObject.GetComponent<Image>();
                    if (grandChild.name == "off_sfx")
                        m_uiImgSfxOff = grandChild.gameObject.GetComponent<Image>();
                }
            }
        }
    }
    /// <summary>
    /// If the object starts active, Unity calls this before Start, while both images are still
    /// null, so the guards skip the refresh.
    /// </summary>
    void OnEnable()
    {
        if (m_uiImgBgmOff != null)
        {
            enableBgmOffImage(SaveManager.getSaveDataManager().getIsBgmEnabled());
        }

        if (m_uiImgSfxOff != null)
        {
            enableSfxOffImage(SaveManager.getSaveDataManager().getIsSfxEnabled());
        }
    }
    #endregion

    #region Public functions
    
    /// <summary>
    /// The value is inverted: true means the music is on, so the off overlay is hidden, and false
    /// shows it.
    /// </summary>
    public void enableBgmOffImage(bool p_value)
    {
        if (m_uiImgBgmOff != null)
        {
            if (p_value)
            {
                m_uiImgBgmOff.gameObject.SetActive(false);
            }
            else
                m_uiImgBgmOff.gameObject.SetActive(true);
        }
    }    

    public void enableSfxOffImage(bool p_value)
    {
        if (m_uiImgSfxOff != null)
        {
            if (p_value)
            {
                m_uiImgSfxOff.gameObject.SetActive(false);
            }
            else
                m_uiImgSfxOff.gameObject.SetActive(true);
        }
    }

    #endregion  // Public functions
}
