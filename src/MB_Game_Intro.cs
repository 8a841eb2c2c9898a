/*
 * Shows a pre-level panel with a start button, the level number, and the level's current and best
 * scores, drawn only while both m_enable and m_ready are set. SetTutorial sets both flags. The
 * start button clears them and calls SetAdvertising, so the panel is gone from the next GUI pass.
 * Start picks small or medium fonts by screen size.
 */
using UnityEngine;
using static MB_Menu;

public class MB_Game_Intro : MonoBehaviour
{
    /// <summary>
    /// Assigned to GUI.depth before drawing, to order this panel against other OnGUI scripts.
    /// </summary>
    public int m_depth;

    public MB_Menu_Button m_start;

    public Font m_fonts01_Small;
    public Font m_fonts02_Small;
    public Font m_fonts01_Medium;
    public Font m_fonts02_Medium;

    public GUIStyle m_style01;
    public GUIStyle m_style02;

    /// <summary>
    /// Needs at least seven rects: 0 for the level title, 1 for a heading, and 2 to 6 for the score
    /// block.
    /// </summary>
    public Rect[] m_texts;

    private bool m_enable;
    private bool m_ready;

    public void Start()
    {
        // Screen sizes other than small and medium keep the styles' inspector fonts.
        if (Utility_Misc.SmallScreen() == Utility_Misc.MB_ScreenSize.MB_Small)
        {
            m_style01.font = m_fonts01_Small;
            m_style02.font = m_fonts02_Small;
        }
        else if (Utility_Misc.SmallScreen() == Utility_Misc.MB_ScreenSize.MB_Medium)
        {
            m_style01.font = m_fonts01_Medium;
            m_style02.font = m_fonts02_Medium;
        }
    }

    public bool GetEnable()
    {
        return m_enable;
    }

    /// <summary>
    /// OnGUI draws only when both flags are true.
    /// </summary>
    public void SetTutorial(bool enable, bool ready)
    {
        m_enable = enable;
        m_ready = ready;
    }

    public void OnGUI()
    {
        if (m_enable && m_ready)
        {
            GUI.depth = m_depth;

            // After a click, the rest of this OnGUI still draws for the current frame.
            if (m_ready && m_start.GuiButton(Utility_Misc.UpdateDimension(m_start.m_position), string.Empty, m_start.m_style))
            {
                SetTutorial(false, false);

                MB_PersistentData.m_instance.SetAdvertising();
            }

            // Old score

            int oldScore = MB_PersistentData.m_instance.m_worlds[MB_PersistentData.m_instance.m_world].m_levels[MB_PersistentData.m_instance.m_level].m_scoreBest;
            // The best score and name of the current level, shown in the score block.
            string nameBest = MB_PersistentData.m_instance.m_worlds[MB_PersistentData.m_instance.m_world].m_levels[MB_PersistentData.m_instance.m_level].m_nameBest;

            Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_texts[0]),
                                    MB_PersistentData.m_instance.GetText(7) + "  " + (MB_PersistentData.m_instance.GetAbsoluteLevel(MB_PersistentData.m_instance.m_world, MB_PersistentData.m_instance.m_level) + 1),
                                    m_style01, false, 0, 0, m_style01.normal.textColor, Color.black, TextAnchor.MiddleCenter, Vector3.one);

            Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_texts[1]),
                                    MB_PersistentData.m_instance.GetText(88),
                                    m_style01, false, 0, 0, m_style01.normal.textColor, Color.black, TextAnchor.MiddleCenter, Vector3.one);

            // The whole score block is skipped on the last world.
            if (MB_PersistentData.m_instance.m_world != MB_PersistentData.m_instance.m_worlds.Length - 1)
            {
                Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_texts[2]),
                                        MB_PersistentData.m_instance.GetText(89),
                                        m_style02, false, 0, 0, m_style01.normal.textColor, Color.black, TextAnchor.MiddleCenter, Vector3.one);

                Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_texts[3]),
                                        MB_PersistentData.m_instance.GetText(90),
                                        m_style02, false, 0, 0, m_style01.normal.textColor, Color.black, TextAnchor.MiddleCenter, Vector3.one);

                Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_texts[4]),
                                        string.Empty + MB_PersistentData.m_instance.m_worlds[MB_PersistentData.m_instance.m_world].m_levels[MB_PersistentData.m_instance.m_level].m_score,
                                        m_style02, false, 0, 0, Color.white, Color.black, TextAnchor.MiddleCenter, Vector3.one);

                // With no best score above 0, text 93 replaces the number and the best name is not
                // drawn.
                Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_texts[5]),
                                        (oldScore > 0) ? string.Empty + oldScore : MB_PersistentData.m_instance.GetText(93),
                                        m_style02, false, 0, 0, Color.white, Color.black, TextAnchor.MiddleCenter, Vector3.one);

                if (oldScore > 0)
                {
                    Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_texts[6]),
                                            nameBest,
                                            m_style02, false, 0, 0, Color.white, Color.black, TextAnchor.MiddleCenter, Vector3.one);
                }
            }
        }
    }
}
