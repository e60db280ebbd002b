using UnityEngine;

namespace GalriTec.Common.Core.UIManager
{
    [RequireComponent(typeof(Canvas))]
    [DisallowMultipleComponent]
    public class UIMenu : MonoBehaviour
    {
        /// <summary>
        /// Null until Awake runs, so it must not be used on a prefab that has never been activated.
        /// </summary>
        public Canvas Canvas { get; private set; }
        
        /// <summary>
        /// 是否是打开的
        /// </summary>
        public bool IsOpen { get; private set; }

        /// <summary>
        /// 打开一个菜单
        /// </summary>
        public virtual void Open()
        {
            // Subclasses should call the base so that IsOpen matches the object's active state,
            // which UIManager relies on. It is set after activation, which may run Awake.
            gameObject.SetActive(true);
            IsOpen = true;
        }

        /// <summary>
        /// 关闭菜单
        /// </summary>
        public virtual void Close()
        {
            IsOpen = false;
            gameObject.SetActive(false);
        }

        protected virtual void Awake()
        {
            Canvas = GetComponent<Canvas>();
            IsOpen = false;
        }
    }
}
