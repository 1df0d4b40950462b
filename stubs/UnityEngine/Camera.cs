// Stand-in for UnityEngine's camera (Unity is an engine and isn't rebuilt here): a perspective camera over
// Screen.width x Screen.height that maps screen points to the world; nothing is drawn.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f;

        public static Camera main
        {
            get
            {
                foreach (Camera c in Object.FindObjectsOfType(typeof(Camera)))
                    if (c.isActiveAndEnabled && c.tag == "MainCamera") return c;
                return null;
            }
        }

        // p.x, p.y in pixels from the bottom left; p.z the distance along the camera's forward (its +Z).
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float h = 2f * p.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), w = h * Screen.width / Screen.height;
            var local = new Vector3((p.x / Screen.width - 0.5f) * w, (p.y / Screen.height - 0.5f) * h, p.z);
            return transform.position + transform.rotation * local;
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector3 o = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
            return new Ray(o, o - transform.position);
        }
    }

    public static class RectTransformUtility
    {
        public static Ray ScreenPointToRay(Camera cam, Vector2 screenPos) =>
            cam != null ? cam.ScreenPointToRay(new Vector3(screenPos.x, screenPos.y, 0f))
                        : new Ray(new Vector3(screenPos.x, screenPos.y, -100f), Vector3.forward);
    }
}
