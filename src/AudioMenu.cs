/*
 * Pressing Escape returns to the previous menu screen without saving, unless the menus manager
 * blocks Escape or the audio menu is not the current menu.
 */
using UnityEngine;

public class AudioMenu : MonoBehaviour
{
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && MenusManager.singleton.EscapeKeyBlocked == false)
        {
            BackedWithoutSaving();
        }
    }

    public void BackedWithoutSaving()
    {
        if (MenusManager.singleton.IsCurrentMenuEqualsToThisMenu(MenusManager.singleton.AudioMenu) == true)
        {
            Debug.Log("Audio Menu: Backed without Saving");

            MenusManager.singleton.OpenPreviousMenuScreen();
        }
    }

}
