// Stand-in for Unity's engine (UnityEngine): transforms, vectors, physics contacts, animation and sound,
// with only the members that the game's scripts and the example host call.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 right { get { return new Vector3(1, 0, 0); } }

        public static Vector3 operator *(Vector3 v, float f)
        {
            return new Vector3(v.x * f, v.y * f, v.z * f);
        }
    }

    public struct Vector2
    {
        public float x, y;

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2 { x = v.x, y = v.y };
        }
    }

    public class Transform : Component, IEnumerable
    {
        Transform _parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 position, localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return _parent; }
            set
            {
                // Only the parent link changes here, and position and localPosition are left as
                // they were. Unity's setter keeps the world position and recomputes the local one.
                _parent?.children.Remove(this);
                _parent = value;
                _parent?.children.Add(this);
            }
        }

        public void SetSiblingIndex(int index)
        {
            if (_parent == null)
                return;
            _parent.children.Remove(this);
            _parent.children.Insert(index, this);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        // Moves by the vector; with no rotation, local and world axes are the same.
        public void Translate(Vector3 translation)
        {
            position = new Vector3(position.x + translation.x, position.y + translation.y, position.z + translation.z);
        }

        // Its children, in sibling order.
        public IEnumerator GetEnumerator()
        {
            return children.GetEnumerator();
        }

        internal void Detach()
        {
            _parent = null;
            children = new List<Transform>();
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    public class Collider : Component
    {
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public class Animator : Component
    {
        public bool enabled = true;
        public RuntimeAnimatorController runtimeAnimatorController;
    }

    public class AudioSource : Component
    {
        /// <summary>
        /// Plays nothing and only logs the source's name, which tests read from the output, whereas
        /// Unity plays the clip.
        /// </summary>
        public void Play()
        {
            Debug.Log("sound: " + name);
        }
    }

    public class HideInInspector : System.Attribute
    {
    }
}
