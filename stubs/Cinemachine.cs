// Plain stand-in for Cinemachine: an active virtual camera puts the main camera at its Follow target plus
// the transposer's offset, looking at its LookAt target. No blends, damping or priorities.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineTransposer
    {
        public Vector3 m_FollowOffset;
    }

    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public Transform Follow, LookAt;
        readonly CinemachineTransposer transposer = new();

        public T GetCinemachineComponent<T>() where T : class => transposer as T;

        void LateUpdate()
        {
            var main = Camera.main.transform;
            main.position = Follow.position + transposer.m_FollowOffset;
            main.LookAt(LookAt.position);
        }
    }
}
