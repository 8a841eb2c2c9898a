/*
 * Draws the settings screen with Unity's immediate-mode GUI: music and effects toggles, progress
 * reset, language cycling, purchase restore, social login and logout, player ID and version text,
 * and a back button. Update advances an angle that OnGUI uses to spin two cog images in opposite
 * directions. OnGUI also turns the player-ID sync answer into a popup state held in m_popupType.
 * It disables its own widgets while a popup is open, then draws the popup last with the GUI
 * re-enabled, so only the popup responds. Start must run before OnGUI, because every drawing path
 * uses the MB_Menu it looks up.
 */
using UnityEngine;

public class MB_Menu_Settings : MonoBehaviour
{
    public enum MB_MenuSoundButtonsState
    {
        MB_StateSoundOn,
        MB_StateSoundOff
    }

    /// <summary>
    /// None means no popup is open and the main buttons are usable; each other value has its own
    /// case in OnGUIPopup.
    /// </summary>
    public enum MB_PopupType
    {
        MB_PopupType_None,
        MB_PopupType_Reset,
        MB_PopupType_SyncError,
        MB_PopupType_SynOk,
        MB_PopupType_Error2,
        MB_PopupType_Reset2
    }

    /// <summary>
    /// Assigned to GUI.depth at the start of every OnGUI; in Unity, lower depth values are drawn on
    /// top of higher ones.
    /// </summary>
    public int m_depth;

    public GUIStyle m_style01;

    public Texture2D m_background;

    public Texture2D m_buttonsoundOn;

    public Texture2D m_buttonsoundOff;

    public Texture2D m_buttonsoundFxOn;

    public Texture2D m_buttonsoundFxOff;

    public MB_Menu.MB_Menu_Texture m_flag;

    public MB_Menu.MB_Menu_Texture m_cogs;

    public MB_Menu_Button m_sound;

    public MB_Menu_Button m_soundFx;

    public MB_Menu_Button m_reset;

    public MB_Menu_Button m_more;

    public MB_Menu_Button m_credits;

    public MB_Menu_Button m_language;

    public MB_Menu_Button m_back;

    public MB_Menu_Button m_buttonRestore;

    public MB_Menu_Button m_cheat;

    public MB_Menu_Button m_faceBookConnect;

    public MB_Menu_Button m_faceBookLogout;

    public MB_Menu.MB_Menu_Text m_playerID;

    public Rect m_version;

    public MB_Menu.MB_Menu_Texture m_popupBackground;

    public Texture2D m_popupTransparent;

    public Rect m_popupText;

    public MB_Menu_Button m_popupYes;

    public MB_Menu_Button m_popupNo;

    public MB_Menu_Button m_popupCancel;

    public MB_Menu_Button m_popupNoSync;

    public Rect m_popupNoRestore;

    /// <summary>
    /// Degrees per second added to m_angle; a negative value turns the first cog the other way, and
    /// Update wraps the angle in both directions.
    /// </summary>
    public float m_angleSpeed;

    private MB_Menu m_menu;

    /// <summary>
    /// Set by the reset and logout buttons or by the sync answer in OnGUI. Cleared by the popup
    /// buttons, the back button, or the player ID's m_ok flag.
    /// </summary>
    private MB_PopupType m_popupType = MB_PopupType.MB_PopupType_None;

    /// <summary>
    /// Kept in [0, 360) by Update and read by OnGUI as the cog rotation.
    /// </summary>
    private float m_angle;

    public void Start()
    {
        // Requires a scene object named "Menu" that carries an MB_Menu; if there is none,
        // GameObject.Find returns null and the GetComponent call throws.
        m_menu = GameObject.Find("Menu").GetComponent<MB_Menu>();
    }

    public void Update()
    {
        // One wrap step per frame keeps the angle in range as long as a single frame's step stays
        // under 360. For example, 350 + 90 * 0.2 = 368, which wraps to 8.
        m_angle += m_angleSpeed * Time.deltaTime;
        if (m_angle < 0f)
        {
            m_angle += 360f;
        }
        if (m_angle >= 360f)
        {
            m_angle -= 360f;
        }
    }

