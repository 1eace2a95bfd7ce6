/*
 * On start, sets the virtual camera's follow offset to 10 units up and 20 units behind, and sets a
 * follow-zoom width of 10, adding that zoom component if the camera lacks one. Nothing runs unless
 * both the virtual camera and the target group are assigned. An unassigned reference only logs an
 * error.
 */
using UnityEngine;
using Cinemachine;

public class CameraManager : MonoBehaviour
{
    [SerializeField] private CinemachineVirtualCamera virtualCamera;
    [SerializeField] private CinemachineTargetGroup targetGroup;

    private void Start()
    {
        if (virtualCamera != null && targetGroup != null)
        {
            // Set camera position
            CinemachineTransposer cameraComponent = virtualCamera.GetCinemachineComponent<CinemachineTransposer>();
            // The offset is set only when the camera's body stage is a transposer.
            if (cameraComponent != null)
            {
                cameraComponent.m_FollowOffset.y = 10f;  // Height
                cameraComponent.m_FollowOffset.z = -20f; // Offset behind
            }

            // Ensure CinemachineFollowZoom is present
            CinemachineFollowZoom zoomComponent = virtualCamera.GetComponent<CinemachineFollowZoom>();
            // Adding the zoom component when it is missing means the width below always has a
            // component to set.
            if (zoomComponent == null)
            {
                zoomComponent = virtualCamera.gameObject.AddComponent<CinemachineFollowZoom>();
            }
            
            // Set zoom width 
            zoomComponent.m_Width = 10f; 
        }
        else
        {
            Debug.LogError("Virtual Camera or Target Group is not assigned!");
        }
    }
}
