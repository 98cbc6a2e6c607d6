/*
 * Eases a CinemachineCameraOffset toward a target offset and smoothing rate chosen from the
 * current on-foot state, with aiming overriding both. The current x, y and z offsets are kept in
 * fields between calls, so each call moves them only part of the way. It must therefore be called
 * every frame to converge, and a state change mid-ease continues smoothly from wherever the camera
 * is.
 */
using UnityEngine;
using Cinemachine;

public class CM_ThirdPerson_M2_DynamicCameraZoom : MonoBehaviour
{
    [Header("Camera Zoom Distance")]
    [SerializeField] private float camZoom_Idle = 0;
    [SerializeField] private float camZoom_Walk = 0;
    
    [Header("Camera Zoom Settings")]
    [SerializeField] private float camZoomInOutSmoothTime = 2;
    [SerializeField] private float camZoom_CrouchIdle = 0.5f;
    /// <summary>
    /// The offset is applied in camera space, so a negative zoom pulls the camera back along its
    /// view and a positive one pushes it in. Sprint pulls back furthest, at -1.
    /// </summary>
    [SerializeField] private float camZoom_Run = -0.5f;
    [SerializeField] private float camZoom_Sprint = -1;
    [SerializeField] private float camZoom_Crouch = 0.5f;
    
    [Header("Camera Aiming Zoom Settings")]
    [SerializeField] private float camAimZoomInOutSmoothTime = 5;
    /// <summary>
    /// x moves the camera sideways, y vertically and z along its view direction.
    /// </summary>
    [SerializeField] private Vector3 aimingOffset = new Vector3(0.75f, -0.25f, 2.25f);

    /// <summary>
    /// Larger values ease faster, because this scales the fraction of the gap closed per frame.
    /// </summary>
    private float camZoomSmoothTime;

    private float targetHorizontalOffset;
    private float targetVerticalOffset;
    private float targetZoomOffset;

    private float xOffset;
    private float yOffset;
    private float zOffset;

    public void AdjustCameraZoom(CinemachineCameraOffset cmCamOffset)
    {
        // Switching between camera zoom depending on various changing states.
        switch (StatesTracking.singleton.getCurrentOnFootState())
        {
            case OnFootStates.IDLE:
                targetHorizontalOffset = 0;
                targetVerticalOffset = 0;
                targetZoomOffset = camZoom_Idle;
                camZoomSmoothTime = camZoomInOutSmoothTime;
                break;
            
            case OnFootStates.CROUCHING_IDLE:
                targetHorizontalOffset = 0;
                targetVerticalOffset = 0;
                targetZoomOffset = camZoom_CrouchIdle;
                camZoomSmoothTime = camZoomInOutSmoothTime;
                break;
            
            case OnFootStates.WALKING:
                targetHorizontalOffset = 0;
                targetVerticalOffset = 0;
                targetZoomOffset = camZoom_Walk;
                camZoomSmoothTime = camZoomInOutSmoothTime;
                break;
            
            case OnFootStates.RUNNING:
                targetHorizontalOffset = 0;
                targetVerticalOffset = 0;
                targetZoomOffset = camZoom_Run;
                camZoomSmoothTime = camZoomInOutSmoothTime;
                break;
            
            case OnFootStates.SPRINTING:
                targetHorizontalOffset = 0;
                targetVerticalOffset = 0;
                targetZoomOffset = camZoom_Sprint;
                camZoomSmoothTime = camZoomInOutSmoothTime;
                break;
            
            case OnFootStates.CROUCHING:
                targetHorizontalOffset = 0;
                targetVerticalOffset = 0;
                targetZoomOffset = camZoom_Crouch;
                camZoomSmoothTime = camZoomInOutSmoothTime;
                break;

            // Any on-foot state not listed above, such as jumping or falling, uses the idle zoom.
            default:
                targetHorizontalOffset = 0;
                targetVerticalOffset = 0;
                targetZoomOffset = camZoom_Idle;
                camZoomSmoothTime = camZoomInOutSmoothTime;
                break;
        }

        // Camera zoom for aiming.
        if (StatesTracking.singleton.getCurrentActionState() == ActionStates.AIMING)
        {
            targetHorizontalOffset = aimingOffset.x;
            targetVerticalOffset = aimingOffset.y;
            targetZoomOffset = aimingOffset.z;
            camZoomSmoothTime = camAimZoomInOutSmoothTime;
        }
        
        // Mathf.Lerp with t = smoothTime × deltaTime closes that fraction of the remaining gap
        // each frame. For example, at 60 fps with smoothTime 2, t ≈ 0.033, so a zOffset heading
        // from 0 to -1 reaches about -0.033 after one frame. Lerp clamps t at 1, so a very long
        // frame snaps straight to the target.
        xOffset = Mathf.Lerp(xOffset, targetHorizontalOffset, camZoomSmoothTime * Time.deltaTime);
        yOffset = Mathf.Lerp(yOffset, targetVerticalOffset, camZoomSmoothTime * Time.deltaTime);
        zOffset = Mathf.Lerp(zOffset, targetZoomOffset, camZoomSmoothTime * Time.deltaTime);
        
        // Adjusting camera zoom.
        cmCamOffset.m_Offset = new Vector3(xOffset, yOffset, zOffset);
    }
}
