using UnityEngine;
using System.Linq;
using System;
using Random = UnityEngine.Random;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering.PostProcessing;
using Cinemachine;

/// <summary>
/// Weapon wheel: while the wheel key is held it fades in post-processing, slows time and highlights
/// the item under the mouse angle. On release it selects the last highlighted item.
/// </summary>
public class Action_M1_WheelMenu : MonoBehaviour
{
    [Header("Wheel Menu Runtime Info")]
    [ReadOnly]
    [SerializeField] private bool isWheelMenuOpened;
    [ReadOnly]
    public bool isWheelMenuBlocked;
    [ReadOnly]
    public int currentlySelectedMenuItem;
    [ReadOnly]
    [SerializeField] private int currentlyHighlightedMenuItem;
    /// <summary>
    /// The previous indices start at 0, so item 0 is assumed to be the one first shown as selected.
    /// </summary>
    private int previouslySelectedMenuItem;
    private int previouslyHighlightedMenuItem;
    
    [Header("Wheel Menu Setup")]
    [SerializeField] private PostProcessVolume postProcessingVolume;
    
    private Vector2 normalizedMousePosition;

    private float postProcessSmoothTime = 5;
    private float currentAngle;

    /// <summary>
    /// Every item starts in its not-selected look, and SelectThisItemFromWheelMenu later swaps only
    /// the items involved.
    /// </summary>
    void Awake()
    {
        // Setting up the starting state of the weaponWheel. 
        foreach (MenuItem mi in WeaponWheelData.singleton.listOfMenuItems)
        {
            mi.selectedImage.gameObject.SetActive(false);
            mi.notSelectedImage.gameObject.SetActive(true);
        }
    }


    // Opening and navigating existing weaponWheelMenu depening on input from 'input_OpenWeaponWheel' bool.
    public void OpenAndNavigateAndSelectItemFromWheelMenu(bool input_OpenWeaponWheel, bool enableSlowMotionWhenWheelMenuIsOpened)
    {
        if (input_OpenWeaponWheel && !isWheelMenuBlocked)
        {
            StatesTracking.singleton.SetGeneralState(GeneralStates.WEAPON_WHEEL_OPENED);

            // Applying post-processing effects when weaponWheelMenu is opened.
            if (postProcessingVolume.weight < 0.95f)
            {
                postProcessingVolume.weight = Mathf.Lerp(postProcessingVolume.weight, 1,
                                                         4 * postProcessSmoothTime * Time.deltaTime);
                if (postProcessingVolume.weight >= 0.95f)
                {
                    postProcessingVolume.weight = 1;
                }
            }

            // Displaying weaponWheelMenu.
            if (isWheelMenuOpened == false)
            {
                // Do slow motion while weaponWheelMenu is displayed.
                if (enableSlowMotionWhenWheelMenuIsOpened)
                    TimeManager.DoSlowMotion(0.1f);

                WeaponWheelData.singleton.wheelMenu.SetActive(true);

                // Setting up currentlyHighlightedMenuItem and its respective images when weaponWheelMenu
                // is opened (not selected); the highlight left from the last opening is cleared first.
                WeaponWheelData.singleton.listOfMenuItems[currentlyHighlightedMenuItem].normalImage
                    .gameObject.SetActive(true);
                WeaponWheelData.singleton.listOfMenuItems[currentlyHighlightedMenuItem].higlightedImage
                    .gameObject.SetActive(false);
                currentlyHighlightedMenuItem = currentlySelectedMenuItem;
                WeaponWheelData.singleton.listOfMenuItems[currentlyHighlightedMenuItem].normalImage
                    .gameObject.SetActive(false);
                WeaponWheelData.singleton.listOfMenuItems[currentlyHighlightedMenuItem].higlightedImage
                    .gameObject.SetActive(true);
                WeaponWheelData.singleton.listOfMenuItems[currentlySelectedMenuItem].selectedImage
                    .gameObject.SetActive(true);
                WeaponWheelData.singleton.listOfMenuItems[currentlySelectedMenuItem].notSelectedImage
                    .gameObject.SetActive(false);

                isWheelMenuOpened = true;
            }

            
            // Selecting item (highlighting it).
            normalizedMousePosition = new Vector2(Input.mousePosition.x - Screen.width / 2,
                                                  Input.mousePosition.y - Screen.height / 2);
            
            // Atan2 gives the angle in radians, Rad2Deg changes it to degrees.
            // currentAngle is the current angle in degrees, measured from the screen centre so it accounts for different resolutions.
            currentAngle = Mathf.Atan2(normalizedMousePosition.y, normalizedMousePosition.x) * Mathf.Rad2Deg;
            // Atan2 returns -180 to 180. Adding 360 and taking modulo 360 gives 0 to 360, so -90
            // becomes 270.
            currentAngle = (currentAngle + 360) % 360;
            
            // Finds which item is currentlty highlighted and highlight it when mouse is hovering over it.
            FindWhichItemIsCurrentlyHighlighted();
            // The images are only swapped when the highlight changes, not every frame.
            if (currentlyHighlightedMenuItem != previouslyHighlightedMenuItem)
            {
                HighlightItem(WeaponWheelData.singleton.listOfMenuItems[currentlyHighlightedMenuItem],
                              WeaponWheelData.singleton.listOfMenuItems[previouslyHighlightedMenuItem]);
            }
        }
        else
        {
            // Removing post-processing effects when weaponWheelMenu is closed.
            if (postProcessingVolume.weight > 0.05f)
            {
                postProcessingVolume.weight = Mathf.Lerp(postProcessingVolume.weight, 0,
                                                         postProcessSmoothTime * Time.deltaTime);
                // The fade-out snaps to 0 once at or below 0.05.
                if (postProcessingVolume.weight <= 0.05f)
                {
                    postProcessingVolume.weight = 0;
                }
            }

            // Closing weaponWheelMenu.
            if (isWheelMenuOpened)
            {
                // Closing both resets the general state set on opening and commits the highlighted
                // item as the selection, before the wheel is hidden.
                StatesTracking.singleton.SetGeneralState(GeneralStates.NONE);

                // Selecting the last highlighted item when weaponWheelMenu was able to close.
                SelectThisItemFromWheelMenu(currentlyHighlightedMenuItem);

                WeaponWheelData.singleton.wheelMenu.SetActive(false);
                isWheelMenuOpened = false;
                
                // Slow motion is only ended if it was started, which requires the same flag on
                // open and on close.
                if (enableSlowMotionWhenWheelMenuIsOpened)
                    TimeManager.EndSlowMotion();
            }
        }
    }

