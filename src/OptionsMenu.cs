/*
 * Escape leaves the options menu for the screen MenusManager recorded as previous, and is ignored
 * while MenusManager's short escape block is on.
 */
using UnityEngine;

public class OptionsMenu: MonoBehaviour
{
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (MenusManager.singleton.EscapeKeyBlocked == false)
            {
                GoBackToMainMenu();
            }
        }
    }

    public void GoBackToMainMenu()
    {
        if (MenusManager.singleton.IsCurrentMenuEqualsToThisMenu(MenusManager.singleton.OptionsMenu))
        {
            // previousMenu is null when options were opened from the pause menu, so Escape does
            // nothing here in that case.
            if(MenusManager.singleton.previousMenu != null)
            {
                Debug.Log("Options Menu: Went Back To Main Menu");
                MenusManager.singleton.OpenPreviousMenuScreen();
            }
        }
    }
}
