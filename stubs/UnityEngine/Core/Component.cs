// Stand-in for Unity's UnityEngine.Component and Behaviour, written for this game; not Unity's code.
namespace UnityEngine
{
    /// <summary>
    /// A part of a GameObject; its name is the GameObject's name.
    /// </summary>
    public class Component : Object
    {
        private GameObject _gameObject;

        public GameObject gameObject => _gameObject;

        public Transform transform => _gameObject?.transform;

        public string tag
        {
            get => _gameObject.tag;
            set => _gameObject.tag = value;
        }

        internal virtual void Attach(GameObject owner)
        {
            _gameObject = owner;
        }

        internal override string GetName()
        {
            return _gameObject != null ? _gameObject.name : base.GetName();
        }

        internal override void SetName(string value)
        {
            if (_gameObject != null)
            {
                _gameObject.name = value;
            }
            else
            {
                base.SetName(value);
            }
        }

        public bool CompareTag(string tag)
        {
            return _gameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return _gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return _gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return _gameObject.GetComponentInParent<T>();
        }

        internal override void DestroyNow()
        {
            if (IsDestroyed)
            {
                return;
            }

            if (this is Transform)
            {
                Debug.LogError("Can't destroy a Transform; destroy its GameObject instead.");
                return;
            }

            Lifecycle.DestroyComponent(this);
            _gameObject?.RemoveComponent(this);
            MarkDestroyed();
        }

        internal void MarkDestroyed()
        {
            base.DestroyNow();
        }
    }

    /// <summary>
    /// A component that can be enabled and disabled.
    /// </summary>
    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value)
                {
                    return;
                }

                _enabled = value;
                if (this is MonoBehaviour behaviour)
                {
                    Lifecycle.EnabledChanged(behaviour);
                }
            }
        }

        public bool isActiveAndEnabled => _enabled && gameObject != null && gameObject.activeInHierarchy;
    }
}
