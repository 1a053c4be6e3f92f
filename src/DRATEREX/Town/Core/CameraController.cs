using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// The scene's camera, as its LocalSceneManager knows it.
    /// </summary>
    public class CameraController
    {
        private readonly Camera camera;

        /// <summary>
        /// Controls the given camera; with none, the scene's main camera.
        /// </summary>
        public CameraController(Camera camera)
        {
            this.camera = camera;
        }

        public Camera MainCamera
        {
            get { return camera ? camera : Camera.main; }
        }
    }
}
