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

        public Component GetComponent(Type type) { return mGameObject.GetComponent(type); }
        public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
        public T GetComponentInParent<T>() { return mGameObject.GetComponentInParent<T>(); }

        public void SendMessage(string methodName, object value) { mGameObject.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { mGameObject.SendMessage(methodName, options); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { mGameObject.BroadcastMessage(methodName, options); }

        // Unity 4 shortcuts
        public AudioSource audio { get { return mGameObject.audio; } }
        public Animation animation { get { return mGameObject.animation; } }
        public Renderer renderer { get { return mGameObject.renderer; } }
        public Collider collider { get { return mGameObject.collider; } }
        public ParticleEmitter particleEmitter { get { return mGameObject.particleEmitter; } }
    }

    public class Behaviour : Component
    {
        internal bool mEnabled = true;
        public bool enabled { get { return mEnabled; } set { World.SetEnabled(this, value); } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool mAwoken, mStarted;

        public Coroutine StartCoroutine(IEnumerator routine) { return Scheduler.Start(this, routine); }
        public Coroutine StartCoroutine_Auto(IEnumerator routine) { return Scheduler.Start(this, routine); }
        public Coroutine StartCoroutine(string methodName) { return Scheduler.StartByName(this, methodName, null, false); }
        public Coroutine StartCoroutine(string methodName, object value) { return Scheduler.StartByName(this, methodName, value, true); }
        public void StopAllCoroutines() { Scheduler.StopAll(this); }

        public void InvokeRepeating(string methodName, float time, float repeatRate) { Scheduler.Invoke(this, methodName, time, repeatRate); }
    }
}
