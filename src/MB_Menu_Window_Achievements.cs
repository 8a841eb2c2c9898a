/*
 * Builds and draws a scrolling list of achievements. On every OnGUI pass, CreateList rebuilds one
 * item per entry of the persistent sort order from the template layouts, and OnGUIWindowDisplay
 * draws the items stacked by row height inside a GUI group. Locked achievements show the locked
 * icon, and only special ones also hide their name, description and points. The up and down
 * buttons snap m_scrollOffset to page boundaries of m_itemsPerPage rows, clamped between 0 and
 * GetItemsHeightScroll.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// window scrolling
public class MB_Menu_Window_Achievements : MB_Window
{
	// texture for special item
	public Texture2D m_AchievementLocked;

	// icon
	public MB_Menu.MB_Menu_Texture m_icon;

	// line 
	public MB_Menu.MB_Menu_Texture m_line;

	public MB_Menu.MB_Menu_Text m_title;
	public MB_Menu.MB_Menu_Text m_description;
	public MB_Menu.MB_Menu_Text m_score;

  public MB_Menu_Button m_buttonUp;
  public MB_Menu_Button m_buttonDown;

  /// <summary>
  /// Rows moved per up/down click; a page is GetItemHeight() times this value.
  /// </summary>
  public int m_itemsPerPage = 5;

  // liste des éléments
  private List<MB_Menu_WindowItem> m_items = new List<MB_Menu_WindowItem>(0);

	// item
	[Serializable]
	public class MB_Menu_WindowItem
	{
		public MB_Menu.MB_Menu_Texture m_icon; // image de l'achievement
		public MB_Menu.MB_Menu_Texture m_line;

		public MB_Menu.MB_Menu_Text m_title;         // le titre de l'achievement
		public MB_Menu.MB_Menu_Text m_description;   // sa description
		public MB_Menu.MB_Menu_Text m_score;         // ses points
    /// <summary>
    /// Special entries draw their title in red instead of dark red.
    /// </summary>
    public bool m_special;

		// affiche l'item dans la fenetre
		public void OnGUIDisplay(MB_Menu menu, float offsetY, int index, MB_PersistentData.MB_PlayerData player)
		{
			Rect     rect;

      bool wordWrap;

			// texture
			if (m_icon.m_texture != null)
			{
				// Rect is a struct, so adding offsetY changes only this local copy and leaves the
				// template position unchanged.
				rect      = m_icon.m_position;
				rect.y += offsetY;
				
				GUI.DrawTexture(Utility_Misc.UpdateDimension(rect), m_icon.m_texture);
      }

			rect = m_line.m_position;
			rect.y += offsetY;
      GUI.DrawTexture(Utility_Misc.UpdateDimension(rect), m_line.m_texture);

      // title
      rect = m_title.m_position;
      rect.y += offsetY;
      Utility_Misc.DrawText(Utility_Misc.UpdateDimension(rect), m_title.m_text, menu.m_style02, false, 2, 2, !m_special ? new Color(88f / 256f, 4f / 256f, 4f / 256f) : Color.red, Color.black, TextAnchor.MiddleLeft, Vector3.one);

      // description
      rect = m_description.m_position;
      rect.y += offsetY;
      wordWrap = menu.m_style04.wordWrap;
      // Wrap is enabled on the shared style only for the description and then restored.
      menu.m_style04.wordWrap = true;
      Utility_Misc.DrawText(Utility_Misc.UpdateDimension(rect), m_description.m_text, menu.m_style04, false, 2, 2, Color.black, Color.black, TextAnchor.UpperLeft, Vector3.one);
      menu.m_style04.wordWrap = wordWrap;

      // score
      rect = m_score.m_position;
      rect.y += offsetY;
      Utility_Misc.DrawText(Utility_Misc.UpdateDimension(rect), m_score.m_text, menu.m_style01, false,2,2, Color.black, Color.black,TextAnchor.MiddleRight, Vector3.one);
		}
	}

  /// Créer la liste des items (mettez à jour avec les dernières informations)
  public override void CreateList()
  {
    var achievements = MB_PersistentData.m_instance.m_achievements;
    int[] achievementsSort = MB_PersistentData.m_instance.m_achievementsSort;

    // efface tous les items de la liste
    m_items.Clear();

    // crée le tableau des achievements
    for (int i = 0; i < achievementsSort.Length; ++i)
    {
      MB_PersistentData.MB_Achievement     achievement = achievements[achievementsSort[i]];
      // Only special achievements can hide their text: a normal one is shown in full even when
      // locked, though its icon still switches to the locked texture.
      bool                                 unlocked    = !achievement.m_special || !MB_PersistentData.m_instance.IsAchievementLocked(achievementsSort[i]);
      MB_Menu_WindowItem item        = new MB_Menu_WindowItem();

      // Icon, title, description and score are built as new objects from the templates, so the
      // per-item values are set on them rather than on the templates; m_line is assigned directly
      // because it is never modified.
      item.m_icon = new MB_Menu.MB_Menu_Texture(m_icon);
      item.m_icon.m_texture = MB_PersistentData.m_instance.IsAchievementLocked(achievementsSort[i]) ? m_AchievementLocked : achievement.m_image;
      item.m_line = m_line;
      item.m_title = new MB_Menu.MB_Menu_Text(m_title);
      item.m_title.m_text = unlocked ? MB_PersistentData.m_instance.GetText(achievement.m_nameIndex) : "-----";
      item.m_description = new MB_Menu.MB_Menu_Text(m_description);
      item.m_description.m_text = unlocked ? MB_PersistentData.m_instance.GetText(achievement.m_descriptionIndex) : "";
      item.m_score = new MB_Menu.MB_Menu_Text(m_score);
      item.m_score.m_text = unlocked ? "" + achievement.m_points : "???";
      item.m_special = achievement.m_special;

      m_items.Add(item);
    }

    // nombre d'item
    m_itemsNb = m_items.Count;
  }

  /// OnGUI pour l'affichage dans une fenetre
  public override void OnGUIWindowDisplay(int windowId)
  {
    // m_scrollOffset is never positive, as the clamps in OnGUI show; subtracting the window's y
    // maps row positions into the group's coordinates.
    float offsetY = m_scrollOffset - m_windowScrolling.y;

    // affiche les éléments de la liste déroulante
    for (int i = 0; i < m_items.Count; ++i)
    {
			// Rows whose icon lies entirely above the window or below its height are skipped,
			// though offsetY still advances for them.
			if (m_items[i].m_icon.m_position.y + offsetY + m_items[i].m_icon.m_position.height > 0 && m_items[i].m_icon.m_position.y + offsetY < m_windowScrolling.height)
			{
				m_items[i].OnGUIDisplay(m_menu, offsetY, i, MB_PersistentData.m_instance.m_player);
      }

      // Each row sits m_deltaY plus the background item's height below the previous row.
      offsetY += m_deltaY + m_backgroundItem.m_position.height;
    }
  }

  /// OnGUI
  public override void OnGUI()
  {
    // gui's depth
    GUI.depth = m_depth;

    // crée la liste
    CreateList();

    GUI.BeginGroup(Utility_Misc.UpdateDimension(m_windowScrolling));

    // BeginGroup already translates coordinates, so the window origin used by Utility_Misc is
    // zeroed while drawing inside the group and restored afterwards.
    Utility_Misc.m_screenRectWindowCur.x = Utility_Misc.m_screenRectWindowCur.y = 0.0f;

    OnGUIWindowDisplay(0);

    Utility_Misc.m_screenRectWindowCur = Utility_Misc.m_screenRectWindow;

    GUI.EndGroup();
    
    if (m_buttonUp.GuiButton(Utility_Misc.UpdateDimension(m_buttonUp.m_position), "", m_buttonUp.m_style,false,null, false))
    {
      // pour monter en haut de la page
      int index    = (int)((-m_scrollOffset - 1f) / (GetItemHeight() * m_itemsPerPage));
      m_scrollOffset = -index * GetItemHeight() * m_itemsPerPage;
      if (m_scrollOffset > 0)
      {
        m_scrollOffset = 0;
      }
    }

    if (m_buttonDown.GuiButton(Utility_Misc.UpdateDimension(m_buttonDown.m_position), "", m_buttonDown.m_style, false, null, false))
    {
      // Snaps down to the next page boundary, e.g. offset -700 with 500 per page gives index 2 and
      // offset -1000. The result is clamped to GetItemsHeightScroll, the lowest offset allowed.
      int index = (int)(-m_scrollOffset / (GetItemHeight() * m_itemsPerPage)) + 1;
      m_scrollOffset = -index * GetItemHeight() * m_itemsPerPage;
      if (m_scrollOffset < GetItemsHeightScroll())
      {
        m_scrollOffset = GetItemsHeightScroll();
      }
    }
  }
}
