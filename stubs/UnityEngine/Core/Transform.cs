// Stand-in for Unity's UnityEngine.Transform, written for this game; not Unity's code.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Position, rotation and scale of an object, and its place in the hierarchy.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        private Vector3 _localPosition = Vector3.zero;
        private Quaternion _localRotation = Quaternion.identity;
        private Vector3 _localScale = Vector3.one;
        private Transform _parent;
        internal readonly List<Transform> Children = new List<Transform>();

        public Vector3 localPosition
        {
            get => _localPosition;
            set => _localPosition = value;
        }

        public Vector3 localScale
        {
            get => _localScale;
            set => _localScale = value;
        }

        public Vector3 position
        {
            get => _parent == null ? _localPosition : _parent.localToWorldMatrix.MultiplyPoint3x4(_localPosition);
            set => _localPosition = _parent == null ? value : _parent.worldToLocalMatrix.MultiplyPoint3x4(value);
        }

        public Quaternion rotation
        {
            get => _parent == null ? _localRotation : _parent.rotation * _localRotation;
            set => _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        public Vector3 lossyScale
        {
            get
            {
                var parentScale = _parent == null ? Vector3.one : _parent.lossyScale;
                return new Vector3(parentScale.x * _localScale.x, parentScale.y * _localScale.y, parentScale.z * _localScale.z);
            }
        }

        /// <summary>
        /// The up and right setters only rotate about z, using the x and y of the value and
        /// ignoring z, unlike Unity, which turns the axis onto the full 3D direction.
        /// </summary>
        public Vector3 up
        {
            get => rotation * Vector3.up;
            set => rotation = RotationTo(value, 90f);
        }

        public Vector3 right
        {
            get => rotation * Vector3.right;
            set => rotation = RotationTo(value, 0f);
        }

        /// <summary>
        /// The rotation about z that turns the axis lying at axisAngle degrees onto the direction;
        /// a zero direction gives no rotation, as in Unity.
        /// </summary>
        private static Quaternion RotationTo(Vector3 direction, float axisAngle)
        {
            if (Mathf.Approximately(direction.x, 0f) && Mathf.Approximately(direction.y, 0f))
            {
                return Quaternion.identity;
            }

            return Quaternion.Euler(0f, 0f, Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - axisAngle);
        }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                var local = Matrix4x4.TRS(_localPosition, _localRotation, _localScale);
                return _parent == null ? local : _parent.localToWorldMatrix * local;
            }
        }

        public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;

        public Transform parent
        {
            get => _parent;
            set => SetParent(value, true);
        }

        public Transform root => _parent == null ? this : _parent.root;

        /// <summary>
        /// Finds a direct child by name, or a path of names separated by '/'.
        /// </summary>
        public Transform Find(string name)
        {
            Transform current = this;
            foreach (var part in name.Split('/'))
            {
                current = current.Children.FirstOrDefault(c => c.gameObject.name == part);
                if (current == null)
                {
                    return null;
                }
            }

            return current;
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == _parent)
            {
                return;
            }

            for (var p = parent; p != null; p = p._parent)
            {
                if (p == this)
                {
                    Debug.LogError("Can't parent a transform to its own child.");
                    return;
                }
            }

            var go = gameObject;
            bool wasLive = go.IsLive;
            var oldScene = go.scene;
            var worldPosition = position;
            var worldRotation = rotation;
            var worldScale = lossyScale;

            if (_parent != null)
            {
                _parent.Children.Remove(this);
            }
            else
            {
                oldScene.Data.Roots.Remove(go);
            }

            _parent = parent;
            if (_parent != null)
            {
                _parent.Children.Add(this);
            }
            else
            {
                go.scene = oldScene;
                oldScene.Data.Roots.Add(go);
            }

            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                var parentScale = _parent == null ? Vector3.one : _parent.lossyScale;
                _localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }

            Lifecycle.LiveChanged(go, wasLive);
        }

        /// <summary>
        /// Moves every child to the scene's root, keeping its world placement.
        /// </summary>
        public void DetachChildren()
        {
            foreach (var child in Children.ToList())
            {
                child.SetParent(null);
            }
        }

        private static float Divide(float value, float by)
        {
            return Mathf.Approximately(by, 0f) ? value : value / by;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            _localRotation = _localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        /// <summary>
        /// This stub walks a copy of the child list, so a child that is reparented during the loop
        /// is still visited once. Unity's enumerator instead reads the live children by index as it
        /// goes.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return Children.ToList().GetEnumerator();
        }

        /// <summary>
        /// Takes over the place, children and local values of the transform it replaces.
        /// </summary>
        internal void ReplaceTransform(Transform old)
        {
            CopyLocalValues(old);
            _parent = old._parent;
            if (_parent != null)
            {
                _parent.Children[_parent.Children.IndexOf(old)] = this;
            }

            foreach (var child in old.Children)
            {
                child._parent = this;
                Children.Add(child);
            }

            old.Children.Clear();
        }

        /// <summary>
        /// Copies the local values of another transform (used by Instantiate).
        /// </summary>
        internal void CopyLocalValues(Transform source)
        {
            _localPosition = source._localPosition;
            _localRotation = source._localRotation;
            _localScale = source._localScale;
        }
    }
}
