// A stand-in for the Unity engine (not part of the game): objects, components, transforms and attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            // Fields are copied with MemberwiseClone, so a reference from a clone to another
            // object of the copied hierarchy still points at the original. Unity remaps such
            // references to the matching clones.
            GameObject copy = source.Copy(parent);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Wake(copy);
            return original is GameObject ? copy as T : copy.components[source.components.IndexOf(original as Component)] as T;
        }

        // The object and its children go at the end of the frame.
        public static void Destroy(Object obj) => Engine.doomed.Add(obj as GameObject ?? (obj as Component).gameObject);

        public static T FindObjectOfType<T>() where T : Object => Engine.Active<T>().FirstOrDefault();

        /// <summary>
        /// Only a GameObject works here: a component gives null from the cast and throws
        /// NullReferenceException, whereas Unity keeps the component's game object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => (target as GameObject).kept = true;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        internal readonly List<Component> components = new List<Component>();
        internal bool kept, destroyed;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];

        public static GameObject Find(string name) => Engine.objects.Find(g => g.activeInHierarchy && g.name == name);
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Engine.Wake(this);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found) return found;
            return default;
        }

        public bool CompareTag(string tag) => this.tag == tag;

        // Copies the hierarchy and each component's fields, as Instantiate does.
        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name) { tag = tag, layer = layer, activeSelf = activeSelf };
            copy.components.Clear();
            foreach (Component c in components)
            {
                Component clone = (Component)c.MemberwiseCopy();
                clone.gameObject = copy;
                clone.awoken = clone.started = false;
                copy.components.Add(clone);
            }
            copy.transform.Detach();
            copy.transform.SetParent(parent, false);
            foreach (Transform child in transform.children) child.gameObject.Copy(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        internal object MemberwiseCopy() => MemberwiseClone();
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class Transform : Component
    {
        Transform parentTransform;
        Quaternion localRot = Quaternion.identity;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Quaternion localRotation { get => localRot; set => localRot = value.normalized; }
        public Transform parent => parentTransform;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRot : parent.rotation * localRot;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value.normalized;
        }

        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 oldPosition = position;
            Quaternion oldRotation = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = oldPosition;
                rotation = oldRotation;
            }
        }

        internal void Detach()
        {
            parentTransform = null;
            children = new List<Transform>();
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = localPosition + localRot * Vector3.Scale(localScale, point);
            return parent == null ? p : parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point) =>
            InverseTransformVector((parent == null ? point : parent.InverseTransformPoint(point)) - localPosition, false);

        public Vector3 InverseTransformVector(Vector3 vector) => InverseTransformVector(vector, true);

        Vector3 InverseTransformVector(Vector3 v, bool throughParent)
        {
            if (throughParent && parent != null) v = parent.InverseTransformVector(v);
            return Vector3.Scale(new Vector3(1 / localScale.x, 1 / localScale.y, 1 / localScale.z), Quaternion.Inverse(localRot) * v);
        }

        public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);
        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);
    }

    [AttributeUsage(AttributeTargets.All)]
    public class SerializeField : Attribute
    {
    }

    public class HideInInspector : Attribute
    {
    }

    public class ExecuteInEditMode : Attribute
    {
    }

    public class TextArea : Attribute
    {
        /// <summary>
        /// The line counts are ignored here; Unity's TextArea stores them as minLines and maxLines.
        /// </summary>
        public TextArea(int minLines, int maxLines) { }
    }

    public class CreateAssetMenu : Attribute
    {
        public string fileName, menuName;
    }
}
