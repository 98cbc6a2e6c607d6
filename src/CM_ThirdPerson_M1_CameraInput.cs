/*
 * Reads mouse inversion and sensitivity from ControlsSettings into fields, then writes them onto a
 * FreeLook camera's axes. SetupValuesOfMouseControls must run before
 * SetupInputsAccordingToUserPreferences, or the values applied are those from the previous read.
 */
using UnityEngine;
using Cinemachine;

public class CM_ThirdPerson_M1_CameraInput : MonoBehaviour
{
    [Header("Camera / Mouse Input Settings")]
    [ReadOnly]
    [SerializeField] private bool invertedMouseX;
    [ReadOnly]
    [SerializeField] private bool invertedMouseY;

    public void SetupValuesOfMouseControls()
    {
        invertedMouseX = ControlsSettings.singleton.getInvertedMouseX();
        invertedMouseY = ControlsSettings.singleton.getInvertedMouseY();
        mouseSensitivity = ControlsSettings.singleton.getMouseSensitivity();
    }

    public void SetupInputsAccordingToUserPreferences(CinemachineFreeLook cmFreeLook)
    {
        // Sensitivity scales each axis's base speed. With the default 0.4, X gets 500 × 0.4 = 200
        // and Y gets 5 × 0.4 = 2.
        cmFreeLook.m_XAxis.m_MaxSpeed = maxSpeed_xAxis * mouseSensitivity;
        cmFreeLook.m_YAxis.m_MaxSpeed = maxSpeed_yAxis * mouseSensitivity;
        cmFreeLook.m_XAxis.m_InvertInput = invertedMouseX;
        cmFreeLook.m_YAxis.m_InvertInput = invertedMouseY;
    }

    [ReadOnly]
    [SerializeField][Range(0, 1)] private float mouseSensitivity = 0.4f;

    private float maxSpeed_xAxis = 500;
    private float maxSpeed_yAxis = 5;
}