    public void OnGUIPopup()
    {
        // Each popup text is drawn with word wrap forced on, and this saved value restores the
        // shared style afterwards so other text drawn with m_style01 is unaffected.
        bool wordWrap = m_menu.m_style01.wordWrap;
        // A full-screen transparent texture behind the popup panel covers the settings screen
        // underneath.
        GUI.DrawTexture(Utility_Misc.UpdateDimension(Utility_Misc.m_screenRect), m_popupTransparent);
        GUI.DrawTexture(Utility_Misc.UpdateDimension(m_popupBackground.m_position), m_popupBackground.m_texture);
        // None has no case, so only the backdrop would be drawn; OnGUI calls this method only when
        // a popup type is set.
        switch (m_popupType)
        {
            case MB_PopupType.MB_PopupType_Reset:
                m_menu.m_style01.wordWrap = true;
                Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_popupText), MB_PersistentData.m_instance.GetText(0), m_menu.m_style01, false, 2, 2, m_menu.m_style02.normal.textColor, Color.black, TextAnchor.MiddleCenter, Vector3.one);
                m_menu.m_style01.wordWrap = wordWrap;
                // Declining only closes the popup; nothing is saved.
                if (m_popupNo.GuiButton(Utility_Misc.UpdateDimension(m_popupNo.m_position), MB_PersistentData.m_instance.GetText(48), m_popupNo.m_style, false, m_menu.m_style01, false))
                {
                    m_popupType = MB_PopupType.MB_PopupType_None;
                }
                // Confirming calls SavePrefs(true), plays the menu sound and closes the popup.
                if (m_popupYes.GuiButton(Utility_Misc.UpdateDimension(m_popupYes.m_position), MB_PersistentData.m_instance.GetText(47), m_popupYes.m_style, false, m_menu.m_style01, false))
                {
                    MB_PersistentData.m_instance.SavePrefs(true);
                    MB_PersistentData.m_instance.PlaySound("Menu", false, false);
                    m_popupType = MB_PopupType.MB_PopupType_None;
                }
                break;
            // Three choices: the m_popupNo button calls ImportFrom, the m_popupYes button calls
            // ExportTo, and the cancel button drops the sync entirely.
            case MB_PopupType.MB_PopupType_SynOk:
                m_menu.m_style01.wordWrap = true;
                Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_popupText), MB_PersistentData.m_instance.GetText(128), m_menu.m_style01, false, 2, 2, m_menu.m_style02.normal.textColor, Color.black, TextAnchor.MiddleCenter, Vector3.one);
                m_menu.m_style01.wordWrap = wordWrap;
                if (m_popupNo.GuiButton(Utility_Misc.UpdateDimension(m_popupNo.m_position), MB_PersistentData.m_instance.GetText(131), m_popupNo.m_style, false, m_menu.m_style01, false))
                {
                    m_popupType = MB_PopupType.MB_PopupType_None;
                    MB_PersistentData.m_instance.GetPlayerID().ImportFrom();
                }
                if (m_popupYes.GuiButton(Utility_Misc.UpdateDimension(m_popupYes.m_position), MB_PersistentData.m_instance.GetText(132), m_popupYes.m_style, false, m_menu.m_style01, false))
                {
                    m_popupType = MB_PopupType.MB_PopupType_None;
                    MB_PersistentData.m_instance.GetPlayerID().ExportTo();
                }
                // Drawn with an empty label, so this button shows only what its style provides.
                if (m_popupCancel.GuiButton(Utility_Misc.UpdateDimension(m_popupCancel.m_position), string.Empty, m_popupCancel.m_style, false, m_menu.m_style01, false))
                {
                    // Clearing the stored social ID stops OnGUI's answer check, which runs only
                    // while an ID is set, and resetting the answer to None keeps a stale answer
                    // from reopening the popup.
                    m_popupType = MB_PopupType.MB_PopupType_None;
                    MB_PersistentData.m_instance.SetFaceBookId(string.Empty);
                    MB_PersistentData.m_instance.GetPlayerID().SetAckAnswer(MB_PlayerID.MB_AckAnswer.MB_AckAnswer_None);
                }
                break;
            // Offers a single button that clears the stored ID, logs out of the social network and
            // resets the answer.
            case MB_PopupType.MB_PopupType_SyncError:
                m_menu.m_style01.wordWrap = true;
                Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_popupText), MB_PersistentData.m_instance.GetText(129), m_menu.m_style01, false, 2, 2, m_menu.m_style02.normal.textColor, Color.black, TextAnchor.MiddleCenter, Vector3.one);
                m_menu.m_style01.wordWrap = wordWrap;
                if (m_popupNoSync.GuiButton(Utility_Misc.UpdateDimension(m_popupNoSync.m_position), MB_PersistentData.m_instance.GetText(130), m_popupNoSync.m_style, false, m_menu.m_style01, false))
                {
                    m_popupType = MB_PopupType.MB_PopupType_None;
                    MB_PersistentData.m_instance.SetFaceBookId(string.Empty);
                    MB_PersistentData.m_instance.GetSocialNetwork().LogOut();
                    MB_PersistentData.m_instance.GetPlayerID().SetAckAnswer(MB_PlayerID.MB_AckAnswer.MB_AckAnswer_None);
                }
                break;
            // The stored ID is kept here, so resetting the answer to None is what stops OnGUI from
            // setting Error2 again on the next frame.
            case MB_PopupType.MB_PopupType_Error2:
                m_menu.m_style01.wordWrap = true;
                Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_popupText), MB_PersistentData.m_instance.GetText(133), m_menu.m_style01, false, 2, 2, m_menu.m_style02.normal.textColor, Color.black, TextAnchor.MiddleCenter, Vector3.one);
                m_menu.m_style01.wordWrap = wordWrap;
                if (m_popupNoSync.GuiButton(Utility_Misc.UpdateDimension(m_popupNoSync.m_position), MB_PersistentData.m_instance.GetText(134), m_popupNoSync.m_style, false, m_menu.m_style01, false))
                {
                    m_popupType = MB_PopupType.MB_PopupType_None;
                    MB_PersistentData.m_instance.GetPlayerID().SetAckAnswer(MB_PlayerID.MB_AckAnswer.MB_AckAnswer_None);
                }
                break;
            // Opened from the logout button; only the m_popupYes button actually calls the player
            // ID's LogOut.
            case MB_PopupType.MB_PopupType_Reset2:
                m_menu.m_style01.wordWrap = true;
                Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_popupText), MB_PersistentData.m_instance.GetText(137), m_menu.m_style01, false, 2, 2, m_menu.m_style02.normal.textColor, Color.black, TextAnchor.MiddleCenter, Vector3.one);
                m_menu.m_style01.wordWrap = wordWrap;
                if (m_popupNo.GuiButton(Utility_Misc.UpdateDimension(m_popupNo.m_position), MB_PersistentData.m_instance.GetText(139), m_popupNo.m_style, false, m_menu.m_style01, false))
                {
                    m_popupType = MB_PopupType.MB_PopupType_None;
                }
                if (m_popupYes.GuiButton(Utility_Misc.UpdateDimension(m_popupYes.m_position), MB_PersistentData.m_instance.GetText(138), m_popupYes.m_style, false, m_menu.m_style01, false))
                {
                    m_popupType = MB_PopupType.MB_PopupType_None;
                    MB_PersistentData.m_instance.GetPlayerID().LogOut();
                }
                break;
        }
    }

    public void OnGUI()
    {
        GUI.depth = m_depth;
        m_menu.DrawBackground();
        Rect cogRect = m_cogs.m_position;
        // The cog rectangle is used without UpdateDimension. The second copy is shifted right by
        // one screen width and turned by the negated angle, so the two cogs rotate against each
        // other.
        Utility_Misc.DrawTextureRotation(cogRect, new Rect(0f, 0f, 0f, 0f), m_angle, m_cogs.m_texture);
        cogRect.x += Utility_Misc.m_screenRect.width;
        Utility_Misc.DrawTextureRotation(cogRect, new Rect(0f, 0f, 0f, 0f), 0f - m_angle, m_cogs.m_texture);
        // The main widgets are disabled while any popup is open or while the store reports its
        // out-of-order state.
        GUI.enabled = (m_popupType == MB_PopupType.MB_PopupType_None);
        if (MB_PersistentData.m_instance.GetStoreKit().IsOutOfOrderEnable())
        {
            GUI.enabled = false;
        }
        // The same texture is used for normal and active, so pressing the button does not change
        // its look.
        Texture2D buttonTexture;
        if (MB_PersistentData.m_instance.m_settings.m_sound)
        {
            buttonTexture = m_buttonsoundOn;
        }
        else
        {
            buttonTexture = m_buttonsoundOff;
        }
        m_sound.m_style.active.background = buttonTexture;
        m_sound.m_style.normal.background = buttonTexture;
        // The click flips the music setting, and the volume factor then follows the new state: 1
        // when on, 0 when off. The menu sound is played after the factor is updated.
        if (m_sound.GuiButton(Utility_Misc.UpdateDimension(m_sound.m_position), string.Empty, m_sound.m_style, false, null, false))
        {
            if (MB_PersistentData.m_instance.m_settings.m_sound)
            {
                MB_PersistentData.m_instance.SetSound(false, false, false);
            }
            else
            {
                MB_PersistentData.m_instance.SetSound(true, false, false);
            }
            if (MB_PersistentData.m_instance.m_settings.m_sound)
            {
                MB_PersistentData.m_instance.m_volumeFactor = 1f;
            }
            else
            {
                MB_PersistentData.m_instance.m_volumeFactor = 0f;
            }
            MB_PersistentData.m_instance.PlaySound("Menu", false, true);
        }
        if (MB_PersistentData.m_instance.m_settings.m_soundFx)
        {
            buttonTexture = m_buttonsoundFxOn;
        }
        else
        {
            buttonTexture = m_buttonsoundFxOff;
        }
        m_soundFx.m_style.active.background = buttonTexture;
        m_soundFx.m_style.normal.background = buttonTexture;
        // The effects toggle only flips the setting; unlike the music toggle, it leaves
        // m_volumeFactor unchanged.
        if (m_soundFx.GuiButton(Utility_Misc.UpdateDimension(m_soundFx.m_position), string.Empty, m_soundFx.m_style, false, null, false))
        {
            if (MB_PersistentData.m_instance.m_settings.m_soundFx)
            {
                MB_PersistentData.m_instance.SetSound(false, true, false);
            }
            else
            {
                MB_PersistentData.m_instance.SetSound(true, true, false);
            }
        }
        // Because of the short-circuit &&, the reset button is not even drawn while a social ID is
        // stored.
        if (MB_PersistentData.m_instance.GetFaceBookId().Length == 0 && m_reset.GuiButton(Utility_Misc.UpdateDimension(m_reset.m_position), MB_PersistentData.m_instance.GetText(43), m_reset.m_style, false, m_menu.m_style01, false))
        {
            m_popupType = MB_PopupType.MB_PopupType_Reset;
        }
        if (m_more.GuiButton(Utility_Misc.UpdateDimension(m_more.m_position), MB_PersistentData.m_instance.GetText(44), m_more.m_style, false, m_menu.m_style01, false))
        {
            // Opens the URL held in a static field of MB_PersistentData in the platform's default
            // handler.
            Application.OpenURL(MB_PersistentData.m_caltabexAndroid);
        }
        if (m_credits.GuiButton(Utility_Misc.UpdateDimension(m_credits.m_position), MB_PersistentData.m_instance.GetText(45), m_credits.m_style, false, m_menu.m_style01, false))
        {
            m_menu.SetState(MB_Menu.MB_MenuState.MB_MenuStateCredits, false, MB_PersistentData.m_instance.m_world, true, false, 1);
        }
        if (m_language.GuiButton(Utility_Misc.UpdateDimension(m_language.m_position), MB_PersistentData.m_instance.GetText(46), m_language.m_style, false, m_menu.m_style01, false))
        {
            // Cycles through m_languages and wraps to 0. With three languages, index 2 becomes 3,
            // which is at least the length, so it resets to 0. The menu is then told to reload its
            // language resources.
            MB_PersistentData.m_instance.m_player.m_language++;
            if (MB_PersistentData.m_instance.m_player.m_language >= MB_PersistentData.m_instance.m_languages.Length)
            {
                MB_PersistentData.m_instance.m_player.m_language = 0;
            }
            MB_PersistentData.m_instance.SetLanguage(MB_PersistentData.m_instance.m_player.m_language);
            m_menu.ResetLanguage();
        }
        GUI.DrawTexture(Utility_Misc.UpdateDimension(m_flag.m_position), m_flag.m_texture);
        // The button is drawn and checked first, so it always appears; Restore runs only when it
        // is clicked and CanBuy returns true.
        if (m_buttonRestore.GuiButton(Utility_Misc.UpdateDimension(m_buttonRestore.m_position), MB_PersistentData.m_instance.GetText(101), m_buttonRestore.m_style, false, m_menu.m_style01, false) && MB_PersistentData.m_instance.GetStoreKit().CanBuy())
        {
            MB_PersistentData.m_instance.GetStoreKit().Restore();
        }
        // Social buttons use white text; the previous colour is put back after the m_ok check
        // below.
        Color textColor = m_menu.m_style01.normal.textColor;
        m_menu.m_style01.normal.textColor = Color.white;
        if (MB_PersistentData.m_instance.GetFaceBookId().Length == 0)
        {
            // The connect request is sent only if the network does not already report a login. It
            // opens a loading dialog first, then calls FacebookShare with empty strings and true.
            if (m_faceBookConnect.GuiButton(Utility_Misc.UpdateDimension(m_faceBookConnect.m_position), MB_PersistentData.m_instance.GetText(125), m_faceBookConnect.m_style, false, m_menu.m_style01, false) && !MB_PersistentData.m_instance.GetSocialNetwork().IsLoginFaceBook())
            {
                MB_PersistentData.m_instance.GetEtCaetera().LoadingDialogInit();
                MB_PersistentData.m_instance.GetSocialNetwork().FacebookShare(string.Empty, string.Empty, string.Empty, true);
            }
        }
        else if (m_popupType == MB_PopupType.MB_PopupType_None)
        {
            // Runs only when an ID is stored and no popup is open. The Ok, Error and Error2
            // answers open their matching popups, and any other answer leaves the screen as it is.
            MB_PlayerID.MB_AckAnswer ackAnswer = MB_PersistentData.m_instance.GetPlayerID().GetAckAnswer();
            switch (ackAnswer)
            {
                case MB_PlayerID.MB_AckAnswer.MB_AckAnswer_Ok:
                    m_popupType = MB_PopupType.MB_PopupType_SynOk;
                    break;
                case MB_PlayerID.MB_AckAnswer.MB_AckAnswer_Error:
                    m_popupType = MB_PopupType.MB_PopupType_SyncError;
                    break;
                case MB_PlayerID.MB_AckAnswer.MB_AckAnswer_Error2:
                    m_popupType = MB_PopupType.MB_PopupType_Error2;
                    break;
            }
            if (m_faceBookLogout.GuiButton(Utility_Misc.UpdateDimension(m_faceBookLogout.m_position), MB_PersistentData.m_instance.GetText(127), m_faceBookLogout.m_style, false, m_menu.m_style01, false))
            {
                // Clearing the answer here means that closing the logout popup with the m_popupNo
                // button does not immediately reopen a sync popup from an older answer.
                m_popupType = MB_PopupType.MB_PopupType_Reset2;
                MB_PersistentData.m_instance.GetPlayerID().SetAckAnswer(MB_PlayerID.MB_AckAnswer.MB_AckAnswer_None);
            }
        }
        // m_ok is handled once per occurrence: it closes any popup, clears the answer, and is
        // reset to false so the next frame does not repeat this.
        if (MB_PersistentData.m_instance.GetPlayerID().m_ok)
        {
            MB_PersistentData.m_instance.GetPlayerID().SetAckAnswer(MB_PlayerID.MB_AckAnswer.MB_AckAnswer_None);
            m_popupType = MB_PopupType.MB_PopupType_None;
            MB_PersistentData.m_instance.GetPlayerID().m_ok = false;
        }
        m_menu.m_style01.normal.textColor = textColor;
        // Rebuilt every frame, so a changed player ID appears without any extra refresh.
        m_playerID.m_text = "ID: " + MB_PersistentData.m_instance.m_player.m_id;
        Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_playerID.m_position), m_playerID.m_text, m_menu.m_style02, false, 0, 0, Color.white, Color.black, TextAnchor.MiddleRight, Vector3.one);
        Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_version), MB_PersistentData.m_instance.m_version, m_menu.m_style02, false, 0, 0, Color.white, Color.black, TextAnchor.MiddleRight, Vector3.one);
        if (m_back.GuiButton(Utility_Misc.UpdateDimension(m_back.m_position), string.Empty, m_back.m_style, false, null, false))
        {
            // Leaving for the main menu also closes any popup, so it does not reappear when the
            // settings screen is shown again.
            m_menu.SetState(MB_Menu.MB_MenuState.MB_MenuStateMain, false, MB_PersistentData.m_instance.m_world, true, true, 1);
            m_popupType = MB_PopupType.MB_PopupType_None;
        }
        // Re-enables the GUI so the popup's own buttons work, unless the store's out-of-order
        // state still applies.
        GUI.enabled = true;
        if (MB_PersistentData.m_instance.GetStoreKit().IsOutOfOrderEnable())
        {
            GUI.enabled = false;
        }
        if (m_popupType != MB_PopupType.MB_PopupType_None)
        {
            OnGUIPopup();
        }
        // Left enabled on exit so that GUI code running after this component is not drawn
        // disabled.
        GUI.enabled = true;
    }

    /// <summary>
    /// Only originalLanguage is used. The flag is reloaded from a per-language Resources folder
    /// under the current texture's name; for example, "fr" with a texture named "flag" loads
    /// "Bitmaps/Menus/Settings/Languages/fr/flag". If nothing is found there, Resources.Load
    /// returns null and the flag texture becomes null.
    /// </summary>
    public void ResetLanguage(string language, string originalLanguage)
    {
        string path = "Bitmaps/Menus/Settings/Languages/" + originalLanguage + "/";
        m_flag.m_texture = (Resources.Load(path + m_flag.m_texture.name) as Texture2D);
    }
}
