using UnityEngine;

public class GraphicsMenu : MonoBehaviour
{
    private void Update()
    {
        // No blocking check, unlike DisplayMenu; the current menu check in BackedWithoutSaving
        // still guards.
        if (Input.GetKeyDown(KeyCode.Escape))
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
