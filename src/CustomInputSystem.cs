using UnityEngine;

/// <summary>
/// Polls every configured key pair and keeps a smoothed axis and a raw axis for each, looked up by
/// axis name.
/// </summary>
public class CustomInputSystem : MonoBehaviour
{
    public static CustomInputSystem singleton;   // A single instance of current script.

    /// <summary>
    /// Only the first instance becomes the singleton; later ones destroy only this component, not
    /// their GameObject.
    /// </summary>
    void Awake()
    {
        // Create a singleton instance (of current script) if it doesn't exist (of if it is == null),
        // or if a singleton already already exists (that isn't equal to 'this')
        // destroy this instance in order to maintain one instance only.
        if (singleton == null)
            singleton = this;
        else if (singleton != this)
            Destroy(this);
    }

    /// <summary>
    /// The axes are stepped in FixedUpdate, where Time.deltaTime is the fixed step, so smoothing
    /// speed does not depend on frame rate. Key-down and key-up checks are done in the getters
    /// instead, so they keep per-frame timing.
    /// </summary>
    void FixedUpdate()
    {
        // Check all defined keys one by one...
        for (int i = 0; i < ControlsSettings.singleton.listOfAllControls.Count; i++)
        {
            AssignedKeyInfo ak = ControlsSettings.singleton.listOfAllControls[i];

            // ...set their correct negative and positive info.
            ak.negative = Input.GetKey(ak.nKeyCode);
            ak.positive = Input.GetKey(ak.pKeyCode);
            
            // Assign them with correct numbers.
            ak.targetAxis = ak.negative ? -1 : ak.positive ? 1 : 0;

            // Set 'axis' and 'rawAxis' to have same numbers as their negative and positive information.
            ak.axis = Mathf.MoveTowards(ak.axis, ak.targetAxis, Time.deltaTime * ak.sensitivity);
            ak.rawAxis = ak.targetAxis;
        }
    }


    // (Get axis of) an axis through it's given (input-defined) axisName.
    public float GetAxis(string axisName)
    {
        for (int i = 0; i < ControlsSettings.singleton.listOfAllControls.Count; i++)
        {
            if (string.Equals(ControlsSettings.singleton.listOfAllControls[i].axisName, axisName))
            {
                // The value of the submitted axis will be scanned from the above list (which makes sure that
                // the values assigned to each of the axis have a smooth transition instead of getting directly assigned its max positive and negative values),
                // this value will then be returned to various classes within our game.
                return ControlsSettings.singleton.listOfAllControls[i].axis;
            }
        }

        return 0;
    }

    // (Get raw axis of) an axis through it's given (input-defined) axisName.
    public float GetAxisRaw(string axisName)
    {
        for (int i = 0; i < ControlsSettings.singleton.listOfAllControls.Count; i++)
        {
            if (string.Equals(ControlsSettings.singleton.listOfAllControls[i].axisName, axisName))
            {
                return ControlsSettings.singleton.listOfAllControls[i].rawAxis;
            }
        }

        return 0;
    }

    // (Get input of) a key through it's given (input-defined) axisName.
    public bool GetKey(string axisName)
    {
        for (int i = 0; i < ControlsSettings.singleton.listOfAllControls.Count; i++)
        {
            if (string.Equals(ControlsSettings.singleton.listOfAllControls[i].axisName, axisName))
                return Input.GetKey(ControlsSettings.singleton.listOfAllControls[i].pKeyCode) ||
                       Input.GetKey(ControlsSettings.singleton.listOfAllControls[i].nKeyCode);
        }

        return false;
    }

    // (Get input-down of) a key through it's given (input-defined) axisName.
    public bool GetKeyDown(string axisName)
    {
        for (int i = 0; i < ControlsSettings.singleton.listOfAllControls.Count; i++)
        {
            if (string.Equals(ControlsSettings.singleton.listOfAllControls[i].axisName, axisName))
                return Input.GetKeyDown(ControlsSettings.singleton.listOfAllControls[i].pKeyCode) ||
                       Input.GetKeyDown(ControlsSettings.singleton.listOfAllControls[i].nKeyCode);
        }

        return false;
    }

    // (Get input-released of) a key through it's given (input-defined) axisName.
    public bool GetKeyUp(string axisName)
    {
        for (int i = 0; i < ControlsSettings.singleton.listOfAllControls.Count; i++)
        {
            if (string.Equals(ControlsSettings.singleton.listOfAllControls[i].axisName, axisName))
                return Input.GetKeyUp(ControlsSettings.singleton.listOfAllControls[i].pKeyCode) ||
                       Input.GetKeyUp(ControlsSettings.singleton.listOfAllControls[i].nKeyCode);
        }

        return false;
    }
}
