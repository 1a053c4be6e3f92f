// Stand-in for the Unity engine (the host): just enough engine for the scripts and the game code to run.
namespace UnityEngine
{
    /// <summary>
    /// An orthographic camera: maps the screen (Screen.width x Screen.height pixels, origin bottom left)
    /// onto a world rectangle 2 * orthographicSize high around the camera's position.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        /// <summary>The first active, enabled camera in hierarchy order.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineHost.AllGameObjects())
                {
                    Camera camera = go.GetComponent<Camera>();
                    if (camera != null && camera.enabled && go.activeInHierarchy)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        /// <summary>Screen pixels to world; the z of the input is the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 offset = new Vector3(
                (position.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect,
                (position.y / Screen.height - 0.5f) * 2f * orthographicSize,
                position.z);
            return transform.position + transform.rotation * offset;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(
                (local.x / (2f * orthographicSize * aspect) + 0.5f) * Screen.width,
                (local.y / (2f * orthographicSize) + 0.5f) * Screen.height,
                local.z);
        }
    }
}
