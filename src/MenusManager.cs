using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Central switchboard for the menu screens; exactly one menu (or none) is active at a time, and
/// currentMenu/previousMenu drive back navigation.
/// </summary>
public class MenusManager : MonoBehaviour
{
    /// <summary>
    /// Seconds after opening the options menu during which Escape is ignored, so the same key press
    /// that opened it cannot immediately close it.
    /// </summary>
    private float EscapeKeyBlockTime = 0.5f;

    [Header("Menus")]
    public GameObject MainMenu;
    public GameObject OptionsMenu;  // not to be confused with the Option Button of the main menu
    public GameObject AudioMenu;
    public GameObject DisplayMenu;
    public GameObject GraphicsMenu;
    public GameObject ControlsMenu;


    [Header("Navigation Buttons for different kind of Menus")]
    public GameObject BackNavBtn;
    public GameObject PauseMenuNavBtns;
    public GameObject ResumeNavBtn_PauseMenuNavBtn;

    /// <summary>
    /// Set by each open/close method; compared by reference in IsCurrentMenuEqualsToThisMenu.
    /// </summary>
    private GameObject currentMenu;
    [HideInInspector]
    public GameObject previousMenu;
    [HideInInspector]
    public bool EscapeKeyBlocked;

    public static MenusManager singleton;
    /// <summary>
    /// The first instance becomes the singleton; a later one removes only this component, not its
    /// GameObject.
    /// </summary>
    private void Awake()
    {
        // if singleton instance was already instantiated
        // then Destroy this gameObject, else make this gameobject as the singleton instance.
        if (singleton == null)
        {
            singleton = this;
        }
        else if (singleton != this)
        {
            Destroy(this);
        }
    }

    public void MainMenuOpened()
    {
        // Do stuff with the other menus
        ActiviteAndDeactivateFollowingMenus(true, false, false, false, false, false);

        // Do stuff with the Navigation Menu
        ActivateOrDeactivatePauseAndMainMenuNavBtns(false, false);

        // Do other stuff
        currentMenu = MainMenu;
        previousMenu = null;
    }

    /// <summary>
    /// Opened either from the main menu or from the pause menu; which one is decided by whether the
    /// pause nav buttons are currently active.
    /// </summary>
    public void OptionsMenuOpened()
    {
        // Dont't allow pressing of escape key
        EscapeKeyBlocked = true;
        // The coroutine from an earlier opening is stopped first, so only this opening's one
        // clears the flag after EscapeKeyBlockTime seconds.
        StopAllCoroutines();
        StartCoroutine(BlockGoBackByEscapeKey());

        // Do stuff with the other menus
        ActiviteAndDeactivateFollowingMenus(false, true, false, false, false, false);

        // Do stuff with the Navigation Menu
        if (PauseMenuNavBtns.activeSelf)
        {
            // From the pause menu there is no previous screen to go back to, so Escape resumes the
            // game instead.
            previousMenu = null;
            ActivateOrDeactivatePauseAndMainMenuNavBtns(false, true);

            ResumeNavBtn_PauseMenuNavBtn.SetActive(true);
        }
        else
        {
            previousMenu = MainMenu;
            ActivateOrDeactivatePauseAndMainMenuNavBtns(true, false);
        }

        // Do other stuff
        currentMenu = OptionsMenu;
    }

    /// <summary>
    /// Sub-menus of options unblock Escape at once and always return to OptionsMenu.
    /// </summary>
    public void AudioMenuOpened()
    {
        // Do stuff with the Escape Key
        EscapeKeyBlocked = false;

        // Do stuff with the other menus
        ActiviteAndDeactivateFollowingMenus(false, false, true, false, false, false);

        // Do stuff with the Navigation Menu
        IfPausedEnableBackAndPausedBtnsElseEnableOnlyBackBtns();

        // Resume is hidden inside sub-menus; it is shown again when the options screen reopens
        // from pause.
        ResumeNavBtn_PauseMenuNavBtn.SetActive(false);

        // Do other stuff
        currentMenu = AudioMenu;
        previousMenu = OptionsMenu;
    }

    public void DisplayMenuOpened()
    {
        // Do stuff with the Escape Key
        EscapeKeyBlocked = false;

        // Do stuff with the other menus
        ActiviteAndDeactivateFollowingMenus(false, false, false, true, false, false);

        // Do stuff with the Navigation Menu
        IfPausedEnableBackAndPausedBtnsElseEnableOnlyBackBtns();

        ResumeNavBtn_PauseMenuNavBtn.SetActive(false);

        // Do other stuff
        currentMenu = DisplayMenu;
        previousMenu = OptionsMenu;
    }

    public void GraphicsMenuOpened()
    {
        // Do stuff with the Escape Key
        EscapeKeyBlocked = false;

        // Do stuff with the other menus
        ActiviteAndDeactivateFollowingMenus(false, false, false, false, true, false);

        // Do stuff with the Navigation Menu
        IfPausedEnableBackAndPausedBtnsElseEnableOnlyBackBtns();

        ResumeNavBtn_PauseMenuNavBtn.SetActive(false);

        // Do other stuff
        currentMenu = GraphicsMenu;
        previousMenu = OptionsMenu;
    }

