// Stand-in for the engine's standard assets: the cross-platform input manager, which reads Input,
// and the camera rig, which follows the target that SetTarget hands it.
using UnityEngine;
namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		public static float GetAxis(string name) => Input.GetAxis(name);
		public static bool GetButtonDown(string name) => Input.GetButtonDown(name);
	}
}
namespace UnityStandardAssets.Cameras
{
	public class FreeLookCam : MonoBehaviour
	{
		private Transform m_Target;
		public void SetTarget(Transform newTransform) => m_Target = newTransform;
		private void LateUpdate()
		{
			if (m_Target)
				transform.position = m_Target.position;
		}
	}
}
