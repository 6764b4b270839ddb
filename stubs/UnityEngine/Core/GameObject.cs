// Stand-in for Unity's GameObject (UnityEngine), written for this project; not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();
        internal bool mActiveSelf = true;
        internal bool mLive;          // part of the scene (false for prefab templates)
        internal bool mKeepOnLoad;
        internal Transform mTransform;
        string mTag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, World.BuildingTemplate == 0) { }
        internal GameObject(string name, bool live)
        {
            this.name = name;
            mLive = live;
            mTransform = new Transform();
            mTransform.mGameObject = this;
            mComponents.Add(mTransform);
            if (live) World.Register(this);
        }

        public Transform transform { get { return mTransform; } }
        public int layer { get; set; }
        /// <summary>
        /// Accepts any string and turns null into "Untagged", whereas Unity logs an error when the
        /// tag is not defined in the project's tag list.
        /// </summary>
        public string tag { get { return mTag; } set { mTag = value ?? "Untagged"; } }

        public bool activeSelf { get { return mActiveSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = mTransform; t != null; t = t.mParent)
                    if (!t.mGameObject.mActiveSelf) return false;
                return true;
            }
        }
        // Unity 4's deprecated flag: reads as activeInHierarchy, writes as SetActive.
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        public void SetActive(bool value) { World.SetActive(this, value, false); }

        // components
        public Component AddComponent(Type type) { return World.AddComponent(this, type); }
        public T AddComponent<T>() where T : Component { return (T)World.AddComponent(this, typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in mComponents) if (type.IsInstanceOfType(c) && !c.mDestroyed) return c;
            return null;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(string type)
        {
            foreach (Component c in mComponents) if (c.GetType().Name == type && !c.mDestroyed) return c;
            return null;
        }
        public T[] GetComponents<T>() { return World.Collect(new[] { mTransform }, typeof(T), true).Cast<T>().ToArray(); }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return World.Collect(mTransform.SelfAndDescendants(), typeof(T), includeInactive).Cast<T>().ToArray(); }
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = mTransform; t != null; t = t.mParent)
            {
                Component c = t.mGameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }
        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

        // messages
        public void SendMessage(string methodName) { Messages.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { Messages.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { Messages.Send(this, methodName, null, false, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { Messages.Send(this, methodName, value, true, options); }
        public void BroadcastMessage(string methodName) { Messages.Broadcast(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { Messages.Broadcast(this, methodName, parameter, true, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { Messages.Broadcast(this, methodName, null, false, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { Messages.Broadcast(this, methodName, parameter, true, options); }

        // Unity 4 shortcuts
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

        // lookups among live objects
        public static GameObject Find(string name) { return World.FindByName(name); }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }
        /// <summary>
        /// An unknown tag just gives an empty array here (and null from FindGameObjectWithTag),
        /// unlike Unity, which throws when the tag is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var found = new List<GameObject>();
            foreach (GameObject go in World.LiveObjects()) if (go.mTag == tag && go.activeInHierarchy) found.Add(go);
            return found.ToArray();
        }
    }
}
