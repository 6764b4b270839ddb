// Stand-in for Unity's Component, Behaviour and MonoBehaviour (UnityEngine), written for this project; not Unity's code.
using System;
using System.Collections;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject mGameObject;
        // after Instantiate copied the fields of an engine component: undo what must not be shared
        internal virtual void Cloned() { }

        public GameObject gameObject { get { return mGameObject; } }
        public Transform transform { get { return mGameObject != null ? mGameObject.mTransform : null; } }
        public override string name { get { return mGameObject != null ? mGameObject.name : base.name; } set { if (mGameObject != null) mGameObject.name = value; else base.name = value; } }
        public string tag { get { return mGameObject.tag; } set { mGameObject.tag = value; } }
        public bool CompareTag(string t) { return mGameObject.CompareTag(t); }

        public Component GetComponent(Type type) { return mGameObject.GetComponent(type); }
        public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
        public Component GetComponent(string type) { return mGameObject.GetComponent(type); }
        public Component[] GetComponents(Type type) { return mGameObject.GetComponents(type); }
        public T[] GetComponents<T>() { return mGameObject.GetComponents<T>(); }
        public Component GetComponentInChildren(Type type) { return mGameObject.GetComponentInChildren(type); }
        public T GetComponentInChildren<T>() { return mGameObject.GetComponentInChildren<T>(); }
        public Component[] GetComponentsInChildren(Type type) { return mGameObject.GetComponentsInChildren(type); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return mGameObject.GetComponentsInChildren(type, includeInactive); }
        public T[] GetComponentsInChildren<T>() { return mGameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return mGameObject.GetComponentsInChildren<T>(includeInactive); }
        public Component GetComponentInParent(Type type) { return mGameObject.GetComponentInParent(type); }
        public T GetComponentInParent<T>() { return mGameObject.GetComponentInParent<T>(); }

        public void SendMessage(string methodName) { mGameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { mGameObject.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { mGameObject.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { mGameObject.SendMessage(methodName, value, options); }
        public void BroadcastMessage(string methodName) { mGameObject.BroadcastMessage(methodName); }
        public void BroadcastMessage(string methodName, object parameter) { mGameObject.BroadcastMessage(methodName, parameter); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { mGameObject.BroadcastMessage(methodName, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { mGameObject.BroadcastMessage(methodName, parameter, options); }
        public void SendMessageUpwards(string methodName) { mGameObject.SendMessageUpwards(methodName); }
        public void SendMessageUpwards(string methodName, object value) { mGameObject.SendMessageUpwards(methodName, value); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { mGameObject.SendMessageUpwards(methodName, value, options); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { mGameObject.SendMessageUpwards(methodName, options); }

        // Unity 4 shortcuts
        public AudioSource audio { get { return mGameObject.audio; } }
        public Animation animation { get { return mGameObject.animation; } }
        public Renderer renderer { get { return mGameObject.renderer; } }
        public Collider collider { get { return mGameObject.collider; } }
        public Rigidbody rigidbody { get { return mGameObject.rigidbody; } }
        public ParticleEmitter particleEmitter { get { return mGameObject.particleEmitter; } }
        public Camera camera { get { return mGameObject.camera; } }
    }

    public class Behaviour : Component
    {
        internal bool mEnabled = true;
        public bool enabled { get { return mEnabled; } set { World.SetEnabled(this, value); } }
        public bool isActiveAndEnabled { get { return mEnabled && mGameObject != null && mGameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool mAwoken, mStarted;
        public bool useGUILayout { get; set; } = true;

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Scheduler.Start(this, routine); }
        public Coroutine StartCoroutine_Auto(IEnumerator routine) { return Scheduler.Start(this, routine); }
        public Coroutine StartCoroutine(string methodName) { return Scheduler.StartByName(this, methodName, null, false); }
        public Coroutine StartCoroutine(string methodName, object value) { return Scheduler.StartByName(this, methodName, value, true); }
        public void StopCoroutine(string methodName) { Scheduler.Stop(this, methodName); }
        public void StopCoroutine(IEnumerator routine) { Scheduler.Stop(this, routine); }
        public void StopCoroutine(Coroutine routine) { Scheduler.Stop(this, routine); }
        public void StopAllCoroutines() { Scheduler.StopAll(this); }

        public void Invoke(string methodName, float time) { Scheduler.Invoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Scheduler.Invoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Scheduler.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { Scheduler.CancelInvoke(this, methodName); }
        public bool IsInvoking() { return Scheduler.IsInvoking(this, null); }
        public bool IsInvoking(string methodName) { return Scheduler.IsInvoking(this, methodName); }
    }
}
