// Stand-in for Unity's UnityEngine.Camera, written for this game; not Unity's code.
namespace UnityEngine
{
    /// <summary>
    /// Holds the view settings and renders nothing. The aspect follows the screen until it is set.
    /// </summary>
    public class Camera : Behaviour
    {
        [SerializeField] private float _orthographicSize = 5f;
        [System.NonSerialized] private float _aspect;
        [System.NonSerialized] private bool _aspectSet;

        public float orthographicSize
        {
            get { return _orthographicSize; }
            set { _orthographicSize = value; }
        }

        public float aspect
        {
            get { return _aspectSet ? _aspect : (float)Screen.width / Screen.height; }
            set
            {
                _aspect = value;
                _aspectSet = true;
            }
        }

        /// <summary>The first enabled camera, in the loaded scenes in load order, whose object is tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (var scene in SceneManagement.SceneManager.LoadedScenes)
                {
                    foreach (var root in scene.GetRootGameObjects())
                    {
                        foreach (var camera in root.GetComponentsInChildren<Camera>())
                        {
                            if (camera.isActiveAndEnabled && camera.CompareTag("MainCamera"))
                            {
                                return camera;
                            }
                        }
                    }
                }
                return null;
            }
        }
    }
}
