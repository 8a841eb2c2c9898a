/*
 * Draws the shop screen with IMGUI every frame. Two tabs switch between the player list and the
 * bonus list, both fetched from MB_PersistentData, and left/right buttons step m_itemIndex through
 * the current list. The action button buys the shown item with coins, hands real-money purchases
 * and coin-type items to the store kit, or equips the item, and then saves prefs. Start must run
 * before OnGUI because it resolves the menu and fills m_items; SetButtonState, the tab toggles and
 * the arrow buttons all share m_buttonsState, m_items and m_itemIndex. While the coin-shortage
 * popup is open, the rest of the interface is disabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class MB_Menu_Store : MonoBehaviour
{
    /// <summary>
    /// Action offered for the shown item. None hides the action button, while Buy and Equip choose
    /// the button textures, the label and what a click does.
    /// </summary>
    public enum MB_StoreItemState
    {
        MB_StateNone = 0,
        MB_StateBuy = 1,
        MB_StateEquip = 2
    }

    /// <summary>
    /// Assigned to GUI.depth at the start of every OnGUI pass, which orders this screen against
    /// other OnGUI scripts.
    /// </summary>
    public int         m_depth;

    public GUIStyle    m_style01;

    public Texture2D   m_background;
    public Texture2D   m_buttonBuyInactive;
    public Texture2D   m_buttonBuyActive;
    public Texture2D   m_buttonEquipInactive;
    public Texture2D   m_buttonEquipActive;
    public Texture2D   m_backgroundStore;
    public Texture2D   m_backgroundStoreLock;
    public Texture2D[] m_buyAllCharacters;
    public Texture2D[] m_buyAllBonuses;

    public MB_Menu.MB_Menu_Texture m_title;
    public MB_Menu.MB_Menu_Texture m_backStore;
    public MB_Menu.MB_Menu_Texture m_backPrice;
    public MB_Menu.MB_Menu_Texture m_coin;

    public Rect            m_loading;

    public MB_Menu_Button  m_back;
    public MB_Menu_Button  m_buttonLeft;
    public MB_Menu_Button  m_buttonRight;
    public MB_Menu_Button  m_buttonBuy;
    public MB_Menu_Button  m_buttonBuyAll;

    public Rect            m_coins;
    public Rect            m_price;

    public Texture2D       m_charactersTextureOn;
    public Texture2D       m_charactersTextureOff;
    public Texture2D       m_bonusTextureOn;
    public Texture2D       m_bonusTextureOff;
    public Rect            m_buttonPlayers;
    public Rect            m_buttonBonus;

    public Rect            m_itemName;
    public Rect            m_itemDescription;
    public Rect            m_itemImage;
    public float           m_buyAllCharactersFps;

    public MB_Menu.MB_Menu_Texture m_popupBackground;
    public MB_Menu.MB_Menu_Texture m_popupCharacters;
    public Texture2D           m_popupTransparent;
    public Rect                m_popupText;
    public Rect                m_popupTextOk;
    public Rect                m_popupBackgroundBonus;
    public MB_Menu_Button      m_popupOk;
    public MB_Menu_Button      m_popupBuyAll;

    /// <summary>
    /// One rectangle per bonus slot; slot i is paired by index with bonus shop item i, which
    /// supplies its icon and owned count.
    /// </summary>
    public Rect[]          m_bonuses;

    /// <summary>
    /// m_colorSpeed is the rate of the blink phase in degrees per second, so one full cycle takes
    /// 360 / m_colorSpeed seconds, e.g. 2 seconds at 180.
    /// </summary>
    public Color           m_colorBlink = Color.white;
    public float           m_colorSpeed;
    public float           m_colorFactor;

    /// <summary>
    /// Maps the position shown on the bonus tab to an index in m_items, so bonus items can be shown
    /// in a different order; it is read only while the bonus tab is active.
    /// </summary>
    public int[]           m_storeBonusesIndex;

    /// <summary>
    /// Source of the shared styles and the background that every draw call in OnGUI uses.
    /// </summary>
    private MB_Menu        m_menu;

    /// <summary>
    /// Starts on the bonus tab, so Start loads the bonus list first.
    /// </summary>
    private MB_PersistentData.MB_ShopItemType m_buttonsState = MB_PersistentData.MB_ShopItemType.MB_TypeBonus;

    /// <summary>
    /// List for the current tab as returned by GetShopItems; a tab change replaces it rather than
    /// editing it.
    /// </summary>
    private List<MB_PersistentData.MB_ShopItem> m_items;

    /// <summary>
    /// Position within the current tab. It is reset to 0 whenever the list is reloaded, so it never
    /// points into the previous tab's list.
    /// </summary>
    private int            m_itemIndex;

    /// <summary>
    /// While set, OnGUI draws the store controls disabled and overlays OnGUIPopup; only the popup's
    /// OK button clears it.
    /// </summary>
    private bool						m_popupEnabled;

    private Color          m_color = Color.white;

    /// <summary>
    /// Blink phase in degrees, kept in [0, 360) by Update.
    /// </summary>
    private float          m_angle;

    public void Start()
    {
        // Looks the menu up by GameObject name; if the scene has no object named Menu,
        // GetComponent is called on null and throws here.
        m_menu      = GameObject.Find("Menu").GetComponent<MB_Menu>();
        
        m_itemIndex = 0;

        m_items     = MB_PersistentData.m_instance.GetShopItems(m_buttonsState);
    }

    /// <summary>
    /// Lets other code switch tabs. Unlike the toggles in OnGUI, which reload only on an actual
    /// change, this reloads the list and rewinds to the first item even when val equals the current
    /// tab.
    /// </summary>
    public void SetButtonState(MB_PersistentData.MB_ShopItemType val)
    {
        m_buttonsState = val;

        m_itemIndex = 0;

        m_items = MB_PersistentData.m_instance.GetShopItems(m_buttonsState);
    }

    public void Update()
    {
        // A negative m_colorSpeed runs the phase backwards, which is why there are checks for both
        // ends; each check shifts the angle by 360 at most once per frame.
        m_angle += m_colorSpeed * Time.deltaTime;

        if (m_angle < 0f)
        {
            m_angle += 360f;
        }

        if (m_angle >= 360f)
        {
            m_angle -= 360f;
        }

        // Blends between white and m_colorBlink as the angle turns; Mathf.Deg2Rad converts degrees
        // to radians. At sin = 1 the result is white, at sin = -1 it is m_colorBlink, at 0 the
        // midpoint.
        m_color     = (m_colorBlink + Color.white) / 2f + Mathf.Sin(Mathf.Deg2Rad * m_angle) * (Color.white - m_colorBlink) / 2f;
        // Alpha is forced to 1 because the blend above also mixes the alpha channels of the two
        // colours.
        m_color.a   = 1f;
    }

    /// <summary>
    /// Draws a full-screen translucent texture and then a panel. The panel rect comes from
    /// m_popupBackground when all is true, otherwise from m_popupBackgroundBonus, followed by the
    /// message and an OK button. OnGUI calls it with false after re-enabling the GUI, so OK stays
    /// clickable.
    /// </summary>
    public void OnGUIPopup(bool all)
    {
        bool wordWrap;
        Rect rect;

        // The shared style is used by other screens, so its wrap setting is saved here, turned on
        // only for the popup text and restored right after.
        wordWrap = m_menu.m_style01.wordWrap;

        // fond floue du popup
        GUI.DrawTexture(Utility_Misc.UpdateDimension(Utility_Misc.m_screenRect), m_popupTransparent);

        if (all == true)
        {
            rect = new Rect(m_popupBackground.m_position);
        }
        else
        {
            rect = new Rect(m_popupBackgroundBonus);
        }
        // texture du popup
        GUI.DrawTexture(Utility_Misc.UpdateDimension(rect), m_popupBackground.m_texture);
        m_menu.m_style01.wordWrap = true;
        Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_popupText), MB_PersistentData.m_instance.GetText(1), m_menu.m_style01, false, 0, 0, m_menu.m_style02.normal.textColor, Color.black, TextAnchor.MiddleCenter, Vector3.one);
        m_menu.m_style01.wordWrap = wordWrap;

        // bouton ok
        if (m_popupOk.GuiButton(Utility_Misc.UpdateDimension(m_popupOk.m_position), MB_PersistentData.m_instance.GetText(87), m_popupOk.m_style, false, m_menu.m_style01, false))
        {
            // The controls become enabled again on the next OnGUI pass.
            m_popupEnabled = false;
        }
    }

    public void OnGUI()
    {
        bool   wordWrap;
        bool   tabSelected;

        string description;

        MB_StoreItemState state;

        Rect     rect;

        MB_PersistentData.MB_ShopItem item;

        Texture2D texture;

        int i;

        GUI.depth = m_depth;

        m_menu.DrawBackground();

        GUI.DrawTexture(Utility_Misc.UpdateDimension(m_title.m_position), m_title.m_texture);

        /* coins du player */
        Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_coins), "" + MB_PersistentData.m_instance.m_player.m_coins, m_menu.m_style05, true, 2, 2, m_menu.m_style01.normal.textColor, Color.black, TextAnchor.MiddleRight, Vector3.one);

        // désactiver interface si out-of-order
        GUI.enabled = !m_popupEnabled;

        // si le magasin est desactivé
        if (MB_PersistentData.m_instance.GetStoreKit().IsOutOfOrderEnable())
        {
            // An out-of-order store disables every control, whether or not the popup is open.
            GUI.enabled = false;
        }

        /* bonuses/characters ON/OFF */
        // toggle button
        m_style01.normal.background = m_style01.active.background = m_buttonsState == MB_PersistentData.MB_ShopItemType.MB_TypePlayers ? m_charactersTextureOn : m_charactersTextureOff;
        // GUI.Toggle returns true both when clicked and on every frame this tab is already active.
        // The inner check therefore prevents the list from being reloaded every frame.
        tabSelected = GUI.Toggle(Utility_Misc.UpdateDimension(m_buttonPlayers), m_buttonsState == MB_PersistentData.MB_ShopItemType.MB_TypePlayers, "", m_style01);
        Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_buttonPlayers), MB_PersistentData.m_instance.GetText(103), m_menu.m_style01, false, 2, 2, m_menu.m_style01.normal.textColor, Color.black, TextAnchor.MiddleCenter, Vector3.one);

        if (tabSelected == true)
        {
            if (m_buttonsState != MB_PersistentData.MB_ShopItemType.MB_TypePlayers)
            {
                m_itemIndex = 0;

                m_items     = MB_PersistentData.m_instance.GetShopItems(MB_PersistentData.MB_ShopItemType.MB_TypePlayers);
            }

            m_buttonsState = MB_PersistentData.MB_ShopItemType.MB_TypePlayers;
        }

        // toggle button
        m_style01.normal.background = m_style01.active.background = m_buttonsState == MB_PersistentData.MB_ShopItemType.MB_TypeBonus ? m_bonusTextureOn : m_bonusTextureOff;
        tabSelected = GUI.Toggle(Utility_Misc.UpdateDimension(m_buttonBonus), m_buttonsState == MB_PersistentData.MB_ShopItemType.MB_TypeBonus, "", m_style01);
        Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_buttonBonus), MB_PersistentData.m_instance.GetText(104), m_menu.m_style01, false, 2, 2, m_menu.m_style01.normal.textColor, Color.black, TextAnchor.MiddleCenter, Vector3.one);

        if (tabSelected == true)
        {
            if (m_buttonsState != MB_PersistentData.MB_ShopItemType.MB_TypeBonus)
            {
                m_itemIndex = 0;

                m_items     = MB_PersistentData.m_instance.GetShopItems(MB_PersistentData.MB_ShopItemType.MB_TypeBonus);
            }

            m_buttonsState = MB_PersistentData.MB_ShopItemType.MB_TypeBonus;
        }

        // recupere l'item courant
        if (m_buttonsState != MB_PersistentData.MB_ShopItemType.MB_TypeBonus)
        {
            // The players tab indexes m_items directly, while the bonus tab goes through
            // m_storeBonusesIndex.
            item = m_items[m_itemIndex];
        }
        else
        {
            item = m_items[m_storeBonusesIndex[m_itemIndex]];
        }

        /* encart du prix */
        if (item.m_realMoney == false)
        {
            // The price panel and coin icon appear only for coin-priced items; real-money items
            // show no price here.
            GUI.DrawTexture(Utility_Misc.UpdateDimension(m_backPrice.m_position), m_backPrice.m_texture);
            GUI.DrawTexture(Utility_Misc.UpdateDimension(m_coin.m_position), m_coin.m_texture);
        }

        if (item.m_realMoney == false)
        {
            // The price is drawn in dark red; on the coins tab the literal $$$ replaces the
            // number.
            Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_price), m_buttonsState != MB_PersistentData.MB_ShopItemType.MB_TypeCoins ? "" + item.m_price : "$$$", m_menu.m_style05, true, 2, 2, new Color(150f / 256f, 0f / 256f, 0f / 256f), Color.black, TextAnchor.MiddleRight, Vector3.one);
        }

        // player bonuses
        for (i=0;i<m_bonuses.Length;++i)
        {
            // Rect is a struct, so this copy lets the shift below leave the configured slot
            // untouched.
            rect = new Rect(m_bonuses[i]);

            texture = MB_PersistentData.m_instance.GetShopItem(i, MB_PersistentData.MB_ShopItemType.MB_TypeBonus).m_icon;

            GUI.DrawTexture(Utility_Misc.UpdateDimension(rect), texture);

            // Puts the count label one icon width plus 15 units to the left of the icon, e.g. a
            // 40-wide icon at x 300 puts the label at x 245.
            rect.x -= rect.width + 15f;

            Utility_Misc.DrawText(Utility_Misc.UpdateDimension(rect), "" + MB_PersistentData.m_instance.GetShopItem(i, MB_PersistentData.MB_ShopItemType.MB_TypeBonus).m_owned, m_menu.m_style01, true, 2, 2, m_menu.m_style01.normal.textColor, Color.black, TextAnchor.MiddleRight, Vector3.one);
        }

        /* etat de l'items */
        state = MB_StoreItemState.MB_StateNone;

        // Buy is offered for items sold forever, or for items sold once and not yet owned.
        // Otherwise an unequipped player item offers Equip, and everything else, including
        // equipped players and owned one-time bonuses, gets no button.
        if (item.m_state == MB_PersistentData.MB_ShopItemState.MB_StateBuyForever || (item.m_state == MB_PersistentData.MB_ShopItemState.MB_StateBuyOnce && item.m_owned == 0))
        {
            state = MB_StoreItemState.MB_StateBuy;
        }
        else if (item.m_equiped == false)
        {
            if (m_buttonsState == MB_PersistentData.MB_ShopItemType.MB_TypePlayers)
            {
                state = MB_StoreItemState.MB_StateEquip;
            }
        }

        /* description de l'objet */
        if (item.m_buyable == true)
        {
            // A locked item swaps in the lock background and replaces its description with fixed
            // text; its name and description are then drawn in white instead of black.
            m_backStore.m_texture = m_backgroundStore;

            description = "" + MB_PersistentData.m_instance.GetText(item.m_descriptionIndex);
        }
        else
        {
            m_backStore.m_texture = m_backgroundStoreLock;

            description = MB_PersistentData.m_instance.GetText(2); 
        }

        GUI.DrawTexture(Utility_Misc.UpdateDimension(m_backStore.m_position), m_backStore.m_texture);

        /* nom */
        Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_itemName), "" + MB_PersistentData.m_instance.GetText(item.m_nameIndex), m_menu.m_style05, false, 2, 2, item.m_buyable == true ? Color.black : Color.white, Color.black, TextAnchor.MiddleCenter, Vector3.one);

        /* description */
        wordWrap = m_menu.m_style02.wordWrap;

        m_menu.m_style02.wordWrap = true;

        Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_itemDescription), description, m_menu.m_style02, false, 2, 2, item.m_buyable == true ? Color.black : Color.white, Color.black, TextAnchor.UpperCenter, Vector3.one);

        m_menu.m_style02.wordWrap = wordWrap;

        rect                    = new Rect(m_itemImage);

        // on centre l'image dans la zone de l'image
        rect.x += (rect.width  - item.m_image.width)  / 2f;
        rect.y += (rect.height - item.m_image.height) / 2f;
        rect.width = item.m_image.width;
        rect.height = item.m_image.height;

        GUI.DrawTexture(Utility_Misc.UpdateDimension(rect), item.m_image);

        /* buy button */
        if (state != MB_StoreItemState.MB_StateNone)
        {
            if (item.m_buyable == true)
            {
                // On the coins tab the button appears only when the store kit reports it can buy;
                // other tabs skip that check.
                if (m_buttonsState != MB_PersistentData.MB_ShopItemType.MB_TypeCoins || MB_PersistentData.m_instance.GetStoreKit().CanBuy() == true)
                {
                    if (state == MB_StoreItemState.MB_StateBuy)
                    {
                        m_buttonBuy.m_style.normal.background   = m_buttonBuyInactive;
                        m_buttonBuy.m_style.active.background   = m_buttonBuyActive;
                        // description is reused as the button label, since the item text has
                        // already been drawn.
                        description                     = MB_PersistentData.m_instance.GetText(82);
                    }
                    else
                    {
                        m_buttonBuy.m_style.normal.background   = m_buttonEquipInactive;
                        m_buttonBuy.m_style.active.background   = m_buttonEquipActive;
                        description                     = MB_PersistentData.m_instance.GetText(83);
                    }

                    // state was computed earlier in this same pass, so the action taken always
                    // matches the label on the button.
                    if (m_buttonBuy.GuiButton(Utility_Misc.UpdateDimension(m_buttonBuy.m_position), description, m_buttonBuy.m_style, false, m_menu.m_style01, false))
                    {
                        if (state == MB_StoreItemState.MB_StateBuy)
                        {
                            // Coin purchases are checked against the player's balance, while
                            // real-money items and coin-type items go to the store kit with the
                            // item price.
                            if (item.m_realMoney == false && item.m_type != MB_PersistentData.MB_ShopItemType.MB_TypeCoins)
                            {
                                if (item.m_buyable == true && MB_PersistentData.m_instance.m_player.m_coins >= item.m_price)
                                {
                                    MB_PersistentData.m_instance.BuyShopItem(item);

                                    if (m_buttonsState == MB_PersistentData.MB_ShopItemType.MB_TypePlayers)
                                    {
                                        // Buying a player item falls through to the equip branch
                                        // in the same click, so a newly bought character is
                                        // equipped at once.
                                        state = MB_StoreItemState.MB_StateEquip;
                                    }
                                }
                                else
                                {
                                    // Not enough coins opens the popup instead of buying.
                                    m_popupEnabled = true;
                                }
                            }
                            else
                            {
                                MB_PersistentData.m_instance.GetStoreKit().MakePaiement(item.m_price);
                            }
                        }

                        if (state == MB_StoreItemState.MB_StateEquip)
                        {
                            MB_PersistentData.m_instance.EquipShopItem(item, m_items);
                        }

                        // Runs after every click of the action button, including the popup and
                        // store kit paths.
                        MB_PersistentData.m_instance.SavePrefs(false);
                    }
                }
            }              
        }

        // left
        if (m_itemIndex > 0)
        {
            // Each arrow is drawn only when an item exists in that direction, which keeps
            // m_itemIndex within 0 to m_items.Count - 1.
            if (m_buttonLeft.GuiButton(Utility_Misc.UpdateDimension(m_buttonLeft.m_position), "", m_buttonLeft.m_style, false, null, false))
            {
                --m_itemIndex;
            }
        }

        // right
        if (m_itemIndex < (m_items.Count - 1))
        {
            if (m_buttonRight.GuiButton(Utility_Misc.UpdateDimension(m_buttonRight.m_position), "", m_buttonRight.m_style, false, null, false))
            {
                ++m_itemIndex;
            }
        }

        // back
        if (m_back.GuiButton(Utility_Misc.UpdateDimension(m_back.m_position), "", m_back.m_style,false,null, false))
        {
            m_menu.SetState(MB_Menu.MB_MenuState.MB_MenuStateMain,false, MB_PersistentData.m_instance.m_world, true, true, 1);
        }

        // The store kit draws its own GUI while GUI.enabled still holds the state computed above.
        MB_PersistentData.m_instance.GetStoreKit().OnGUIDisplay();

        /* reactive GUI */
        GUI.enabled = true;

        // si le magasin est desactivé, on desactive tout
        if (MB_PersistentData.m_instance.GetStoreKit().IsOutOfOrderEnable())
        {
            // The GUI is re-enabled so the popup's OK button works, except when the store is out
            // of order, in which case even the popup is drawn disabled.
            GUI.enabled = false;
        }

        if (m_popupEnabled == true)
        {
            OnGUIPopup(false);
        }
        
        // GUI.enabled is global, so it is restored for any OnGUI script drawn afterwards.
        GUI.enabled = true;
    }
}
