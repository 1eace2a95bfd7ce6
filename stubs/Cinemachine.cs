// Stand-in for Cinemachine: the camera components' fields only; no camera is computed.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineVirtualCamera : MonoBehaviour
    {
        // The body component (here the transposer) sits on the camera's own object.
        public T GetCinemachineComponent<T>() where T : MonoBehaviour => GetComponent<T>();
    }

    public class CinemachineTargetGroup : MonoBehaviour { }

    public class CinemachineTransposer : MonoBehaviour
    {
        public Vector3 m_FollowOffset;
    }

    public class CinemachineFollowZoom : MonoBehaviour
    {
        public float m_Width;
    }
}
