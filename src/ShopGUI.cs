using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ShopGUI : MonoBehaviour
{
    //items fra shoppen
    private List<ShopItem> displayItems;

    private Shop shopManager;

    //vis eller hid shoppen
    private bool showMenu = false;

    //rect for at toggle shoppen.
    private Rect shopButton;
    private Rect windowRect;

    private Clickable clickable;

    [SerializeField]
    private int numbOfColumns = 1;

    private bool itemShop = true;
    
    void Start ()
    {
        clickable = GetComponent<Clickable>();
        clickable.OnClick += OnClick;
        //den fetcher shop managet. hvis det er null skriv det til consollen.
        shopManager = GetComponent<Shop>();
        if (shopManager == null)
        {
            Debug.LogError("No shop!");
        }
        
        //fetcher shopmanagerens items ind til displayitems.
        displayItems = shopManager.GetItemsToBuy();
        
        //laver et rect og window.
        shopButton = new Rect(Screen.width - 1 - 100, 10, 100, 25);
        windowRect = new Rect(25, 25, Screen.width - 50, Screen.height - 50);
    }

    //toggler shoppen
    private void OnClick()
    {
        showMenu = !showMenu;
    }

    void OnRelease()
    {
        
    }

    void OnGUI()
    {
        if (showMenu)
        {
            windowRect = GUI.Window(1, windowRect, displayShop, "Shop");
        }
    }

    //vis shoppen og toggler items.
    private void displayShop(int windowId)
    {
        GUI.FocusWindow(windowId);
        displayItemsPage();

        if (GUI.Button(new Rect(windowRect.width - 125, windowRect.height - 50, 100, 25), "Close"))
        {
            showMenu = !showMenu;
        }     
    }

    //loader items i skridt
    private void displayItemsPage()
    {
        int row = 0;
        
        for (int i = 0; i < displayItems.Count; i++)
        {
            //op til numbOfColumns items per row ellers lav ny row
            if (i % numbOfColumns == 0)
            {
                row = 0;
            }
            GUILayout.BeginHorizontal();
            if (GUI.Button(new Rect(25 + 110 * row, 25 + 60 * (i / numbOfColumns), 100, 50), displayItems[i].GetName() + ": " + shopManager.GetInventoryManager().GetItemList().Count(item => item.GetName() == displayItems[i].GetName()))  )
            {
                shopManager.BuyItem(displayItems[i]);
            }
            GUILayout.EndHorizontal();
            row++;
        }
    }
}
