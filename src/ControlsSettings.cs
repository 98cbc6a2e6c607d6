/*
 * Keeps the player's key binding for each input axis, grouped by category, along with the mouse
 * settings and the hold-or-toggle options, behind one shared instance. On Awake the four category
 * lists are merged into one lookup list. setControls then writes rebound keys into the matching
 * entries, found by axis name. Other code reads and changes the mouse and hold-or-toggle options
 * through the get and set pairs.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One axis binding: a positive key and a negative key, each with an ID, a name, a current KeyCode
/// and a default KeyCode, filled in one side at a time by setControls.
/// </summary>
[System.Serializable]
public class AssignedKeyInfo
{
    [Header("Axis Identity")]
    [Tooltip("Axis Name must be same as defined in the respected key's UI button prefab.\nTo change value, go to AssignedKeyInfo class and remove ReadOnly attribute from this variable")]
    [ReadOnly]
    public string axisName;

    [Header("Positive Key Info")]
    [Tooltip("To change values, go to the respected key's UI button prefab")]
    [ReadOnly]
    public int pKeyID;
    [Tooltip("To change values, go to the respected key's UI button prefab")]
    [ReadOnly]
    public string pKeyName;
    [Tooltip("To change values, go to the respected key's UI button prefab")]
    [ReadOnly]
    public KeyCode pKeyCode, pDefaultkeyCode;

    [Header("Negative Key Info")]
    [Tooltip("To change values, go to the respected key's UI button prefab")]
    [ReadOnly]
    public int nKeyID;
    [Tooltip("To change values, go to the respected key's UI button prefab")]
    [ReadOnly]
    public string nKeyName;
    [Tooltip("To change values, go to the respected key's UI button prefab")]
    [ReadOnly]
    public KeyCode nKeyCode, nDefaultkeyCode;

    [Header("Extra Information")]
    [Tooltip("This is the target value we want our axis to have like +1, -1, 0 etc")]
    [ReadOnly]
    public float targetAxis;

    [HideInInspector]
    public bool positive, negative;
    [HideInInspector]
    public float axis, rawAxis;

    [Tooltip("How fast or how slow axis will read the target axis value.\nTo change value, go to AssignedKeyInfo class and remove ReadOnly attribute from this variable")]
    [ReadOnly]
    public float sensitivity = 3;
}

public class ControlsSettings : MonoBehaviour
{
    public static ControlsSettings singleton;

    [HideInInspector]
    public List<AssignedKeyInfo> listOfAllControls = new List<AssignedKeyInfo>();

    [SerializeField]
    List<AssignedKeyInfo> generalControlsList = new List<AssignedKeyInfo>();

    [Header("Camera / Mouse Controls Settings")]
    [ReadOnly]
    [SerializeField]
    bool invertedMouseX;
    [ReadOnly]
    [SerializeField]
    bool invertedMouseY;
    [ReadOnly]
    [SerializeField]
    float mouseSensitivity;

    [Header("On-Foot Controls Settings")]
    [SerializeField]
    List<AssignedKeyInfo> onFootControlsList = new List<AssignedKeyInfo>();

    [Header("Vehicle Controls Settings")]
    [SerializeField]
    List<AssignedKeyInfo> vehicleControlsList = new List<AssignedKeyInfo>();

    [Header("Action Controls Settings")]
    [SerializeField]
    List<AssignedKeyInfo> actionControlsList = new List<AssignedKeyInfo>();

    [Header("General Controls Settings")]
    [ReadOnly]
    [SerializeField]
    bool isWalkTypeHold;
    [ReadOnly]
    [SerializeField]
    bool isSprintTypeHold;
    [ReadOnly]
    [SerializeField]
    bool isCrouchTypeHold;


    /// <summary>
    /// Merging happens before the singleton check, so a second instance still fills its own list
    /// before its component is destroyed.
    /// </summary>
    private void Awake()
    {
        foreach (AssignedKeyInfo gC in generalControlsList)
        {
            listOfAllControls.Add(gC);
        }

        foreach (AssignedKeyInfo ofC in onFootControlsList)
        {
            listOfAllControls.Add(ofC);
        }

        foreach (AssignedKeyInfo vC in vehicleControlsList)
        {
            listOfAllControls.Add(vC);
        }

        foreach (AssignedKeyInfo aC in actionControlsList)
        {
            listOfAllControls.Add(aC);
        }


        if (singleton == null)
        {
            singleton = this;
        }
        else if (singleton != this)
        {
            // Destroy(this) removes only this component; the GameObject and its other components
            // stay.
            Destroy(this);
        }
    }

    /// <summary>
    /// Plain accessors over the serialized fields; the setters apply no checks or range limits.
    /// </summary>
    public bool getInvertedMouseX() { return invertedMouseX; }
    public void setInvertedMouseX(bool val) { invertedMouseX = val; }

    public bool getInvertedMouseY() { return invertedMouseY; }
    public void setInvertedMouseY(bool val) { invertedMouseY = val; }

    public float getMouseSensitivity() { return mouseSensitivity; }
    public void setMouseSensitivity(float val) { mouseSensitivity = val; }

    public bool getIsWalkTypeHold() { return isWalkTypeHold; }
    public void setIsWalkTypeHold(bool val) { isWalkTypeHold = val; }
    public bool getIsSprintTypeHold() { return isSprintTypeHold; }
    public void setIsSprintTypeHold(bool val) { isSprintTypeHold = val; }
    public bool getIsCrouchTypeHold() { return isCrouchTypeHold; }
    public void setIsCrouchTypeHold(bool val) { isCrouchTypeHold = val; }

    /// <summary>
    /// Linear search using exact, case-sensitive string.Equals, where the first match wins. An axis
    /// name repeated across categories therefore resolves to the earlier list, such as general
    /// before on-foot. Returns null when no entry matches.
    /// </summary>
    AssignedKeyInfo ReturnAxis(string axisName)
    {
        AssignedKeyInfo temp = null;
        for (int i = 0; i < listOfAllControls.Count; i++)
        {
            if (string.Equals(axisName, listOfAllControls[i].axisName))
            {
                temp = listOfAllControls[i];
                break;
            }
        }
        return temp;
    }

    /// <summary>
    /// Each item updates one side of its axis: isNegativeKey selects the n fields, otherwise the p
    /// fields are set. Two items with the same axisName, one negative and one positive, fill both
    /// sides of the same entry.
    /// </summary>
    public void setControls(List<RebindableKeyInfo> ControlsList)
    {
        foreach (RebindableKeyInfo item in ControlsList)
        {
            // Every item's axisName must exist in listOfAllControls, since the result is
            // dereferenced directly below without a null check.
            AssignedKeyInfo temp = ReturnAxis(item.axisName);
            if (item.isNegativeKey)
            {
                temp.nKeyID = item.keyID;
                temp.nKeyName = item.keyName;
                temp.nKeyCode = item.keyCode;
                temp.nDefaultkeyCode = item.defaultKeyCode;
            }
            else
            {
                temp.pKeyID = item.keyID;
                temp.pKeyName = item.keyName;
                temp.pKeyCode = item.keyCode;
                temp.pDefaultkeyCode = item.defaultKeyCode;
            }
        }
    }
}
