// Stand-in for the engine's Transform: translation through the parent chain, rotation as Euler angles.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        internal Transform() { }

        public Vector3 localPosition { get; set; }

        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 position
        {
            // The world position adds only the parents' offsets, ignoring parent rotation and
            // scale, which Unity applies.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Quaternion rotation
        {
            // Rotations combine by adding Euler angles, where Unity multiplies quaternions.
            get { return parentTransform == null ? localRotation : Quaternion.Euler(parentTransform.rotation.eulerAngles + localRotation.eulerAngles); }
            set { localRotation = parentTransform == null ? value : Quaternion.Euler(value.eulerAngles - parentTransform.rotation.eulerAngles); }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        // Setting the parent keeps the world position, as in the engine.
        public Transform parent
        {
            get { return parentTransform; }
            set { Engine.SetParent(this, value); }
        }

        public void Rotate(Vector3 eulerAngles)
        {
            localRotation = Quaternion.Euler(localRotation.eulerAngles + eulerAngles);
        }

        public void Translate(Vector3 translation)
        {
            // Moves in world space; Unity's Translate(Vector3) moves along the object's own axes.
            position = position + translation;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            // Rodrigues' rotation of the offset from point about the axis.
            Vector3 k = axis.normalized;
            Vector3 v = position - point;
            float rad = angle * Mathf.Deg2Rad;
            float cos = (float)Math.Cos(rad);
            float sin = (float)Math.Sin(rad);
            Vector3 cross = new Vector3(k.y * v.z - k.z * v.y, k.z * v.x - k.x * v.z, k.x * v.y - k.y * v.x);
            float dot = k.x * v.x + k.y * v.y + k.z * v.z;
            position = point + v * cos + cross * sin + k * (dot * (1 - cos));
            rotation = Quaternion.Euler(rotation.eulerAngles + k * angle);
        }

        public int GetChildCount() { return children.Count; }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }
}
