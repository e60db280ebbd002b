using System;
using UnityEngine;

namespace GalriTec.GameScripts
{
    [RequireComponent(typeof(Camera))]
    [ExecuteAlways]
    public class CameraController : MonoBehaviour
    {
        public static CameraController Instance { get; private set; }
        public Camera Camera { get; private set; }

        // 相机运动边界(上下左右)
        [SerializeField]
        [Header("相机边界(上下左右不超过边界)")]
        private Vector4 _cameraBound = Vector4.one;

        [SerializeField]
        private bool _enableCameraPositionCallbackInEditor = false;

        /// <summary>
        /// 相机运动边界(边界矩形中心)
        /// </summary>
        private Vector2 BoundCenter => new Vector2((_cameraBound.z + _cameraBound.w) * 0.5f, (_cameraBound.x + _cameraBound.y) * 0.5f);

        /// <summary>
        /// 相机运动边界(边界矩形大小)
        /// </summary>
        private Vector2 BoundSize => new Vector2(_cameraBound.w - _cameraBound.z, _cameraBound.x - _cameraBound.y);

        private Transform _target;
        public event Action<Vector2> CameraPositionChangeCallback;
        /// <summary>
        /// 跟随距离
        /// </summary>
        private float ClampDistance => 0.0f;

        public void SetTarget(Transform target)
        {
            _target = target;
        }

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
            else
            {
                Debug.LogError("Camera Controller 已存在!!");
            }
            Camera = GetComponent<Camera>();
        }

        private void OnDestroy()
        {
            if (Instance == this) Instance = null;
        }

        private void LateUpdate()
        {
            Vector2 cameraPos = Camera.transform.position;
            // 处理距离
            if (_target != null)
            {
                Vector2 dir = (Vector2)_target.position - cameraPos;
                float distance = dir.magnitude - ClampDistance;
                if (distance > 0)
                {
                    cameraPos += dir.normalized * distance;
                }
            }

            // 处理相机运动边界
            cameraPos = ClampByCameraBound(cameraPos);
            Camera.transform.position = new Vector3(cameraPos.x, cameraPos.y, -10);
#if UNITY_EDITOR
            if (!_enableCameraPositionCallbackInEditor)
            {
                return;
            }
#endif
            CameraPositionChangeCallback?.Invoke(Camera.transform.position);
        }

        private Vector2 ClampByCameraBound(Vector2 camPos)
        {
            float xOff = 0f, yOff = 0f;

            // 保证相机矩形边界在运动边界内
            // 先保证x边界在运动边界中
            if (BoundSize.x > Camera.orthographicSize * Camera.aspect * 2.0f)
            {
                float cameraLeftBoundX = camPos.x - Camera.orthographicSize * Camera.aspect;
                float cameraRightBoundX = camPos.x + Camera.orthographicSize * Camera.aspect;
                if (cameraLeftBoundX < _cameraBound.z)
                {
                    xOff = _cameraBound.z - cameraLeftBoundX;
                }
                else if (cameraRightBoundX > _cameraBound.w)
                {
                    xOff = _cameraBound.w - cameraRightBoundX;
                }
            }
            else
            {
                xOff = BoundCenter.x - camPos.x;
            }

            // 图片的大小超过了相机运动边界大小，那么当相机运动到边界附近时
            // 图片边界仍然会超出相机运动限制矩形，因此需要限制 y 的边界在相机运动矩形中
            // y 同理
            if (BoundSize.y > Camera.orthographicSize * 2.0f)
            {
                float cameraTopBoundY = camPos.y + Camera.orthographicSize;
                float cameraBottomBoundY = camPos.y - Camera.orthographicSize;

                if (cameraTopBoundY > _cameraBound.x)
                {
                    yOff = _cameraBound.x - cameraTopBoundY;
                }
                else if (cameraBottomBoundY < _cameraBound.y)
                {
                    yOff = _cameraBound.y - cameraBottomBoundY;
                }
            }
            else
            {
                yOff = BoundCenter.y - camPos.y;
            }

            // 综合修改相机的位置
            camPos += new Vector2(xOff, yOff);
            return camPos;
        }

        private void OnDrawGizmos()
        {
            Gizmos.DrawWireCube(BoundCenter, new Vector3(BoundSize.x, BoundSize.y, 1));
        }
    }
}
