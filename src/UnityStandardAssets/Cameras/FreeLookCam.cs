using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    /// <summary>
    /// The camera rig: each frame it moves toward its target at the follow speed that
    /// BallUserControl sends as "camSpeed".
    /// </summary>
    public class FreeLookCam : MonoBehaviour
    {
        public Transform m_Target;
        public float m_MoveSpeed = 6f;

        void camSpeed(float speed)
        {
            m_MoveSpeed = speed;
        }

        void Update()
        {
            if (m_Target != null)
            {
                transform.position = Vector3.Lerp(transform.position, m_Target.position, Time.deltaTime * m_MoveSpeed);
            }
        }
    }
}
