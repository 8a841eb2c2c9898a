/*
 * Draws the in-game heads-up display with Unity's immediate-mode GUI and handles its buttons.
 * Start finds the MB_Game instance, then loads textures and fonts. Update slides a pause panel by
 * moving m_pauseOffsetY toward 0 or toward minus the screen height. OnGUI redraws everything on
 * each GUI event from MB_Game and MB_PersistentData.m_instance state, and picks exactly one of
 * four modes: the sliding pause panel, the bonus shop window, the bonus mix window, or the normal
 * pause, restart and shop buttons. Update and OnGUI share m_bonusWindow and m_bonusMixed, and
 * every button that loads a scene clears m_active.
 */
using UnityEngine;
using System;
using static MB_Menu;

public class MB_Game_Hud : MonoBehaviour
{
    /// <summary>
    /// Assigned to GUI.depth at the start of every OnGUI; Unity draws lower depths on top of higher
    /// ones when several scripts use OnGUI.
    /// </summary>
    public int m_depth;

    public Font m_fonts01_Small;
    public Font m_fonts02_Small;
    public Font m_fonts03_Small;
    public Font m_fonts01_Medium;
    public Font m_fonts02_Medium;
    public Font m_fonts03_Medium;

    public GUIStyle m_style01;
    public GUIStyle m_style02;
    public GUIStyle m_style03;

    public MB_Menu_Texture m_backgroundUpLeft;
    public MB_Menu_Texture m_backgroundLeft;
    public MB_Menu_Texture m_backgroundLeftGlass;
    public MB_Menu_Texture m_finish;
    public MB_Menu_Texture m_cursor;
    public MB_Menu_Texture m_percentGaugeA;
    public MB_Menu_Texture m_percentGaugeB;
    public MB_Menu_Texture m_percentGaugeC;

    /// <summary>
    /// Passed to DrawProgression in order as downt, centert, upt1 and upt2, so the C and D textures
    /// alternate as the animated top cap.
    /// </summary>
    public Texture2D m_percentGaugeA_Full;
    public Texture2D m_percentGaugeB_Full;
    public Texture2D m_percentGaugeC_Full;
    public Texture2D m_percentGaugeD_Full;

    public Texture2D m_flashBackground;

    public Rect m_timer;
    /// <summary>
    /// Used in place of m_finish.m_position when the current level is inverted.
    /// </summary>
    public Rect m_finishInv;

    /// <summary>
    /// One rect per bonus shop item index; its length sets how many bonus counters are drawn.
    /// </summary>
    public Rect[] m_bonuses;

    public MB_Menu_Button m_pause;
    public MB_Menu_Button m_restart;
    /// <summary>
    /// Holds two y coordinates rather than a point: x is the cursor's y at progression 0 and y is
    /// its y at progression 1.
    /// </summary>
    public Vector2 m_cursorPosY;

    public MB_Menu_Texture m_pauseBackground;
    public Rect m_pauseTitle;
    public MB_Menu_Button m_pauseContinue;
    public MB_Menu_Button m_pauseRestart;
    public MB_Menu_Button m_pauseLevel;
    public MB_Menu_Button m_pauseMenu;
    /// <summary>
    /// Slide speed in GUI units per second, used both for sliding in and for sliding out.
    /// </summary>
    public float m_pauseSpeed;

    public MB_Menu_Texture m_messageGo;
    public Rect m_messageRect;
    public Rect m_levelRect;

    public MB_Menu_Texture m_windowBackg;
    public MB_Menu_Texture m_windowBackground;
    public Rect m_windowCoinsText;
    public MB_Menu_Texture m_windowCoinsIcon;
    public MB_Menu_Button m_windowBuyAll;
    public MB_Menu_Button m_windowBack;
    public MB_Menu_Button m_bonusEnable;
    public Rect m_itemBonusText;
    public Rect m_itemBonusDesc;
    public MB_Menu_Texture m_itemIcon;
    public Rect m_itemBonusCoins;
    public MB_Menu_Texture m_itemCoinsIcon;
    /// <summary>
    /// Its length sets the number of shop rows; every row is placed from element 0's position, but
    /// each row uses its own element's style.
    /// </summary>
    public MB_Menu_Button[] m_itemBuy;
    /// <summary>
    /// Vertical step subtracted from the shop row offset after each row.
    /// </summary>
    public float m_deltay;