    public void ControlsMenuOpened()
    {
        // Do stuff with the Escape Key
        EscapeKeyBlocked = false;

        // Do stuff with the other menus
        ActiviteAndDeactivateFollowingMenus(false, false, false, false, false, true);

        // Do stuff with the Navigation Menu
        IfPausedEnableBackAndPausedBtnsElseEnableOnlyBackBtns();

        ResumeNavBtn_PauseMenuNavBtn.SetActive(false);

        // Do other stuff
        currentMenu = ControlsMenu;
        previousMenu = OptionsMenu;
    }

    /// <summary>
    /// Pause reuses the options screen with the pause nav buttons, but leaves currentMenu and
    /// previousMenu unchanged.
    /// </summary>
    public void PauseMenuOpened()
    {
        // Do stuff with the other menus
        ActiviteAndDeactivateFollowingMenus(false, true, false, false, false, false);

        // Do stuff with the Navigation Menu
        ActivateOrDeactivatePauseAndMainMenuNavBtns(false, true);

        ResumeNavBtn_PauseMenuNavBtn.SetActive(true);
    }

    public void AllMenusClosed()
    {
        // Do stuff with the other menus
        ActiviteAndDeactivateFollowingMenus(false, false, false, false, false, false);

        // Do stuff with the Navigation Menu
        ActivateOrDeactivatePauseAndMainMenuNavBtns(false, false);

        // Do other stuff
        currentMenu = null;
        previousMenu = null;
    }

    /// <summary>
    /// Clears the UI selection so a clicked button returns to its normal visual state.
    /// </summary>
    public void PressedToNormalButtonState()
    {
        // We deselected the button so that when the mouse is again used for interacting with the button,
        // there is only one input. Otherwize: two inputs: when normal and when moved to changing colours
        EventSystem.current.SetSelectedGameObject(null);
    }

    /// <summary>
    /// Only acts while paused on the options screen; in every other case it does nothing.
    /// </summary>
    public void BackButtonFunctionality()
    {
        if (PauseMenuNavBtns.activeSelf)
        {
            if (OptionsMenu.activeSelf)
            {
                BackNavBtn.SetActive(false);
                ResumeNavBtn_PauseMenuNavBtn.SetActive(true);
                return;
            }
        }
    }

    public void OpenPreviousMenuScreen()
    {
        if (previousMenu == MainMenu)
        {
            MainMenuOpened();
        }
        else if (previousMenu == OptionsMenu)
        {
            OptionsMenuOpened();
        }
    }

    public bool IsCurrentMenuEqualsToThisMenu(GameObject menu)
    {
        if (currentMenu == menu)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Ends once it has cleared the flag.
    /// </summary>
    IEnumerator BlockGoBackByEscapeKey()
    {
        while (EscapeKeyBlocked)
        {
            yield return new WaitForSeconds(EscapeKeyBlockTime);
            EscapeKeyBlocked = false;
        }
    }

    /// <summary>
    /// True only when none of the six menu panels is active; the nav button objects are not
    /// checked.
    /// </summary>
    public bool AreAllMenusClosed()
    {
        if (!MainMenu.activeSelf && !OptionsMenu.activeSelf && !AudioMenu.activeSelf && !DisplayMenu.activeSelf && !GraphicsMenu.activeSelf && !ControlsMenu.activeSelf)
        {
            return true;
        }

        return false;
    }

    // Some Helper Functions:
    void ActiviteAndDeactivateFollowingMenus(bool mainMenu, bool optionsMenu, bool audioMenu, bool displayMenu, bool graphicsMenu, bool controlsMenu)
    {
        MainMenu.SetActive(mainMenu);
        OptionsMenu.SetActive(optionsMenu);
        AudioMenu.SetActive(audioMenu);
        DisplayMenu.SetActive(displayMenu);
        GraphicsMenu.SetActive(graphicsMenu);
        ControlsMenu.SetActive(controlsMenu);
    }

    void ActivateOrDeactivatePauseAndMainMenuNavBtns(bool mainMenuNavBtn, bool pauseMenuNavBtn)
    {
        BackNavBtn.SetActive(mainMenuNavBtn);
        PauseMenuNavBtns.SetActive(pauseMenuNavBtn);
    }

    /// <summary>
    /// Keeps the pause nav buttons visible when the sub-menu was reached from the pause menu.
    /// </summary>
    void IfPausedEnableBackAndPausedBtnsElseEnableOnlyBackBtns()
    {
        if (PauseMenuNavBtns.activeSelf)
        {
            ActivateOrDeactivatePauseAndMainMenuNavBtns(true, true);
        }
        else
        {
            ActivateOrDeactivatePauseAndMainMenuNavBtns(true, false);
        }
    }
}
