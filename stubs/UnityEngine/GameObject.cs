// Stand-in for the Unity engine's GameObject, Component, Behaviour, MonoBehaviour and Transform.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool isPrefab;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; internal set; } = true;

        internal bool activeInHierarchy
        {
            get { return !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public Animation animation
        {
            get { return GetComponent<Animation>(); }
        }

        public void SetActive(bool value)
        {
            bool before = activeInHierarchy;
            activeSelf = value;
            if (!Engine.loading && !isPrefab && before != activeInHierarchy)
            {
                Engine.Notify(this, value);
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            // While a scene loads, or on a prefab, no Awake runs here, whereas Unity runs Awake
            // inside AddComponent on an active object.
            if (component is MonoBehaviour behaviour && !Engine.loading && !isPrefab && activeInHierarchy)
            {
                Engine.Wake(behaviour);
            }
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Calls the method of that name, with no arguments, on each behaviour of this object.
        /// </summary>
        public void SendMessage(string methodName)
        {
            if (!Engine.Message(this, methodName))
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public Rigidbody rigidbody
        {
            get { return GetComponent<Rigidbody>(); }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    /// <summary>
    /// The engine calls Awake, OnEnable, Start, Update, OnGUI, OnTriggerEnter, OnDisable and
    /// OnDestroy by name, whatever their visibility.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                // Unlike Unity's parent setter, which keeps the world position, this keeps
                // localPosition, so the object moves with its new parent.
                value?.children.Add(this);
            }
        }

        /// <summary>
        /// The parent's position plus localPosition; rotation does not move children.
        /// </summary>
        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
        {
            // relativeTo is ignored, and the angles always add to the local Euler angles, where
            // Unity would apply Space.Self or Space.World.
            localRotation.eulerAngles += new Vector3(xAngle, yAngle, zAngle);
        }
    }
}
