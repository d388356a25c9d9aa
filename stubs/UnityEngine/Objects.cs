// Stand-in for the Unity engine (not Unity's code): objects, the GameObject/Transform hierarchy,
// components and MonoBehaviours. Engine.cs runs their life cycle frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A small version of Unity's object model. Each GameObject owns a component list whose first
    /// entry is always its Transform. Parenting links Transforms into trees, and Engine keeps the
    /// tree roots in mRoots. Equality treats destroyed objects as null. Adding a UI component swaps
    /// the Transform for a RectTransform in place, and MonoBehaviours are handed to Engine for
    /// their life-cycle calls and coroutines.
    /// </summary>
    public class HideInInspector : Attribute { }

    public enum Space { World, Self }

    public enum PrimitiveType { Cube, Cylinder }

    public class Object
    {
        [NonSerialized] internal bool mDestroyed;
        [NonSerialized] internal string mName = "";

        public virtual string name { get { return mName; } set { mName = value; } }

        /// <summary>
        /// As in Unity, a destroyed object compares equal to null.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.mDestroyed;
            bool bNull = ReferenceEquals(b, null) || b.mDestroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return base.Equals(o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object aObject) { Destroy(aObject, 0); }

        public static void Destroy(Object aObject, float aDelay)
        {
            if (aObject == null) return;
            Engine.mPendingDestroy.Add((aObject, Time.time + aDelay));
        }

        public static void DestroyImmediate(Object aObject) { Engine.DestroyNow(aObject); }

        public static void DontDestroyOnLoad(Object aObject)
        {
            GameObject g = aObject as GameObject ?? (aObject as Component)?.gameObject;
            // Marks the root of whatever hierarchy holds the object, whereas Unity applies
            // DontDestroyOnLoad only to root objects and warns otherwise.
            g.transform.root.gameObject.mDontDestroy = true;
        }

        public static T Instantiate<T>(T aOriginal) where T : Object { return (T)Instantiate((Object)aOriginal); }

        public static Object Instantiate(Object aOriginal)
        {
            if (aOriginal is GameObject g) return Engine.Clone(g);
            Component c = (Component)aOriginal;
            GameObject copy = Engine.Clone(c.gameObject);
            return copy.mComponents[c.gameObject.mComponents.IndexOf(c)];
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal Transform mTransform;
        [NonSerialized] internal List<Component> mComponents = new List<Component>();
        [NonSerialized] internal bool mActiveSelf = true;
        [NonSerialized] internal bool mIsAsset;
        [NonSerialized] internal bool mDontDestroy;

        public bool isStatic { get; set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string aName)
        {
            mName = aName;
            mIsAsset = Engine.mBuildingAsset > 0;
            mTransform = new Transform();
            mTransform.mGameObject = this;
            mComponents.Add(mTransform);
            if (!mIsAsset) Engine.mRoots.Add(this);
        }

        public Transform transform { get { return mTransform; } }

        public bool activeSelf { get { return mActiveSelf; } }

        public bool activeInHierarchy
        {
            get { return mActiveSelf && (mTransform.mParent == null || mTransform.mParent.mGameObject.activeInHierarchy); }
        }

        public void SetActive(bool aValue)
        {
            if (mActiveSelf == aValue) return;
            List<(MonoBehaviour, bool)> before = new List<(MonoBehaviour, bool)>();
            foreach (MonoBehaviour b in GetComponentsInChildren<MonoBehaviour>(true))
                before.Add((b, b.isActiveAndEnabled));
            mActiveSelf = aValue;
            foreach ((MonoBehaviour b, bool was) in before)
            {
                if (b.isActiveAndEnabled && !was) Engine.Enable(b);
                else if (!b.isActiveAndEnabled && was) Engine.Send(b, "OnDisable");
            }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type aType)
        {
            bool needsRect = aType.Namespace == "UnityEngine.UI" || aType == typeof(Canvas) || aType == typeof(RectTransform);
            if (needsRect && !(mTransform is RectTransform)) mTransform.SwapToRect();
            if (aType == typeof(RectTransform)) return mTransform;
            Component c = (Component)Activator.CreateInstance(aType, true);
            c.mGameObject = this;
            mComponents.Add(c);
            if (c is MonoBehaviour b && !mIsAsset) Engine.Added(b);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in mComponents)
                if (c is T t && !c.mDestroyed) return t;
            return default(T);
        }

        public Component GetComponent(string aType)
        {
            foreach (Component c in mComponents)
                if (c.GetType().Name == aType && !c.mDestroyed) return c;
            return null;
        }

        public T[] GetComponentsInChildren<T>(bool aIncludeInactive)
        {
            List<T> result = new List<T>();
            Collect(this, aIncludeInactive, result);
            return result.ToArray();
        }

        static void Collect<T>(GameObject g, bool aIncludeInactive, List<T> aResult)
        {
            if (!aIncludeInactive && !g.activeInHierarchy) return;
            foreach (Component c in g.mComponents)
                if (c is T t) aResult.Add(t);
            foreach (Transform child in g.mTransform.mChildren) Collect(child.mGameObject, aIncludeInactive, aResult);
        }

        /// <summary>
        /// The first active object named aPath; "A/B" finds a B whose parent is an A, anywhere in
        /// the scene.
        /// </summary>
        public static GameObject Find(string aPath)
        {
            List<GameObject> all = FindAll(aPath, false);
            return all.Count > 0 ? all[0] : null;
        }

        /// <summary>
        /// Every scene object that matches aPath as Find does, in hierarchy order (for the host).
        /// </summary>
        public static List<GameObject> FindAll(string aPath, bool aIncludeInactive)
        {
            string[] parts = aPath.Split('/');
            List<GameObject> result = new List<GameObject>();
            foreach (GameObject root in Engine.Roots())
                foreach (Transform t in root.GetComponentsInChildren<Transform>(aIncludeInactive))
                    if (t.Matches(parts)) result.Add(t.mGameObject);
            return result;
        }

        public static GameObject CreatePrimitive(PrimitiveType aType)
        {
            GameObject g = new GameObject(aType.ToString());
            g.AddComponent<MeshFilter>();
            g.AddComponent<MeshRenderer>();
            // Unity gives a Cube a BoxCollider and a Cylinder a CapsuleCollider; this stub adds
            // the base Collider and records the shape on it.
            g.AddComponent<Collider>().mShape = aType;
            return g;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject mGameObject;

        public GameObject gameObject { get { return mGameObject; } }
        public Transform transform { get { return mGameObject.mTransform; } }

        public override string name { get { return mGameObject.name; } set { mGameObject.name = value; } }

        public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>(bool aIncludeInactive) { return mGameObject.GetComponentsInChildren<T>(aIncludeInactive); }
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool mEnabled = true;

        /// <summary>
        /// Read-only here, whereas Unity's enabled also has a setter that sends OnEnable or
        /// OnDisable.
        /// </summary>
        public bool enabled { get { return mEnabled; } }

        public bool isActiveAndEnabled { get { return mEnabled && !mDestroyed && mGameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool mAwoken;
        [NonSerialized] internal bool mStarted;

        public Coroutine StartCoroutine(IEnumerator aRoutine) { return Engine.StartCoroutine(this, aRoutine); }
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform mParent;
        [NonSerialized] internal List<Transform> mChildren = new List<Transform>();
        internal Vector3 mLocalPosition = Vector3.zero;
        internal Quaternion mLocalRotation = Quaternion.identity;
        internal Vector3 mLocalScale = Vector3.one;

        public Transform parent { get { return mParent; } }
        public Transform root { get { return mParent == null ? this : mParent.root; } }
        public int childCount { get { return mChildren.Count; } }
        public Transform GetChild(int i) { return mChildren[i]; }

        public void SetParent(Transform aParent) { SetParent(aParent, true); }

        public void SetParent(Transform aParent, bool aWorldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            if (mParent != null) mParent.mChildren.Remove(this);
            else Engine.mRoots.Remove(mGameObject);
            mParent = aParent;
            if (mParent != null) mParent.mChildren.Add(this);
            else if (!mGameObject.mIsAsset) Engine.mRoots.Add(mGameObject);
            if (!aWorldPositionStays) return;
            position = pos;
            rotation = rot;
            Vector3 ps = mParent == null ? Vector3.one : mParent.lossyScale;
            mLocalScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
        }

        public void SetAsLastSibling()
        {
            // A root object keeps its place here, whereas Unity moves a root to the end of the
            // scene's root order.
            if (mParent == null) return;
            mParent.mChildren.Remove(this);
            mParent.mChildren.Add(this);
        }

        /// <summary>
        /// A child by name, or a descendant by "A/B" path, active or not.
        /// </summary>
        public Transform Find(string aPath)
        {
            Transform t = this;
            foreach (string part in aPath.Split('/'))
            {
                t = t.mChildren.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        internal bool Matches(string[] aParts)
        {
            Transform t = this;
            for (int i = aParts.Length - 1; i >= 0; i--)
            {
                if (t == null || t.name != aParts[i]) return false;
                t = t.mParent;
            }
            return true;
        }

        public Vector3 localPosition { get { return mLocalPosition; } set { mLocalPosition = value; } }
        public Quaternion localRotation { get { return mLocalRotation; } set { mLocalRotation = value; } }
        public Vector3 localScale { get { return mLocalScale; } set { mLocalScale = value; } }
        public Vector3 localEulerAngles { get { return mLocalRotation.eulerAngles; } set { mLocalRotation = Quaternion.Euler(value); } }

        public Vector3 lossyScale
        {
            get { return mParent == null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale); }
        }

        public Vector3 position
        {
            get { return mParent == null ? mLocalPosition : mParent.TransformPoint(mLocalPosition); }
            set { mLocalPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation; }
            set { mLocalRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 TransformPoint(Vector3 aPoint)
        {
            Vector3 p = mLocalPosition + mLocalRotation * Vector3.Scale(mLocalScale, aPoint);
            return mParent == null ? p : mParent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 aPoint)
        {
            Vector3 p = mParent == null ? aPoint : mParent.InverseTransformPoint(aPoint);
            p = Quaternion.Inverse(mLocalRotation) * (p - mLocalPosition);
            return new Vector3(p.x / mLocalScale.x, p.y / mLocalScale.y, p.z / mLocalScale.z);
        }

        public void Translate(Vector3 aTranslation) { position = position + rotation * aTranslation; }
        public void Translate(float ax, float ay, float az) { Translate(new Vector3(ax, ay, az)); }

        public void Rotate(Vector3 aEulers) { Rotate(aEulers.x, aEulers.y, aEulers.z, Space.Self); }
        public void Rotate(float ax, float ay, float az) { Rotate(ax, ay, az, Space.Self); }

        public void Rotate(float ax, float ay, float az, Space aRelativeTo)
        {
            Quaternion q = Quaternion.Euler(ax, ay, az);
            if (aRelativeTo == Space.Self) mLocalRotation = mLocalRotation * q;
            else rotation = q * rotation;
        }

        /// <summary>
        /// UI components carry a RectTransform: this one takes the plain Transform's place.
        /// </summary>
        internal void SwapToRect()
        {
            RectTransform rt = new RectTransform();
            rt.mGameObject = mGameObject;
            rt.mParent = mParent;
            rt.mChildren = mChildren;
            rt.mLocalPosition = mLocalPosition;
            rt.mLocalRotation = mLocalRotation;
            rt.mLocalScale = mLocalScale;
            if (mParent != null) mParent.mChildren[mParent.mChildren.IndexOf(this)] = rt;
            foreach (Transform child in mChildren) child.mParent = rt;
            mGameObject.mComponents[0] = rt;
            mGameObject.mTransform = rt;
            mDestroyed = true;
        }
    }

    /// <summary>
    /// Holds its layout values; no layout engine places it. rect is the size around the pivot.
    /// </summary>
    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }

        /// <summary>
        /// Starts at zero, whereas a new RectTransform in Unity defaults to a size of 100 by 100.
        /// </summary>
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition;
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        public Rect rect
        {
            get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - new Vector2(sizeDelta.x * pivot.x, sizeDelta.y * pivot.y); }
            set
            {
                Vector2 d = value - offsetMin;
                sizeDelta = sizeDelta - d;
                anchoredPosition = anchoredPosition + new Vector2(d.x * (1 - pivot.x), d.y * (1 - pivot.y));
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + new Vector2(sizeDelta.x * (1 - pivot.x), sizeDelta.y * (1 - pivot.y)); }
            set
            {
                Vector2 d = value - offsetMax;
                sizeDelta = sizeDelta + d;
                anchoredPosition = anchoredPosition + new Vector2(d.x * pivot.x, d.y * pivot.y);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis aAxis, float aSize)
        {
            // Writes aSize straight into sizeDelta, ignoring the anchors and the parent's size.
            // Unity subtracts the parent's size times the anchor span on that axis, so the two
            // agree only where anchorMin equals anchorMax.
            sizeDelta[(int)aAxis] = aSize;
        }
    }

    public static class RectTransformUtility
    {
        public static bool RectangleContainsScreenPoint(RectTransform aRect, Vector2 aScreenPoint)
        {
            return aRect.rect.Contains(aRect.InverseTransformPoint(aScreenPoint));
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour mOwner;
        internal Stack<IEnumerator> mStack = new Stack<IEnumerator>();
        internal object mWait;
        internal int mResumeFrame;
        internal float mResumeTime;
        internal bool mDone;
    }

    public class YieldInstruction { }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float mSeconds;

        public WaitForSeconds(float aSeconds) { mSeconds = aSeconds; }
    }
}
