// Stand-in for the engine's camera (UnityEngine.Camera): perspective projection from the transform, fieldOfView (vertical) and aspect = Screen.width / Screen.height; pixels from the bottom-left.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        private const float NearClipPlane = 0.3f;

        // The first active, enabled camera tagged "MainCamera".
        public static Camera main => Engine.components.OfType<Camera>().FirstOrDefault(c => !c.destroyed && c.isActiveAndEnabled && c.CompareTag("MainCamera"));

        public float aspect => (float)Screen.width / Screen.height;

        private float TanHalf => (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        // Screen pixels x, y and the depth z in world units in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float x = p.x / (p.z * TanHalf * aspect);
            float y = p.y / (p.z * TanHalf);
            return new Vector3((x + 1) * 0.5f * Screen.width, (y + 1) * 0.5f * Screen.height, p.z);
        }

        // The ray from the near plane through the screen pixel.
        public Ray ScreenPointToRay(Vector3 position)
        {
            float x = position.x / Screen.width * 2 - 1;
            float y = position.y / Screen.height * 2 - 1;
            Vector3 local = new Vector3(x * TanHalf * aspect, y * TanHalf, 1);
            return new Ray(transform.position + transform.rotation * (local * NearClipPlane), transform.rotation * local);
        }
    }
}