    // When player selects a new weapon from weaponWheelMenu manually, highlight it by switching its images.    
    public void SelectThisItemFromWheelMenu(int selectItemAtThisIndex)
    {
        // This command make sure that we do not switch items on the weaponWheelMenu when the item that we are selecting is already considered (in-line) as the "selectedItem".
        if (selectItemAtThisIndex == currentlySelectedMenuItem)
            return;

        currentlySelectedMenuItem = selectItemAtThisIndex;

        WeaponWheelData.singleton.listOfMenuItems[currentlySelectedMenuItem].selectedImage.gameObject.SetActive(true);
        WeaponWheelData.singleton.listOfMenuItems[previouslySelectedMenuItem].selectedImage
            .gameObject.SetActive(false);

        WeaponWheelData.singleton.listOfMenuItems[currentlySelectedMenuItem].notSelectedImage.gameObject
            .SetActive(false);
        WeaponWheelData.singleton.listOfMenuItems[previouslySelectedMenuItem].notSelectedImage.gameObject
            .SetActive(true);
        previouslySelectedMenuItem = currentlySelectedMenuItem;
        
        return;
    }

    // Blocking or unblocking use of character's weaponWheel depending on StatesTracking.singleton's (ex: plaver is currently switching weapons etc).
    public void BlockOrUnblockWheelMenuDependingOnSituation(bool isSwitchingWeapon)
    {
        // The wheel is blocked while a weapon switch is in progress or the game is paused. The
        // switch case is passed in by ActionController.
        if (isSwitchingWeapon || StatesTracking.singleton.getCurrentGameState() == GameStates.PAUSED)
        {
            isWheelMenuBlocked = true;
        }
        else
        {
            isWheelMenuBlocked = false;
        }
    }

    // Highlighting menu items when mouse hovers over them.
    private void HighlightItem(MenuItem currentMenuItem, MenuItem previousMenuItem)
    {
        currentMenuItem.normalImage.gameObject.SetActive(false);
        currentMenuItem.higlightedImage.gameObject.SetActive(true);

        previousMenuItem.normalImage.gameObject.SetActive(true);
        previousMenuItem.higlightedImage.gameObject.SetActive(false);
    }

    // Highlighting correct wheelMenuItem depending on reference of angles found in 'WeaponWheelData.cs'.
    private void FindWhichItemIsCurrentlyHighlighted()
    {
        previouslyHighlightedMenuItem = currentlyHighlightedMenuItem;
        // Searches from index 1 with start inclusive and end exclusive. Any angle not covered by
        // those ranges falls back to item 0, so item 0 covers everything else, including ranges
        // that wrap past 360.
        for (int i = 1; i < WeaponWheelData.singleton.menuItemStartEndAngles.Count; i++)
        {
            if (currentAngle >= WeaponWheelData.singleton.menuItemStartEndAngles[i].x &&
                currentAngle < WeaponWheelData.singleton.menuItemStartEndAngles[i].y)
            {
                currentlyHighlightedMenuItem = i;
                return;
            }
        }

        currentlyHighlightedMenuItem = 0;
    }
}
