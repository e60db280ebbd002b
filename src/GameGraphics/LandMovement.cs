/*
 * Moves terrain by a fraction of the camera's displacement to give a parallax effect. Start
 * records its own position and the camera's, then subscribes to CameraController's position-change
 * callback, which OnDestroy removes. Without a CameraController instance it logs an error and
 * stays where it is.
 */
using GalriTec.GameApplications;
using GalriTec.GameScripts;
using UnityEngine;

namespace GalriTec.GameGraphics
{
    [ExecuteAlways]
    public class LandMovement : MonoBehaviour
    {
        public float MoveScale;
        private Vector2 _camStartPos;

        private Vector3 _startPos;
        private CameraController _cameraController;

        private void Start()
        {
            _cameraController = CameraController.Instance;
            if (_cameraController == null)
            {
                Debug.LogError("找不到CameraController 实例, 地形将不会随镜头移动");
                return;
            }

            _startPos = transform.position;
            _camStartPos = _cameraController.Camera.transform.position;
            // Both start positions are recorded before subscribing, so the first callback already
            // has a valid origin.
            _cameraController.CameraPositionChangeCallback += OnCameraPositionChange;
        }

        void OnDestroy()
        {
            if (_cameraController != null)
            {
                _cameraController.CameraPositionChangeCallback -= OnCameraPositionChange;
            }
        }

        /// <summary>
        /// Example: MoveScale 0.5 and a camera moved 4 units right from its start place the object
        /// 2 units right of its own start.
        /// </summary>
        private void OnCameraPositionChange(Vector2 camPos)
        {
            // A MoveScale of 1 moves the object with the camera, and 0 keeps it fixed.
            // Only x and y move, so the object keeps its depth.
            transform.position = _startPos + (Vector3)((camPos - _camStartPos) * MoveScale);
        }
    }
}
