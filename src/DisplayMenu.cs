using UnityEngine;

public class DisplayMenu : MonoBehaviour
{
    private void Update()
    {
        // Skipped while MenusManager blocks Escape, so an open dropdown or other control can take
        // the key first.
        if (Input.GetKeyDown(KeyCode.Escape) && !MenusManager.singleton.EscapeKeyBlocked)
        {
            // Go Back WithOut Saving - 
            // This will happen if not any inspector button is active
            BackedWithoutSaving();
        }
    }

    // This Function Is Called From UI Inspector
    public void BackedWithoutSaving()
    {
        // The current menu check stops a hidden instance from closing whichever menu is open.
        if (MenusManager.singleton.IsCurrentMenuEqualsToThisMenu(MenusManager.singleton.DisplayMenu))
        {
            Debug.Log("Display Menu: Backed without Saving");
            MenusManager.singleton.OpenPreviousMenuScreen();
        }
    }
}
