// Stands in for the engine's Canvas (sorting data only) and RectTransformUtility (screen point to a rect's local point).
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public int sortingOrder;
        public bool overrideSorting;
        public Camera worldCamera;
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// Without a camera the screen point is taken as a world point on the canvas (overlay); with one, the camera's
        /// ray through the point is cut with the rect's plane. False when the ray misses the plane.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Vector3 world = new Vector3(screenPoint.x, screenPoint.y, 0);
            if (cam != null)
            {
                Ray ray = cam.ScreenPointToRay(world);
                Vector3 normal = rect.forward;
                float denom = Vector3.Dot(ray.direction, normal);
                if (Mathf.Abs(denom) < 1e-6f)
                {
                    return false;
                }
                float enter = Vector3.Dot(rect.position - ray.origin, normal) / denom;
                if (enter < 0)
                {
                    return false;
                }
                world = ray.origin + ray.direction * enter;
            }
            Vector3 local = rect.InverseTransformPoint(world);
            localPoint = new Vector2(local.x, local.y);
            return true;
        }
    }
}
