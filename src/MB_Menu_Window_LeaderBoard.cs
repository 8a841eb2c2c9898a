using System;
using System.Collections.Generic;
using UnityEngine;

// window scrolling
public class MB_Menu_Window_LeaderBoard : MB_Window
{
  // item
  [Serializable]
  public class MB_Menu_WindowItem
  {
    public MB_Menu.MB_Menu_Texture m_special;  // texture pour un item special
    
    public MB_Menu.MB_Menu_Text m_titleRank;
    public MB_Menu.MB_Menu_Text m_titleName;
    public MB_Menu.MB_Menu_Text m_titleScore;
    public MB_Menu.MB_Menu_Text m_titleWheel;

    public bool m_myself; // item concerne le joueur courant

    // affiche l'item dans la fenetre
    public void OnGUIDisplay(MB_Menu menu, float offsetY, int index, MB_PersistentData.MB_PlayerData player, Color color01, Color color02)
    {
      Rect     rect;
      // Normal rows use color01; the current player's row uses color02 over the highlight texture.
      Color    col = color01;

      if (m_myself)
      {
        rect = m_special.m_position;
        rect.y += offsetY;

        GUI.DrawTexture(Utility_Misc.UpdateDimension(rect), m_special.m_texture);

        col = color02;
      }

      // rank
      rect = m_titleRank.m_position;
      rect.y += offsetY;
      Utility_Misc.DrawText(Utility_Misc.UpdateDimension(rect), m_titleRank.m_text, menu.m_style02, false, 2, 2, col, Color.black, TextAnchor.MiddleLeft, Vector3.one);

      // name
      rect = m_titleName.m_position;
      rect.y += offsetY;
      Utility_Misc.DrawText(Utility_Misc.UpdateDimension(rect), m_titleName.m_text, menu.m_style02, false,2,2, col, Color.black, TextAnchor.MiddleCenter, Vector3.one);
      
      // score
      rect = m_titleScore.m_position;
      rect.y += offsetY;
      Utility_Misc.DrawText(Utility_Misc.UpdateDimension(rect), m_titleScore.m_text, menu.m_style02, false, 2, 2, col, Color.black, TextAnchor.MiddleCenter, Vector3.one);

      // wheel
      rect = m_titleWheel.m_position;
      rect.y += offsetY;
      Utility_Misc.DrawText(Utility_Misc.UpdateDimension(rect), m_titleWheel.m_text, menu.m_style02, false, 2, 2, col, Color.black, TextAnchor.MiddleCenter, Vector3.one);
    }
  }

  // texture for special item
  public MB_Menu.MB_Menu_Texture m_special;

  public MB_Menu.MB_Menu_Text m_titleRank;
  public MB_Menu.MB_Menu_Text m_titleName;
  public MB_Menu.MB_Menu_Text m_titleScore;
  public MB_Menu.MB_Menu_Text m_titleWheel;

  public Color m_colorTexts_01;
  public Color m_colorTexts_02;

  // liste des éléments
  private List<MB_Menu_WindowItem> m_items = new List<MB_Menu_WindowItem>(0);

  /// Créer la liste des items (mettez à jour avec les dernières informations)
  public override void CreateList()
  {
    MB_Menu_WindowItem                   item;
    MB_LeaderBoard.MB_PlayerItem[]       players = MB_PersistentData.m_instance.GetLeaderBoard().GetPlayers();

    // efface tous les items de la liste
    m_items.Clear();

    // crée le tableau des joueurs
    for (int i = 0; i < players.Length; ++i)
    {
      item                  = new MB_Menu_WindowItem();
      // The highlight texture is shared by reference among all rows.
      item.m_special        = m_special;
      // ajoute le nom du player a afficher
      item.m_titleRank      = new MB_Menu.MB_Menu_Text(m_titleRank);
      // A negative rank marks an empty row: every text stays blank and it is never highlighted.
      // Ranks are shown 1-based.
      item.m_titleRank.m_text = players[i].m_rank >= 0 ? "" + (players[i].m_rank + 1) : "";
      item.m_titleName      = new MB_Menu.MB_Menu_Text(m_titleName);
      item.m_titleName.m_text = players[i].m_rank >= 0 ? players[i].m_name : "";

      // et son score
      item.m_titleScore     = new MB_Menu.MB_Menu_Text(m_titleScore);
      item.m_titleScore.m_text = players[i].m_rank >= 0 ? ""+players[i].m_score : "";
      
      // et ses coupes
      item.m_titleWheel     = new MB_Menu.MB_Menu_Text(m_titleWheel);
      item.m_titleWheel.m_text = players[i].m_rank >= 0 ? ""+players[i].m_cups : "";

      // The current player is matched by rank, so two entries sharing that rank would both be
      // highlighted.
      item.m_myself         = players[i].m_rank >= 0 && players[i].m_rank == MB_PersistentData.m_instance.m_player.m_rank;

      m_items.Add(item);
    }

    // nombre d'item
    m_itemsNb = m_items.Count;
  }

  /// OnGUI pour l'affichage dans une fenetre
  public override void OnGUIWindowDisplay(int windowId)
  {
    float offsetY = m_scrollOffset - m_windowScrolling.y;

    // affiche les éléments de la liste déroulante
    for (int i = 0; i < m_items.Count; ++i)
    {
      // Unlike the achievements list, every row is drawn, with no visibility culling.
      m_items[i].OnGUIDisplay(m_menu, offsetY, i, MB_PersistentData.m_instance.m_player, m_colorTexts_01, m_colorTexts_02);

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

    // Group-relative drawing: the window origin is zeroed while rows draw and restored after.
    Utility_Misc.m_screenRectWindowCur.x = Utility_Misc.m_screenRectWindowCur.y = 0.0f;

    OnGUIWindowDisplay(0);

    Utility_Misc.m_screenRectWindowCur = Utility_Misc.m_screenRectWindow;

    GUI.EndGroup();
  }
}
