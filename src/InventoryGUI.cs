/*
 * Draws an immediate-mode Inventory toggle button and, while it is open, a window showing the
 * Inventory component's items as a grid of buttons. The list reference is taken once at Start and
 * is the inventory's live list, so items added later still appear.
 */
using UnityEngine; 
using System.Collections.Generic;

public class InventoryGUI : MonoBehaviour
{



    private List<ShopItem> displayItems;
    private Inventory inventoryManager;
    private bool showMenu;
    private Rect inventoryButton;
    private Rect windowRect;

    [SerializeField]
    int numbOfColumns = 2;
    [SerializeField]
    Vector2 itemPosition = new Vector2(10, 50);
    [SerializeField]
    Vector2 exitPosition = new Vector2(220, 450);



    void Start()
    {

       inventoryManager =  GetComponent<Inventory>();
        if (inventoryManager == null)
        {
            Debug.LogError("No shop!");
        }

        displayItems = inventoryManager.GetItemList();


        inventoryButton = new Rect(2, 10, 100, 25);
        // The window size is fixed at Start from the screen size with a 25-pixel margin; a later
        // resolution change does not resize it.
        windowRect = new Rect(25, 25, Screen.width - 50, Screen.height - 50);
    }

    void OnGUI()
    {
        if (GUI.Button(inventoryButton, "Inventory"))
        {
            showMenu = !showMenu;
        }
        if (showMenu)
        {
            windowRect = GUI.Window(2, windowRect, displayInventory, "Inventory");
        }
    }

    void displayInventory(int windowId)
    {
        GUI.FocusWindow(windowId);

        int column = 0;
        for (int i = 0; i < displayItems.Count; i++)
        {
           
            if (i % numbOfColumns == 0)
            {
                column = 0;
            }
            // Buttons are 110 px apart in a row and 60 px apart between rows. With 2 columns, item
            // 3 is column 1 of row 1, drawn at (itemPosition.x + 110, itemPosition.y + 60).
            GUI.Button(new Rect(itemPosition.x + 110 * column, itemPosition.y + 60 * (i / numbOfColumns), 100, 50), displayItems[i].GetName());
           
            column++;
        }

        // Close only flips showMenu; the window stops drawing on the next OnGUI pass.
        if (GUI.Button(new Rect(exitPosition.x, exitPosition.y, 100, 25), "Close"))
        {
            showMenu = !showMenu;
        }
    }
}
