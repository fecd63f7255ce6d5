// A plain stand-in for Unity's Camera: an orthographic camera mapping screen pixels to the world and back.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic { get; set; }

        public float orthographicSize { get; set; } = 5f;

        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (var c in Player.components)
                    if (c is Camera cam && !cam.destroyed && cam.enabled && cam.gameObject.activeInHierarchy && cam.CompareTag("MainCamera"))
                        return cam;
                return null;
            }
        }

        /// <summary>z of the point is the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 point)
        {
            var cam = transform.position;
            return new Vector3(
                cam.x + (point.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect,
                cam.y + (point.y / Screen.height - 0.5f) * 2f * orthographicSize,
                cam.z + point.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 point)
        {
            var cam = transform.position;
            return new Vector3(
                ((point.x - cam.x) / (2f * orthographicSize * aspect) + 0.5f) * Screen.width,
                ((point.y - cam.y) / (2f * orthographicSize) + 0.5f) * Screen.height,
                point.z - cam.z);
        }
    }
}