    public MB_Menu_Texture m_loading;
    /// <summary>
    /// Rate at which the gauge cap alternates between its two textures.
    /// </summary>
    public float m_gaugeAnimFps;

    public MB_Menu_Button m_mixCancel;
    public MB_Menu_Texture m_mixBackground;
    public MB_Menu_Texture m_mixIcon;
    public Rect m_mixTitle;
    public Rect m_mixTitleSub;
    public Rect m_mixFoot;
    public MB_Menu_Texture m_mixItemRect;
    /// <summary>
    /// Indexed with i &amp; 1 in the mix panel, so each of these arrays needs at least two entries.
    /// </summary>
    public Rect[] m_mixItemNb;
    public Rect[] m_mixItemIcon;
    public Rect[] m_mixItemText;
    public float m_mixdeltay;

    private MB_Game m_game;
    private string m_message = string.Empty;
    /// <summary>
    /// Starts fully hidden at minus the screen height read when the component is constructed;
    /// Update keeps it within minus the screen height and 0, where 0 means the pause panel is fully
    /// in place.
    /// </summary>
    private float m_pauseOffsetY = -Utility_Misc.m_screenRect.height;
    /// <summary>
    /// Stays true until a button starts loading a scene; after that, every GuiButton call receives
    /// true as its inactive flag.
    /// </summary>
    private bool m_active = true;
    private bool m_bonusWindow = false;
    /// <summary>
    /// Public, and this class only ever clears it; while it is true, OnGUI draws the mix panel and
    /// Update keeps the pause panel sliding out.
    /// </summary>
    public bool m_bonusMixed = false;

    public void Start()
    {
        // The result is cached once; Update and OnGUI use m_game without a null check, so the
        // scene must contain an MB_Game when Start runs.
        m_game = FindObjectOfType(typeof(MB_Game)) as MB_Game;

        m_backgroundLeft.m_texture = Resources.Load("Bitmaps/Countries/BackgroundLeft_01") as Texture2D;
        m_backgroundLeftGlass.m_texture = Resources.Load("Bitmaps/Countries/BackgroundLeft_Glass_01") as Texture2D;

        // The character index is shifted by one after a literal zero, so character 0 loads
        // Cursor_01 and character 2 loads Cursor_03.
        m_cursor.m_texture = Resources.Load("Bitmaps/Characters/Cursor_0" + (MB_PersistentData.m_instance.GetCharacter() + 1)) as Texture2D;

        // Only small screens get new style fonts: Japanese first replaces the three small fonts
        // with loaded ones, and other languages keep the inspector's small fonts. Other screen
        // sizes keep the styles' own fonts.
        if (Utility_Misc.SmallScreen() == Utility_Misc.MB_ScreenSize.MB_Small)
        {
            if (MB_PersistentData.m_instance.m_player.m_language == MB_PersistentData.MB_Language.MB_JAPANESE)
            {
                m_fonts01_Small = Resources.Load("Fonts/Languages/_Ja/Font01_Small") as Font;
                m_fonts02_Small = Resources.Load("Fonts/Languages/_Ja/Font05_Small") as Font;
                m_fonts03_Small = Resources.Load("Fonts/Languages/_Ja/Font02_Small") as Font;
            }

            m_style01.font = m_fonts01_Small;
            m_style02.font = m_fonts02_Small;
            m_style03.font = m_fonts03_Small;
        }
    }

