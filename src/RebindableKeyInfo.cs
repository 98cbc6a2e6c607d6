/*
 * Holds one rebindable key's data for ControlsMenu: a keyID naming its PlayerPrefs slot, its
 * current and default KeyCode, its label and tooltip, and flags marking its group.
 */
using UnityEngine;
using TMPro;

public class RebindableKeyInfo : MonoBehaviour
{
    [Header("Basic Read Only Information - Not Changeable")]
    [ReadOnly]
    public int keyID;

    [ReadOnly]
    public string keyName, axisName;
    [ReadOnly]
    public bool isNegativeKey; // Not Used

    [Header("UI Reference")]
    [ReadOnly]
    public TextMeshProUGUI keyText;
    [ReadOnly]
    public GameObject tooltip;

    [Header("Key Codes")]
    [ReadOnly]
    public KeyCode keyCode;
    [ReadOnly]
    public KeyCode defaultKeyCode;

    [Header("Flags - ReadOnly")]
    [ReadOnly]
    public bool isGeneralControl;
    [ReadOnly]
    public bool isFootControl;
    [ReadOnly]
    public bool isVehicleControl;
    [ReadOnly]
    public bool isActionControl;

}
