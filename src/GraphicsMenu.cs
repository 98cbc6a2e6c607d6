using UnityEngine;

public class GraphicsMenu : MonoBehaviour
{
    private void Update()
    {
        // Skipped while MenusManager blocks Escape, as in DisplayMenu.
        if (Input.GetKeyDown(KeyCode.Escape) && !MenusManager.singleton.EscapeKeyBlocked)
        {
            BackedWithoutSaving();
        }
    }

    // This Function Is Called From UI Inspector
    public void BackedWithoutSaving()
    {
        if (MenusManager.singleton.IsCurrentMenuEqualsToThisMenu(MenusManager.singleton.GraphicsMenu))
        {
            Debug.Log("Graphics Menu: Backed without Saving");
            MenusManager.singleton.OpenPreviousMenuScreen();
        }
    }
}