    /// <summary>
    /// Draws a vertical gauge that fills from the bottom, with percent in the 0 to 100 range:
    /// down's texture at its rect, a strip scaled to percent of center's height and anchored to
    /// center's bottom, then a cap stacked right above the strip. Example: center at y 100 with
    /// height 200 and percent 25 gives a strip of height 50 at y 250; with upt1 20 pixels wide, the
    /// cap lands at y 230 with height 20.
    /// </summary>
    public void DrawProgression(float percent,
                                MB_Menu_Texture up,
                                MB_Menu_Texture center,
                                MB_Menu_Texture down,
                                Texture2D downt,
                                Texture2D centert,
                                Texture2D upt1,
                                Texture2D upt2)
    {
        // Values below 0.1, including 0 and negatives, are raised to 0.1, so a sliver of the strip
        // and the cap are still drawn.
        if (percent < 0.1f)
        {
            percent = 0.1f;
        }

        if (percent != 0.0f)
        {
            if (percent > 0.0f)
            {
                GUI.DrawTexture(Utility_Misc.UpdateDimension(down.m_position), downt);
            }

            Rect r = center.m_position;

            r.height = r.height * percent / 100.0f;
            r.y = center.m_position.y + center.m_position.height - r.height;

            GUI.DrawTexture(Utility_Misc.UpdateDimension(r), centert);


            // Up
            r.height = upt1.width;
            // The cap keeps the strip's x and width, takes its height from upt1's pixel width, and
            // moves up by that height so it sits directly on the strip.
            r.y -= r.height;

            // The frame number is floor(time times fps) and its low bit picks the texture: at 8
            // fps and time 1.3, 10.4 truncates to 10, which is even, so upt1 is shown.
            GUI.DrawTexture(Utility_Misc.UpdateDimension(r), (((int)(Time.time * m_gaugeAnimFps)) & 1) == 0 ? upt1 : upt2);
        }
    }

    public string GetMessage()
    {
        return m_message;
    }

    public void SetMessage(string str)
    {
        m_message = str;
    }

    /// <summary>
    /// Each frame, moves m_pauseOffsetY by m_pauseSpeed times deltaTime. It moves toward 0 while
    /// the game is paused with neither bonus window open, and otherwise back toward minus the
    /// screen height. With speed 2000 and a 600-high screen, one full slide takes 0.3 seconds.
    /// </summary>
    public void Update()
    {
        if (m_game.GetPause() && !m_bonusWindow && !m_bonusMixed)
        {
            m_pauseOffsetY += m_pauseSpeed * Time.deltaTime;
            if (m_pauseOffsetY > 0.0f)
            {
                m_pauseOffsetY = 0.0f;
            }
        }
        else
        {
            m_pauseOffsetY -= m_pauseSpeed * Time.deltaTime;
            if (m_pauseOffsetY < -Utility_Misc.m_screenRect.height)
            {
                m_pauseOffsetY = -Utility_Misc.m_screenRect.height;
            }
        }


    }

