/*
 * Drives a Cinemachine FreeLook third-person camera by handing work to two components on the same
 * object. An input module copies the player's mouse settings onto the FreeLook axes. A zoom module
 * eases the camera offset toward a target set by the character's state.
 */
using UnityEngine;
using Cinemachine;

[RequireComponent(typeof(CinemachineFreeLook))]
public class CM_ThirdPerson_CameraController : MonoBehaviour
{
    private CinemachineFreeLook cmFreeLook;
    private CinemachineCameraOffset cmCamOffset;
    
    private CM_ThirdPerson_M1_CameraInput camInput;
    private CM_ThirdPerson_M2_DynamicCameraZoom camDynamicZoom;

    void Awake()
    {
        cmFreeLook = GetComponent<CinemachineFreeLook>();
        cmCamOffset = GetComponent<CinemachineCameraOffset>();
        camInput = GetComponent<CM_ThirdPerson_M1_CameraInput>();
        camDynamicZoom = GetComponent<CM_ThirdPerson_M2_DynamicCameraZoom>();
    }

    void Start()
    {
        camInput.SetupValuesOfMouseControls();
        camInput.SetupInputsAccordingToUserPreferences(cmFreeLook);
    }

    /// <summary>
    /// Settings are read again every frame, so changes in ControlsSettings take effect while
    /// playing.
    /// </summary>
    void Update()
    {
        camInput.SetupValuesOfMouseControls();
        camInput.SetupInputsAccordingToUserPreferences(cmFreeLook);
    }

    /// <summary>
    /// LateUpdate runs after every Update, so the zoom sees the states set during this frame.
    /// </summary>
    void LateUpdate()
    {
        // Dynamic camera zoom.
        camDynamicZoom.AdjustCameraZoom(cmCamOffset);
    }
}
