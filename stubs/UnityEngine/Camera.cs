// Stand-in for Unity's Camera: the main camera and the orthographic mapping between screen pixels and the world (no rotation).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private static Camera mainCamera;

        [SerializeField] private bool m_Orthographic;
        [SerializeField] private float m_OrthographicSize = 5f;

        // The first enabled camera on an active scene object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                if (IsMain(mainCamera)) return mainCamera;
                mainCamera = null;
                foreach (GameObject go in Engine.objects)
                {
                    if (go.tag != "MainCamera" || !go.IsLive) continue;
                    Camera camera = go.GetComponent<Camera>();
                    if (IsMain(camera)) return mainCamera = camera;
                }
                return null;
            }
        }

        private static bool IsMain(Camera camera)
        {
            return camera != null && camera.enabled && camera.tag == "MainCamera" && camera.gameObject.IsLive;
        }

        internal static void ForgetMain()
        {
            mainCamera = null;
        }

        public bool orthographic
        {
            get { return m_Orthographic; }
            set { m_Orthographic = value; }
        }

        // Half the view's height in world units.
        public float orthographicSize
        {
            get { return m_OrthographicSize; }
            set { m_OrthographicSize = value; }
        }

        public int pixelHeight
        {
            get { return Screen.height; }
        }

        public Rect pixelRect
        {
            get { return new Rect(0f, 0f, Screen.width, Screen.height); }
        }

        // A ray along +z through the screen point (pixels from the bottom-left).
        public Ray ScreenPointToRay(Vector3 position)
        {
            float half = Screen.height / 2f;
            Vector3 origin = transform.position + new Vector3(
                (position.x - Screen.width / 2f) / half * m_OrthographicSize,
                (position.y - half) / half * m_OrthographicSize,
                0f);
            return new Ray(origin, Vector3.forward);
        }

        // Screen pixels of a world point; z is its distance in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float half = Screen.height / 2f;
            Vector3 eye = transform.position;
            return new Vector3(
                Screen.width / 2f + (position.x - eye.x) / m_OrthographicSize * half,
                half + (position.y - eye.y) / m_OrthographicSize * half,
                position.z - eye.z);
        }
    }
}
