/*
 * Runs a controls settings screen for mouse, movement style and rebindable keys, storing values in
 * PlayerPrefs and pushing them to ControlsSettings.singleton. The UI widgets are the working copy:
 * saved prefs, or defaults when a pref is missing, are loaded into them, and the backend is
 * updated from them only in Start and SaveChanges. Leaving without saving therefore just reloads
 * the prefs into the widgets. Rebinding takes two steps: RebindKey marks a button as waiting and
 * remembers its old binding, then OnGUI takes the next press. A colliding key elsewhere is handed
 * the old binding, so the two keys swap.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class ControlsMenu : MonoBehaviour
{
    /// <summary>
    /// Shown behind the button being rebound; while rebinding, both are moved under this object's
    /// transform, and afterwards the background returns under controlsMenuTransform.
    /// </summary>
    [Header("To Create Focus Effect While Rebinding Keys")]
    [SerializeField]
    private GameObject focusedBackground;
    [SerializeField]
    private Transform controlsMenuTransform;
    /// <summary>
    /// After rebinding, a button is moved back under one of these, chosen by the first of its
    /// isGeneralControl, isFootControl, isVehicleControl and isActionControl flags that is true.
    /// </summary>
    [SerializeField]
    private Transform generalControlsTransform, onFootControlsTransform, vehicleControlsTransform, actionControlsTransform;

    /// <summary>
    /// Set by RebindKey and read by OnGUI, Update and the swap helpers; it keeps pointing at the
    /// last rebound button after the rebind ends.
    /// </summary>
    private RebindableKeyInfo currentlySelectedBtn;
    /// <summary>
    /// Binding the selected button had before the current rebind; a colliding entry in another slot
    /// receives it in a swap.
    /// </summary>
    private string previouslySelectedBtnText;
    private KeyCode previouslySelectedBtnKeyCode;

    [Header("Camera / Mouse Controls")]
    [SerializeField]
    private Slider slider_MouseSensitivty;

    /// <summary>
    /// Each d_ value is used both as the PlayerPrefs fallback when nothing is stored and by
    /// DefaultControls.
    /// </summary>
    [Header("Default Camera / Mouse Controls")]
    [Range(0, 1)]
    [SerializeField]
    [ReadOnly]
    private float d_MouseSensitivty = 0.4f;

    [SerializeField]
    private Toggle toggle_InvertedMouseX;
    [ReadOnly]
    [SerializeField]
    private bool d_InvertedMouseX = false;

    [SerializeField]
    private Toggle toggle_InvertedMouseY;
    [ReadOnly]
    [SerializeField]
    private bool d_InvertedMouseY = true;

    /// <summary>
    /// Each list holds one group's rebindable entries; the group decides which other lists are
    /// searched for a duplicate when one of its keys is rebound.
    /// </summary>
    [SerializeField]
    private List<RebindableKeyInfo> generalControlsList = new List<RebindableKeyInfo>();

    /// <summary>
    /// Each movement style has a Hold and a Toggle widget; only the Hold value is stored and sent
    /// on, and the Toggle widget is set to its inverse when loading or resetting.
    /// </summary>
    [Header("General Controls Settings")]
    [SerializeField]
    private Toggle toggle_IsWalkTypeHold;
    [SerializeField]
    private Toggle toggle_IsWalkTypeToggle;
    [Header("Default General Controls")]
    [ReadOnly]
    [SerializeField]
    private bool d_IsWalkTypeHold = true;

    [SerializeField]
    private Toggle toggle_IsSprintTypeHold;
    [SerializeField]
    private Toggle toggle_IsSprintTypeToggle;
    [ReadOnly]
    [SerializeField]
    private bool d_IsSprintTypeHold = true;

    [SerializeField]
    private Toggle toggle_IsCrouchTypeHold;
    [SerializeField]
    private Toggle toggle_IsCrouchTypeToggle;
    /// <summary>
    /// Has no initializer, so unlike walk and sprint it starts false unless set in the inspector.
    /// </summary>
    [ReadOnly]
    [SerializeField]
    private bool d_IsCrouchTypeHold;

    [Header("On-Foot Controls Settings")]
    [SerializeField]
    private List<RebindableKeyInfo> onFootControlsList = new List<RebindableKeyInfo>();

    [Header("Vehicle Controls Settings")]
    [SerializeField]
    private List<RebindableKeyInfo> vehicleControlsList = new List<RebindableKeyInfo>();

    [Header("Action Controls Settings")]
    [SerializeField]
    private List<RebindableKeyInfo> actionControlsList = new List<RebindableKeyInfo>();

    /// <summary>
    /// Placeholder label shown on a button while it waits for input.
    /// </summary>
    string rebindingText = "???";
    /// <summary>
    /// Labels for the three main mouse buttons; other mouse buttons and all keys are shown by their
    /// KeyCode name.
    /// </summary>
    string mouse0 = "Left Click";
    string mouse1 = "Right Click";
    string mouse2 = "Middle Mouse Click";

    /// <summary>
    /// Set by SaveChanges so that the next BackedWithoutSaving skips reloading prefs; that call
    /// resets it, so each later visit starts unsaved.
    /// </summary>
    bool settingsAreSaved = false;

    /// <summary>
    /// While true, OnGUI takes input as a new binding and Escape in Update cancels the rebind
    /// instead of leaving the menu.
    /// </summary>
    bool isRebindingKey = false;

    /// <summary>
    /// Widgets must be filled first, because the backend setters read the widgets rather than
    /// PlayerPrefs.
    /// </summary>
    private void Start()
    {
        /* First Set All The Controls With Last Save Values
           Then Update The Back End Values To Those Saved Values
        */
        SetMouseSettingsUIwithTheLastSavedValues();
        SetGeneralSettingsUIwithTheLastSavedValues();
        SetControlsUIwithTheLastSavedValues(generalControlsList);
        SetControlsUIwithTheLastSavedValues(onFootControlsList);
        SetControlsUIwithTheLastSavedValues(vehicleControlsList);
        SetControlsUIwithTheLastSavedValues(actionControlsList);

        SetBackendValuesForMouseSettings();
        SetBackendValuesForGeneralSettings();
        SetBackendValuesForControls(generalControlsList);
        SetBackendValuesForControls(onFootControlsList);
        SetBackendValuesForControls(vehicleControlsList);
        SetBackendValuesForControls(actionControlsList);
    }

    private void Update()
    {
        // Escape never becomes a binding, because OnGUI skips Escape key events; here it cancels
        // the rebind instead.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (isRebindingKey)
            {
                currentlySelectedBtn.tooltip.SetActive(false);

                // The key code changes only when input arrives, so rebuilding the label from it
                // undoes the placeholder text.
                string currentlySelectedBtnText = IfMouseInputThenGetSpecificMouseTextElseGetSuppliedKeyCodeText(currentlySelectedBtn.keyCode);
                currentlySelectedBtn.keyText.text = currentlySelectedBtnText;

                isRebindingKey = false;
                // Runs while currentlySelectedBtn is still set, since its flags decide which group
                // the button returns to.
                EnableOrDisableFocusWhileRebinding(false);

                EventSystem.current.SetSelectedGameObject(null);
            }
            else
            {
                // If We Are Not Rebinding Any Key Then Go Back WithOut Saving
                BackedWithoutSaving();
            }
        }
    }

    #region Saving - Backing - Setting

    /// <summary>
    /// Writes every widget value to PlayerPrefs, flushes them with PlayerPrefs.Save, then pushes
    /// the same widget values to ControlsSettings.
    /// </summary>
    public void SaveChanges()
    {
        // Save All The Changes
        SaveMouseSettings();
        SaveGeneralSettings();
        SaveControls(generalControlsList);
        SaveControls(onFootControlsList);
        SaveControls(vehicleControlsList);
        SaveControls(actionControlsList);

        PlayerPrefs.Save();

        // Now Update The Back End To The Latest Saved Values
        SetBackendValuesForMouseSettings();
        SetBackendValuesForGeneralSettings();
        SetBackendValuesForControls(generalControlsList);
        SetBackendValuesForControls(onFootControlsList);
        SetBackendValuesForControls(vehicleControlsList);
        SetBackendValuesForControls(actionControlsList);

        settingsAreSaved = true;
    }

    // This Function Is Called From UI Inspector
    public void DefaultControls()
    {
        // First Set All The Controls With Default Values - This will Reset All Changes
        UpdateMouseSettingsUIwithDefaultSettings();
        UpdateGeneralSettingsUIwithDefaultSettings();
        UpdateControlsUIwithDefaultControls(generalControlsList);
        UpdateControlsUIwithDefaultControls(onFootControlsList);
        UpdateControlsUIwithDefaultControls(vehicleControlsList);
        UpdateControlsUIwithDefaultControls(actionControlsList);

        // Saving straight away stores and applies the reset defaults at once, with no separate
        // save step.
        SaveChanges();
    }

    // This Function Is Called From UI Inspector
    public void BackedWithoutSaving()
    {
        // Acts only while the controls menu is the current menu, so a call while another menu is
        // open does nothing.
        if (MenusManager.singleton.IsCurrentMenuEqualsToThisMenu(MenusManager.singleton.ControlsMenu))
        {
            // Unsaved edits are dropped by reloading prefs into the widgets; the backend needs no
            // reset because only Start and SaveChanges change it.
            if (!settingsAreSaved)
            {
                // If Saved is not clicked
                // Just Set The Values Forecfully
                // So, if switch back and forth in settings, settigns are not applied
                SetMouseSettingsUIwithTheLastSavedValues();
                SetGeneralSettingsUIwithTheLastSavedValues();
                SetControlsUIwithTheLastSavedValues(generalControlsList);
                SetControlsUIwithTheLastSavedValues(onFootControlsList);
                SetControlsUIwithTheLastSavedValues(vehicleControlsList);
                SetControlsUIwithTheLastSavedValues(actionControlsList);
            }

            settingsAreSaved = false;

            MenusManager.singleton.OpenPreviousMenuScreen();
        }
    }

    #endregion

    #region Rebinding Related Stuffs
    /// <summary>
    /// Called from a key button's click. A second call while a rebind is pending only clears the
    /// flag. Otherwise it starts a rebind on the clicked entry.
    /// </summary>
    public void RebindKey()
    {
        if (isRebindingKey)
        {
            // Sometimes if we press down the mouse button twice for single input
            // then input is sometimes taken as rebinding because the controls menu is not turned on 
            // at the time of down press. So, there remains an up press. This is why it works sometimes and doesn't works sometime.
            // So, Input must be restricted to once. (Do Not Change This, I have decorated few lines with too many comments just to keep this info forever. Thanks)

            isRebindingKey = false;
        }
        else
        {
            // Here, When Repeating, OnGUI gets sometime repeated more than once producing error on console and its not rebinding.
            // Thats why i checked whether its isRebinding or not in OnGUI Function.

            // Get The Currently Selected Button
            // Because, btn.onClick calls this function only.
            currentlySelectedBtn = EventSystem.current.currentSelectedGameObject.GetComponentInParent<RebindableKeyInfo>();
            // currentlySelectedBtn is the RebindableKeyInfo on the selected object or its nearest
            // parent that has one; its tooltip is shown while waiting.
            currentlySelectedBtn.tooltip.SetActive(true);

            EnableOrDisableFocusWhileRebinding(true);

            // Remembered so that another entry already using the new binding can be given this old
            // one.
            previouslySelectedBtnText = currentlySelectedBtn.keyText.text;
            previouslySelectedBtnKeyCode = currentlySelectedBtn.keyCode;

            currentlySelectedBtn.keyText.text = rebindingText;

            isRebindingKey = true;
        }
    }

    /// <summary>
    /// OnGUI can run several times per frame, once per GUI event, and Event.current is the event
    /// being handled in this call. Clearing isRebindingKey after a bind is what stops one press
    /// from binding twice.
    /// </summary>
    private void OnGUI()
    {
        Event e = Event.current;

        if (isRebindingKey)
        {
            // WHY USING THESE FUNCTIONS, BECAUSE THEY AREN'T PROPERLY DETECTED BY Input.isKey() or getKeyDown()
            // BECAUSE, SHIFT KEYS GET MORE PRIORITY

            if (Input.GetKey(KeyCode.LeftShift))
            {
                // Shift is tested by held state before the event, so holding Shift binds Shift
                // even if another key's event arrives in the same call; for example, Shift+A binds
                // LeftShift.
                RebindButtonAndUpdateItsInfo(KeyCode.LeftShift.ToString(), KeyCode.LeftShift);
                return;
            }
            else if (Input.GetKey(KeyCode.RightShift))
            {
                RebindButtonAndUpdateItsInfo(KeyCode.RightShift.ToString(), KeyCode.RightShift);
                return;
            }

            // Any key event other than Escape binds its KeyCode under its enum name.
            if (e.isKey && e.keyCode != KeyCode.Escape)
            {
                RebindButtonAndUpdateItsInfo(e.keyCode.ToString(), e.keyCode);
            }
            else if (e.isMouse)
            {
                // Mouse button indexes 0 to 6 map to Mouse0 through Mouse6; any other index is
                // ignored and the rebind keeps waiting.
                switch (e.button)
                {
                    case 0:
                        RebindButtonAndUpdateItsInfo(mouse0, KeyCode.Mouse0);
                        break;
                    case 1:
                        RebindButtonAndUpdateItsInfo(mouse1, KeyCode.Mouse1);
                        break;
                    case 2:
                        RebindButtonAndUpdateItsInfo(mouse2, KeyCode.Mouse2);
                        break;
                    case 3:
                        RebindButtonAndUpdateItsInfo(KeyCode.Mouse3.ToString(), KeyCode.Mouse3);
                        break;
                    case 4:
                        RebindButtonAndUpdateItsInfo(KeyCode.Mouse4.ToString(), KeyCode.Mouse4);
                        break;
                    case 5:
                        RebindButtonAndUpdateItsInfo(KeyCode.Mouse5.ToString(), KeyCode.Mouse5);
                        break;
                    case 6:
                        RebindButtonAndUpdateItsInfo(KeyCode.Mouse6.ToString(), KeyCode.Mouse6);
                        break;
                }
            }
        }
    }

    // Called By- [ Update() , RebindKey(), RebindButtonAndUpdateItsInfo() ]
    private void EnableOrDisableFocusWhileRebinding(bool enableFocus)
    {
        // SetParent appends the object as the last child of this transform, and later UI siblings
        // draw on top, so the background and button appear above the rest of the menu.
        if (enableFocus)
        {
            focusedBackground.SetActive(true);
            focusedBackground.transform.SetParent(transform);
            // Reparented after the background, so it is the later sibling and draws over it.
            currentlySelectedBtn.transform.SetParent(transform);
        }
        else
        {
            focusedBackground.SetActive(false);
            // Moving the button back appends it at the end of its group transform's children.
            focusedBackground.transform.SetParent(controlsMenuTransform);

            // Flags are tested in this order and the first true one wins; a button with none set
            // stays under this transform.
            if (currentlySelectedBtn.isGeneralControl)
            {
                currentlySelectedBtn.transform.SetParent(generalControlsTransform);
            }
            else if (currentlySelectedBtn.isFootControl)
            {
                currentlySelectedBtn.transform.SetParent(onFootControlsTransform);
            }
            else if (currentlySelectedBtn.isVehicleControl)
            {
                currentlySelectedBtn.transform.SetParent(vehicleControlsTransform);
            }
            else if (currentlySelectedBtn.isActionControl)
            {
                currentlySelectedBtn.transform.SetParent(actionControlsTransform);
            }
        }
    }

    // Called By- [ OnGUI() ]
    private void RebindButtonAndUpdateItsInfo(string rebindedKeyText, KeyCode rebindedKeyCode)
    {
        // The new binding is stored before the swap, because the swap helpers compare against
        // currentlySelectedBtn.keyCode.
        currentlySelectedBtn.tooltip.SetActive(false);

        // Update The Currently Rebinded Button
        currentlySelectedBtn.keyText.text = rebindedKeyText;
        currentlySelectedBtn.keyCode = rebindedKeyCode;

        // If the new binding is left click and the pointer is over a UI Button, isRebindingKey
        // stays true and OnGUI takes the next press for the same entry. Focus and selection are
        // still cleared below.
        if (rebindedKeyCode == KeyCode.Mouse0 && IsMouseOverAnotherButtonWhileRebinding())
            isRebindingKey = true; // Keep It Rebinding, So When We Mouse Over to other button, that gets rebinded with same input,
                                   // then if we switch mouse position then second key gets rebinded as well
        else
            isRebindingKey = false;

        IfRepeatedInputThenSwapKeys();

        EnableOrDisableFocusWhileRebinding(false);

        EventSystem.current.SetSelectedGameObject(null);
    }

    // Called By-[ IfRepeatedInputThenSwapKeys() ]
    private bool LoopKeysAndIfFoundSameThenSwapThem(List<RebindableKeyInfo> specificControlGroupList)
    {
        // Comparing keyID means the selected entry never matches itself. Only the first match
        // changes: for example, Jump on Space rebound to E, while Interact holds E, leaves
        // Interact on Space. Returns whether a swap happened.
        foreach (RebindableKeyInfo key in specificControlGroupList)
        {
            if (currentlySelectedBtn.keyCode == key.keyCode && currentlySelectedBtn.keyID != key.keyID)
            {
                key.keyText.text = previouslySelectedBtnText;
                key.keyCode = previouslySelectedBtnKeyCode;

                return true;
            }
        }

        return false;
    }

    // Called By-[ IfRepeatedInputThenSwapKeys() ]
    private void UpdateKeyOfSecondNonUniqueKeyGroupIfFirstNonUniqueKeyGroupSwappedKeyWithUniqueGroup(List<RebindableKeyInfo> specificControlGroupList)
    {
        // Gives the first entry whose code equals the old binding the new code and label. For
        // example, on-foot Jump moved from Space to E and pushed a general E onto Space; a vehicle
        // entry on Space then gets E.
        foreach (RebindableKeyInfo key in specificControlGroupList)
        {
            if (previouslySelectedBtnKeyCode == key.keyCode)
            {
                key.keyText.text = currentlySelectedBtn.keyText.text;
                key.keyCode = currentlySelectedBtn.keyCode;
                return;
            }
        }
    }

    // Called By-[ RebindButtonAndUpdateItsInfo() ]
    private void IfRepeatedInputThenSwapKeys()
    {
        //To ignore repeating input, we can do two things--
        //1. we can check if the key already has the same code, then swap something
        //2. we can check if the key has the input to same key as the selected key, then swap it

        bool movedToNextGroup = false;

        // The entry's own group is searched first, and a swap there ends the search. General is
        // then checked against action. If neither holds the key, both on-foot and vehicle are
        // searched, and each may swap one entry.
        if (currentlySelectedBtn.isGeneralControl)
        {
            movedToNextGroup = LoopKeysAndIfFoundSameThenSwapThem(generalControlsList);

            if (movedToNextGroup)
                return;

            movedToNextGroup = LoopKeysAndIfFoundSameThenSwapThem(actionControlsList);

            if (!movedToNextGroup)
            {
                movedToNextGroup = LoopKeysAndIfFoundSameThenSwapThem(onFootControlsList);
                movedToNextGroup = LoopKeysAndIfFoundSameThenSwapThem(vehicleControlsList);
            }
        }
        else if (currentlySelectedBtn.isFootControl)
        {
            // On-foot searches its own group, then general, then action only if general found
            // nothing. After a swap in either, the vehicle entry holding the old key takes the new
            // key, keeping the two groups alike.
            movedToNextGroup = LoopKeysAndIfFoundSameThenSwapThem(onFootControlsList);

            if (movedToNextGroup)
                return;

            movedToNextGroup = LoopKeysAndIfFoundSameThenSwapThem(generalControlsList);

            if (!movedToNextGroup)
            {
                movedToNextGroup = LoopKeysAndIfFoundSameThenSwapThem(actionControlsList);
            }

            if (movedToNextGroup)
            {
                UpdateKeyOfSecondNonUniqueKeyGroupIfFirstNonUniqueKeyGroupSwappedKeyWithUniqueGroup(vehicleControlsList);
            }
        }
        else if (currentlySelectedBtn.isVehicleControl)
        {
            // Mirrors the on-foot branch with the roles of the vehicle and on-foot lists
            // exchanged.
            movedToNextGroup = LoopKeysAndIfFoundSameThenSwapThem(vehicleControlsList);

            if (movedToNextGroup)
                return;

            movedToNextGroup = LoopKeysAndIfFoundSameThenSwapThem(generalControlsList);

            if (!movedToNextGroup)
            {
                movedToNextGroup = LoopKeysAndIfFoundSameThenSwapThem(actionControlsList);
            }

            if (movedToNextGroup)
            {
                UpdateKeyOfSecondNonUniqueKeyGroupIfFirstNonUniqueKeyGroupSwappedKeyWithUniqueGroup(onFootControlsList);
            }
        }
        else if (currentlySelectedBtn.isActionControl)
        {
            // Mirrors the general branch, with action and general exchanged.
            movedToNextGroup = LoopKeysAndIfFoundSameThenSwapThem(actionControlsList);

            if (movedToNextGroup)
                return;

            movedToNextGroup = LoopKeysAndIfFoundSameThenSwapThem(generalControlsList);

            if (!movedToNextGroup)
            {
                movedToNextGroup = LoopKeysAndIfFoundSameThenSwapThem(onFootControlsList);
                movedToNextGroup = LoopKeysAndIfFoundSameThenSwapThem(vehicleControlsList);
            }
        }
    }

    // Called By- [ Update() , SetControlsUIwithTheLastSavedValues(), UpdateControlsUIwithDefaultControls() ]
    private string IfMouseInputThenGetSpecificMouseTextElseGetSuppliedKeyCodeText(KeyCode keyCode)
    {
        // For example, Mouse1 gives "Right Click", Mouse3 gives "Mouse3" and KeyCode.W gives "W".
        if (keyCode == KeyCode.Mouse0)
            return mouse0;
        else if (keyCode == KeyCode.Mouse1)
            return mouse1;
        else if (keyCode == KeyCode.Mouse2)
            return mouse2;

        return keyCode.ToString();
    }

    /// <summary>
    /// Raycasts all UI under the current pointer position and reports whether any hit object itself
    /// has a Button component; a hit on a child object without one does not count.
    /// </summary>
    private bool IsMouseOverAnotherButtonWhileRebinding()
    {
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.position = Input.mousePosition;

        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, results);

        for (int i = 0; i < results.Count; i++)
        {
            // If We Are Mouse Overing Over Button
            if (results[i].gameObject.GetComponent<Button>() != null)
            {
                return true;
            }
        }
        return false;
    }

    #endregion

    #region Save Values And Update UI And Backend

    /// <summary>
    /// Bools are stored as 1 or 0, so the default d_InvertedMouseY of true falls back to 1 and
    /// turns its toggle on when no pref exists.
    /// </summary>
    private void SetMouseSettingsUIwithTheLastSavedValues()
    {
        // If Saved Values Is Not There Then Set Default Values
        slider_MouseSensitivty.value = PlayerPrefs.GetFloat("MouseSensitivity", d_MouseSensitivty);

        int d_IsMouseXInverted = d_InvertedMouseX ? 1 : 0;
        toggle_InvertedMouseX.isOn = PlayerPrefs.GetInt("InvertedMouseX", d_IsMouseXInverted) == 1;

        int d_IsMouseYInverted = d_InvertedMouseY ? 1 : 0;
        toggle_InvertedMouseY.isOn = PlayerPrefs.GetInt("InvertedMouseY", d_IsMouseYInverted) == 1;
    }

    /// <summary>
    /// Sends the widget values, not the stored prefs, to ControlsSettings.
    /// </summary>
    private void SetBackendValuesForMouseSettings()
    {
        ControlsSettings.singleton.setMouseSensitivity(slider_MouseSensitivty.value);
        ControlsSettings.singleton.setInvertedMouseX(toggle_InvertedMouseX.isOn);
        ControlsSettings.singleton.setInvertedMouseY(toggle_InvertedMouseY.isOn);
    }

    /// <summary>
    /// Only stages the values; SaveChanges flushes them with PlayerPrefs.Save afterwards.
    /// </summary>
    private void SaveMouseSettings()
    {
        //First Save The Settings
        PlayerPrefs.SetFloat("MouseSensitivity", slider_MouseSensitivty.value);

        if (toggle_InvertedMouseX.isOn)
            PlayerPrefs.SetInt("InvertedMouseX", 1);
        else
            PlayerPrefs.SetInt("InvertedMouseX", 0);


        if (toggle_InvertedMouseY.isOn)
            PlayerPrefs.SetInt("InvertedMouseY", 1);
        else
            PlayerPrefs.SetInt("InvertedMouseY", 0);

    }

    private void UpdateMouseSettingsUIwithDefaultSettings()
    {
        slider_MouseSensitivty.value = d_MouseSensitivty;
        toggle_InvertedMouseX.isOn = d_InvertedMouseX;
        toggle_InvertedMouseY.isOn = d_InvertedMouseY;
    }

    //----------------------------------------------------------
    private void SetGeneralSettingsUIwithTheLastSavedValues()
    {
        // If Saved Values Is Not There Then Set Default Values
        int d_IsWalkTypeHold = this.d_IsWalkTypeHold ? 1 : 0;
        // Crouch reads the pref key "ICrouchTypeHold", the same string SaveGeneralSettings writes,
        // so any change to it must be made in both places.
        toggle_IsWalkTypeHold.isOn = PlayerPrefs.GetInt("IsWalkTypeHold", d_IsWalkTypeHold) == 1;

        int d_IsSprintTypeHold = this.d_IsSprintTypeHold ? 1 : 0;
        toggle_IsSprintTypeHold.isOn = PlayerPrefs.GetInt("IsSprintTypeHold", d_IsSprintTypeHold) == 1;

        int d_IsCrouchTypeHold = this.d_IsCrouchTypeHold ? 1 : 0;
        toggle_IsCrouchTypeHold.isOn = PlayerPrefs.GetInt("ICrouchTypeHold", d_IsCrouchTypeHold) == 1;

        // Toggle widgets are set from the Hold widgets just loaded, as their inverse.
        toggle_IsWalkTypeToggle.isOn = !toggle_IsWalkTypeHold.isOn;
        toggle_IsSprintTypeToggle.isOn = !toggle_IsSprintTypeHold.isOn;
        toggle_IsCrouchTypeToggle.isOn = !toggle_IsCrouchTypeHold.isOn;
    }

    /// <summary>
    /// Only the Hold toggles are sent; the Toggle widgets carry no separate value.
    /// </summary>
    private void SetBackendValuesForGeneralSettings()
    {
        ControlsSettings.singleton.setIsWalkTypeHold(toggle_IsWalkTypeHold.isOn);
        ControlsSettings.singleton.setIsSprintTypeHold(toggle_IsSprintTypeHold.isOn);
        ControlsSettings.singleton.setIsCrouchTypeHold(toggle_IsCrouchTypeHold.isOn);
    }

    /// <summary>
    /// Toggle widgets are not saved; they are rebuilt from the Hold values on load.
    /// </summary>
    private void SaveGeneralSettings()
    {
        if (toggle_IsWalkTypeHold.isOn)
            PlayerPrefs.SetInt("IsWalkTypeHold", 1);
        else
            PlayerPrefs.SetInt("IsWalkTypeHold", 0);


        if (toggle_IsSprintTypeHold.isOn)
            PlayerPrefs.SetInt("IsSprintTypeHold", 1);
        else
            PlayerPrefs.SetInt("IsSprintTypeHold", 0);


        if (toggle_IsCrouchTypeHold.isOn)
            PlayerPrefs.SetInt("ICrouchTypeHold", 1);
        else
            PlayerPrefs.SetInt("ICrouchTypeHold", 0);
    }

    private void UpdateGeneralSettingsUIwithDefaultSettings()
    {
        // Reset affects only the widgets; SaveChanges in DefaultControls then stores the values
        // and applies them.
        toggle_IsWalkTypeHold.isOn = d_IsWalkTypeHold;
        toggle_IsSprintTypeHold.isOn = d_IsSprintTypeHold;
        toggle_IsCrouchTypeHold.isOn = d_IsCrouchTypeHold;
        toggle_IsWalkTypeToggle.isOn = !d_IsWalkTypeHold;
        toggle_IsSprintTypeToggle.isOn = !d_IsSprintTypeHold;
        toggle_IsCrouchTypeToggle.isOn = !d_IsCrouchTypeHold;
    }

    //-------------------------------------------------------------
    private void SetControlsUIwithTheLastSavedValues(List<RebindableKeyInfo> controlsList)
    {
        foreach (RebindableKeyInfo key in controlsList)
        {
            // Each binding is stored as its KeyCode's int under "KeyID: " plus keyID, for example
            // "KeyID: 3". Entries sharing a keyID in any list share one pref.
            KeyCode rebindedKey = (KeyCode)PlayerPrefs.GetInt("KeyID: " + key.keyID, (int)key.defaultKeyCode);
            string rebindedText = IfMouseInputThenGetSpecificMouseTextElseGetSuppliedKeyCodeText(rebindedKey);

            key.keyCode = rebindedKey;
            key.keyText.text = rebindedText;
        }
    }

    private void SetBackendValuesForControls(List<RebindableKeyInfo> controlsList)
    {
        // Each call hands one whole group list to ControlsSettings.
        ControlsSettings.singleton.setControls(controlsList);
    }

    private void SaveControls(List<RebindableKeyInfo> controlsList)
    {
        foreach (RebindableKeyInfo key in controlsList)
        {
            // Written under the same key pattern that SetControlsUIwithTheLastSavedValues reads.
            PlayerPrefs.SetInt("KeyID: " + key.keyID, (int)key.keyCode);
        }
    }

    private void UpdateControlsUIwithDefaultControls(List<RebindableKeyInfo> controlsList)
    {
        foreach (RebindableKeyInfo key in controlsList)
        {
            // Uses the same label rules as loading, so a default of Mouse0 shows "Left Click".
            string rebindedText = IfMouseInputThenGetSpecificMouseTextElseGetSuppliedKeyCodeText(key.defaultKeyCode);

            key.keyCode = key.defaultKeyCode;
            key.keyText.text = rebindedText;
        }
    }

    #endregion
}