    public void OnGUI()
    {
        // The playing time is in seconds and is converted to milliseconds. TimeSpan.Minutes leaves
        // out whole hours, so 3725.5 seconds shows as 02:05.
        TimeSpan time = new TimeSpan(0, 0, 0, 0, (int)(MB_PersistentData.m_instance.m_playingData.m_time * 1000.0f));
        string szTime = String.Format("{0:D2}:{1:D2}", time.Minutes, time.Seconds);

        // Negating the offset makes pauseOffset push the pause elements upward by the remaining slide
        // distance.
        Rect pauseOffset = new Rect(0, -m_pauseOffsetY, 0, 0);

        // Read from the current level; it picks the finish marker rect and is passed to both
        // GetProgression calls.
        bool inverted = MB_PersistentData.m_instance.m_worlds[MB_PersistentData.m_instance.m_world].m_levels[MB_PersistentData.m_instance.m_level].m_levelInverted;

        GUI.depth = m_depth;
        // Draw order sets layering: backgrounds, timer, gauge, bonus counters, finish marker,
        // glass overlay, cursor and message, then the mode panel, the flash, and the TapJoy
        // display last.
        GUI.DrawTexture(Utility_Misc.UpdateDimension(m_backgroundUpLeft.m_position), m_backgroundUpLeft.m_texture);
        GUI.DrawTexture(Utility_Misc.UpdateDimension(m_backgroundLeft.m_position), m_backgroundLeft.m_texture);

        Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_timer),
                                    szTime,
                                    m_style01,
                                    true,
                                    2,
                                    2,
                                    Color.white,
                                    Color.black,
                                    TextAnchor.MiddleLeft,
                                    Vector3.one);

        // The gauge follows the water's height, while the cursor below follows the character's;
        // GetProgression's result is multiplied by 100 to fit DrawProgression's percent range.
        DrawProgression(m_game.GetProgression(m_game.GetWater().GetPosition().y, inverted) * 100.0f,
                        m_percentGaugeA,
                        m_percentGaugeB,
                        m_percentGaugeC,
                        m_percentGaugeA_Full,
                        m_percentGaugeB_Full,
                        m_percentGaugeC_Full,
                        m_percentGaugeD_Full);

        // Bonus shop item i is drawn in rect i, with its owned count as a label such as 3x.
        for (int i = 0; i < m_bonuses.Length; ++i)
        {
            Rect r = new Rect(m_bonuses[i]);

            MB_PersistentData.MB_ShopItem item = MB_PersistentData.m_instance.GetShopItem(i, MB_PersistentData.MB_ShopItemType.MB_TypeBonus);

            GUI.DrawTexture(Utility_Misc.UpdateDimension(r), item.m_icon);
            // Shifts the count label 2 units above the icon's rect.
            r.y -= 2.0f;

            Utility_Misc.DrawText(Utility_Misc.UpdateDimension(r),
                                    string.Empty + item.m_owned + "x",
                                    m_style01,
                                    true,
                                    2,
                                    2,
                                    Color.white,
                                    Color.black,
                                    TextAnchor.UpperLeft,
                                    Vector3.one);
        }

        GUI.DrawTexture(Utility_Misc.UpdateDimension(inverted ? m_finishInv : m_finish.m_position), m_finish.m_texture);
        GUI.DrawTexture(Utility_Misc.UpdateDimension(m_backgroundLeftGlass.m_position), m_backgroundLeftGlass.m_texture);

        // Interpolates between the two y values by the character's progression: with 300 and 50
        // and a progression of 0.4, y is 300 + 0.4 × (50 − 300) = 200.
        m_cursor.m_position.y = m_cursorPosY.x + m_game.GetProgression(m_game.GetCharacter().transform.position.y, inverted) * (m_cursorPosY.y - m_cursorPosY.x);
        GUI.DrawTexture(Utility_Misc.UpdateDimension(m_cursor.m_position), m_cursor.m_texture);

        if (m_message.Length > 0)
        {
            // GO shows its own texture. Any other non-empty message shows a box with the level
            // label, and the message text itself is not drawn.
            if (m_message == "GO")
            {
                GUI.DrawTexture(Utility_Misc.UpdateDimension(m_messageGo.m_position), m_messageGo.m_texture);
            }
            else
            {
                GUI.Box(Utility_Misc.UpdateDimension(m_messageRect), string.Empty);
                // The absolute level index is zero-based, so index 0 is shown as 1.
                Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_levelRect),
                                     MB_PersistentData.m_instance.GetText(4).ToUpper() + " " + (MB_PersistentData.m_instance.GetAbsoluteLevel(MB_PersistentData.m_instance.m_world, MB_PersistentData.m_instance.m_level) + 1),
                                     m_style01,
                                     true,
                                     2,
                                     2,
                                     Color.white,
                                     Color.black,
                                     TextAnchor.MiddleCenter,
                                     Vector3.one * 1.8f);
            }
        }

        // The panel is drawn whenever it is not fully hidden, so it is visible and its buttons
        // respond during both the slide in and the slide out.
        if (m_pauseOffsetY > -Utility_Misc.m_screenRect.height && !m_bonusWindow && !m_bonusMixed)
        {
            // The pause and restart graphics are drawn as plain textures that move with the panel,
            // not as buttons.
            GUI.DrawTexture(Utility_Misc.UpdateDimension(m_pause.m_position, pauseOffset), m_pause.m_style.normal.background);
            GUI.DrawTexture(Utility_Misc.UpdateDimension(m_restart.m_position, pauseOffset), m_restart.m_style.normal.background);

            GUI.DrawTexture(Utility_Misc.UpdateDimension(Utility_Misc.m_screenRect, pauseOffset), m_pauseBackground.m_texture);
            Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_pauseTitle, pauseOffset),
                                  MB_PersistentData.m_instance.GetText(4).ToUpper() + " " + (MB_PersistentData.m_instance.GetAbsoluteLevel(MB_PersistentData.m_instance.m_world, MB_PersistentData.m_instance.m_level) + 1),
                                  m_style02,
                                  false,
                                  2,
                                  2,
                                  Color.white,
                                  Color.black,
                                  TextAnchor.MiddleCenter,
                                  Vector3.one * 1.6f);

            if (m_pauseContinue.GuiButton(Utility_Misc.UpdateDimension(m_pauseContinue.m_position, pauseOffset),
                                            MB_PersistentData.m_instance.GetText(49),
                                            m_pauseContinue.m_style,
                                            !m_active,
                                            m_style01))
            {
                // Only unpauses; Update then slides the panel back out.
                m_game.SetPause(false);
            }

            if (m_pauseRestart.GuiButton(Utility_Misc.UpdateDimension(m_pauseRestart.m_position, pauseOffset),
                                            MB_PersistentData.m_instance.GetText(50),
                                            m_pauseRestart.m_style,
                                            !m_active,
                                            m_style01))
            {
                // Closes the TapJoy ad before reloading the same world and level, setting only
                // m_restartNoBD, unlike the HUD restart button, which also sets m_restart.
                MB_PersistentData.m_instance.GetTapJoy().CloseAd();

                MB_PersistentData.m_instance.m_restartNoBD = true;
                MB_PersistentData.m_instance.LoadLevel(MB_PersistentData.m_instance.m_world, MB_PersistentData.m_instance.m_level);
                // Clearing m_active gives every later GuiButton call true as its inactive flag
                // while the scene loads.
                m_active = false;
            }

            if (m_pauseLevel.GuiButton(Utility_Misc.UpdateDimension(m_pauseLevel.m_position, pauseOffset),
                                        MB_PersistentData.m_instance.GetText(51),
                                        m_pauseLevel.m_style,
                                        !m_active,
                                        m_style01))
            {
                MB_PersistentData.m_instance.GetTapJoy().CloseAd();

                // Selects the level menu state, then loads the Menus scene; the main-menu button
                // below does the same with the main state.
                MB_PersistentData.m_instance.m_menuState = MB_MenuState.MB_MenuStateLevel;
                MB_PersistentData.m_instance.LoadLevel("Menus", true);
                m_active = false;
            }

            if (m_pauseMenu.GuiButton(Utility_Misc.UpdateDimension(m_pauseMenu.m_position, pauseOffset),
                                        MB_PersistentData.m_instance.GetText(52),
                                        m_pauseMenu.m_style,
                                        !m_active,
                                        m_style01))
            {
                MB_PersistentData.m_instance.GetTapJoy().CloseAd();

                MB_PersistentData.m_instance.m_menuState = MB_MenuState.MB_MenuStateMain;
                MB_PersistentData.m_instance.LoadLevel("Menus", true);
                m_active = false;
            }
        }
        else if (m_bonusWindow)
        {
            // While this holds, GUI.enabled stays false for every control drawn until it is
            // restored after the item rows.
            if (MB_PersistentData.m_instance.GetStoreKit().IsOutOfOrderEnable())
            {
                GUI.enabled = false;
            }

            // The pause and restart graphics are drawn as static textures, so they cannot be
            // clicked while the shop is open.
            GUI.DrawTexture(Utility_Misc.UpdateDimension(m_pause.m_position), m_pause.m_style.normal.background);
            GUI.DrawTexture(Utility_Misc.UpdateDimension(m_restart.m_position), m_restart.m_style.normal.background);

            GUI.DrawTexture(Utility_Misc.UpdateDimension(m_windowBackg.m_position), m_windowBackg.m_texture);
            GUI.DrawTexture(Utility_Misc.UpdateDimension(m_windowBackground.m_position), m_windowBackground.m_texture);

            Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_windowCoinsText),
                                    string.Empty + MB_PersistentData.m_instance.m_player.m_coins,
                                    m_style01,
                                    true,
                                    2,
                                    2,
                                    Color.red,
                                    Color.black,
                                    TextAnchor.MiddleRight,
                                    Vector3.one * 1.2f);

            GUI.DrawTexture(Utility_Misc.UpdateDimension(m_windowCoinsIcon.m_position), m_windowCoinsIcon.m_texture);


            if (m_windowBuyAll.GuiButton(Utility_Misc.UpdateDimension(m_windowBuyAll.m_position),
                                            MB_PersistentData.m_instance.GetText(57),
                                            m_windowBuyAll.m_style,
                                            !m_active,
                                            m_style01))
            {
                // Only sends the request to the store kit; coins and owned counts are not changed
                // here.
                MB_PersistentData.m_instance.GetStoreKit().MakePaiement(3);
            }

            // Because of the short-circuit, the bonus button is not processed in a frame where the
            // back button reports a click; either button closes the shop and unpauses.
            if (m_windowBack.GuiButton(Utility_Misc.UpdateDimension(m_windowBack.m_position),
                                        MB_PersistentData.m_instance.GetText(59),
                                        m_windowBack.m_style,
                                        !m_active,
                                        m_style01) ||
                m_bonusEnable.GuiButton(Utility_Misc.UpdateDimension(m_bonusEnable.m_position),
                                        String.Empty,
                                        m_bonusEnable.m_style,
                                        !m_active))
            {
                m_game.SetPause(false);
                m_bonusWindow = false;
            }

            Rect offset = new Rect(0.0f, 0.0f, 0.0f, 0.0f);
            // One row per m_itemBuy entry, each showing bonus shop item i's owned count, image,
            // description, price and buy button, all shifted by the running offset.
            for (int i = 0; i < m_itemBuy.Length; ++i)
            {
                MB_PersistentData.MB_ShopItem item = MB_PersistentData.m_instance.GetShopItem(i, MB_PersistentData.MB_ShopItemType.MB_TypeBonus);

                Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_itemBonusText, offset),
                  string.Empty + item.m_owned,
                  m_style01,
                  false,
                  0,
                  0,
                  Color.black,
                  Color.black,
                  TextAnchor.UpperRight,
                  Vector3.one);

                GUI.DrawTexture(Utility_Misc.UpdateDimension(m_itemIcon.m_position, offset), item.m_image);

                // m_style03 is shared with the buy labels and the mix panel, so wrapping is turned
                // on only for the description and turned off again right after.
                m_style03.wordWrap = true;

                Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_itemBonusDesc, offset),
                                    string.Empty + MB_PersistentData.m_instance.GetText(item.m_descriptionIndex),
                                    m_style03,
                                    false,
                                    0,
                                    0,
                                    Color.black,
                                    Color.black,
                                    TextAnchor.UpperLeft,
                                    Vector3.one);

                m_style03.wordWrap = false;

                Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_itemBonusCoins, offset),
                                    string.Empty + item.m_price,
                                    m_style01,
                                    true,
                                    2,
                                    2,
                                    Color.red,
                                    Color.black,
                                    TextAnchor.MiddleLeft,
                                    Vector3.one);

                GUI.DrawTexture(Utility_Misc.UpdateDimension(m_itemCoinsIcon.m_position, offset), m_itemCoinsIcon.m_texture);

                // GuiButton comes first in the condition, so the button is drawn every frame. A
                // click buys only if the item is buyable and the player has at least its price in
                // coins.
                if (m_itemBuy[i].GuiButton(Utility_Misc.UpdateDimension(m_itemBuy[0].m_position, offset),
                                            MB_PersistentData.m_instance.GetText(58),
                                            m_itemBuy[i].m_style,
                                            !m_active,
                                            m_style03) &&
                    item.m_buyable &&
                    MB_PersistentData.m_instance.m_player.m_coins >= item.m_price)
                {
                    MB_PersistentData.m_instance.BuyShopItem(item);
                    // Prefs are saved right after each purchase.
                    MB_PersistentData.m_instance.SavePrefs(false);
                }
                // Row i is offset by minus i times m_deltay: with a step of 60, the third row sits
                // 120 units above the first row's layout.
                offset.y -= m_deltay;
            }

            // Restores controls for the rest of OnGUI after a possible disable above.
            GUI.enabled = true;
        }
        else if (m_bonusMixed)
        {
            GUI.DrawTexture(Utility_Misc.UpdateDimension(m_windowBackg.m_position), m_windowBackg.m_texture);
            GUI.DrawTexture(Utility_Misc.UpdateDimension(m_mixBackground.m_position), m_mixBackground.m_texture);
            GUI.DrawTexture(Utility_Misc.UpdateDimension(m_mixIcon.m_position), m_mixIcon.m_texture);

            Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_mixTitle), MB_PersistentData.m_instance.GetText(118),
                                  m_style02, false, 0, 0, new Color32(181, 11, 11, 255), Color.black, TextAnchor.MiddleCenter, Vector3.one);
            Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_mixTitleSub), MB_PersistentData.m_instance.GetText(119),
                                    m_style01, false, 0, 0, new Color32(181, 11, 11, 255), Color.black, TextAnchor.MiddleCenter, Vector3.one);
            Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_mixFoot), MB_PersistentData.m_instance.GetText(120),
                                    m_style01, false, 0, 0, Color.black, Color.black, TextAnchor.MiddleCenter, Vector3.one);

            Rect offset = new Rect(0.0f, 0.0f, 0.0f, 0.0f);
            // Always shows bonus items 0 to 3. Items 0 and 2 use layout entry 0 and items 1 and 3
            // use entry 1, and the offset moves by m_mixdeltay after each item.
            for (int i = 0; i < 4; ++i)
            {
                MB_PersistentData.MB_ShopItem item = MB_PersistentData.m_instance.GetShopItem(i, MB_PersistentData.MB_ShopItemType.MB_TypeBonus);

                GUI.DrawTexture(Utility_Misc.UpdateDimension(m_mixItemRect.m_position, offset), m_mixItemRect.m_texture);
                GUI.DrawTexture(Utility_Misc.UpdateDimension(m_mixItemIcon[i & 1], offset), item.m_icon);

                Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_mixItemNb[i & 1], offset),
                                        "2x",
                                        m_style03,
                                        false,
                                        0,
                                        0,
                                        Color.black,
                                        Color.black,
                                        TextAnchor.MiddleRight,
                                        Vector3.one);

                m_style03.wordWrap = true;

                // Item i's text index is 121 + i, so the four items use 121 to 124.
                Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_mixItemText[i & 1], offset),
                                        MB_PersistentData.m_instance.GetText(121 + i),
                                        m_style03,
                                        false,
                                        0,
                                        0,
                                        new Color32(60, 26, 4, 255),
                                        Color.black,
                                        TextAnchor.MiddleLeft,
                                        Vector3.one);

                m_style03.wordWrap = false;

                offset.y -= m_mixdeltay;
            }


            if (m_mixCancel.GuiButton(Utility_Misc.UpdateDimension(m_mixCancel.m_position),
                                        String.Empty,
                                        m_mixCancel.m_style,
                                        !m_active))
            {
                // Closes the mix panel and unpauses; Update then keeps the pause panel hidden.
                m_game.SetPause(false);
                m_bonusMixed = false;
            }
        }
        else
        {
            // Opening the shop pauses the game; Update keeps the pause panel hidden while
            // m_bonusWindow is set.
            if (m_bonusEnable.GuiButton(Utility_Misc.UpdateDimension(m_bonusEnable.m_position),
                                        String.Empty,
                                        m_bonusEnable.m_style,
                                        !m_active))
            {
                m_game.SetPause(true);
                m_bonusWindow = true;
            }

            // The button is drawn before the tutorial check, so it shows during the tutorial but
            // its clicks are ignored there; the restart button below works the same way.
            if (m_pause.GuiButton(Utility_Misc.UpdateDimension(m_pause.m_position),
                                  String.Empty,
                                  m_pause.m_style,
                                  !m_active) &&
                !MB_PersistentData.m_instance.GetTutorial().GetEnable())
            {
                m_game.SetPause(true);

            }

            if (m_restart.GuiButton(Utility_Misc.UpdateDimension(m_restart.m_position),
                                    String.Empty,
                                    m_restart.m_style,
                                    !m_active) &&
                                    !MB_PersistentData.m_instance.GetTutorial().GetEnable())
            {
                MB_PersistentData.m_instance.GetTapJoy().CloseAd();

                // Unlike the pause panel's restart, this one sets both m_restart and m_restartNoBD
                // before reloading.
                MB_PersistentData.m_instance.m_restart = true;
                MB_PersistentData.m_instance.m_restartNoBD = true;
                MB_PersistentData.m_instance.LoadLevel(MB_PersistentData.m_instance.m_world, MB_PersistentData.m_instance.m_level);
                m_active = false;
            }
        }

        if (m_game.m_flashAlpha != 0.0f)
        {
            // The flash is drawn over everything else, tinted by m_flashAlpha; GUI.color is then
            // reset to white so later GUI drawing is not tinted.
            GUI.color = new Color(1.0f, 1.0f, 1.0f, m_game.m_flashAlpha);
            GUI.DrawTexture(Utility_Misc.UpdateDimension(Utility_Misc.m_screenRect), m_flashBackground);
            GUI.color = Color.white;
        }

        // Runs last so the TapJoy display is drawn after the whole HUD.
        MB_PersistentData.m_instance.GetTapJoy().OnGUIDisplay();
    }
}
