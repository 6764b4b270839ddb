// Engine stand-in rules the game's jobs rest on (messages, coroutines, Instantiate, prefabs, triggers, scenes).
using System;
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class EngineTests
{
    public EngineTests() { Engine.Reset(); }

    public enum Mood { Calm, Angry }
    [Serializable] public class Inner { public int n; public string s; }

    public class Probe : MonoBehaviour
    {
        public GameObject child; public Probe other; public Inner inner; public Mood mood;
        [SerializeField] private int secret; public int Secret { get { return secret; } }
        public Texture2D logo; public Probe[] list;
        [NonSerialized] public string log = "";
        void Awake() { log += "A"; }
        void Start() { log += "S"; }
        void ping() { log += "p"; }
        IEnumerator later(int n) { yield return new WaitForSeconds(1f); log += "L" + n; }
        void OnTriggerEnter(Collider c) { log += "E"; }
        void OnTriggerExit() { log += "X"; }
    }
    public class BaseStart : MonoBehaviour { public string log = ""; void Start() { log += "base"; } }
    public class NewStart : BaseStart { new IEnumerator Start() { log += "new"; yield return null; log += "2"; } }

    static Probe Make(string name = "p") { return new GameObject(name).AddComponent<Probe>(); }

    [Fact]
    public void MessagesReachPrivateAndParameterlessReceiversAndRunIEnumeratorsAsCoroutines()
    {
        Probe p = Make();
        p.SendMessage("ping", 5);
        p.gameObject.BroadcastMessage("later", 3);
        p.SendMessage("nobody");
        p.SendMessage("nobody2", SendMessageOptions.DontRequireReceiver);
        Assert.Equal("Ap", p.log);
        Assert.Single(Engine.Log, l => l.Contains("nobody") && l.StartsWith("Error"));
        Engine.Wait(0.9f);
        Assert.Equal("Ap" + "S", p.log);
        Engine.Wait(0.2f);
        Assert.Equal("ApSL3", p.log);
        p.StartCoroutine("ping");
        Assert.EndsWith("p", p.log);
    }

    [Fact]
    public void StartRunsOnceAndTheMostDerivedHidingStartIsCalled()
    {
        var s = new GameObject("s").AddComponent<NewStart>();
        Engine.Frames(3);
        Assert.Equal("new2", s.log);
    }

    [Fact]
    public void InstantiateCopiesSerializedFieldsAndRemapsReferencesInsideTheTree()
    {
        Probe outside = Make("outside");
        Probe p = Make("root");
        var kid = new GameObject("kid");
        kid.transform.parent = p.transform;
        Probe kidProbe = kid.AddComponent<Probe>();
        p.child = kid; p.other = outside; p.list = new[] { kidProbe }; p.inner.n = 4;
        typeof(Probe).GetField("secret", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(p, 7);
        var copy = (GameObject)UnityEngine.Object.Instantiate(p.gameObject);
        var cp = copy.GetComponent<Probe>();
        Assert.Equal("root(Clone)", copy.name);
        Assert.Same(copy.transform.Find("kid").gameObject, cp.child);
        Assert.Same(cp.child.GetComponent<Probe>(), cp.list[0]);
        Assert.Same(outside, cp.other);
        Assert.Equal(7, cp.Secret);
        Assert.NotSame(p.inner, cp.inner);
        Assert.Equal(4, cp.inner.n);
        Assert.Equal("", cp.inner.s);
        Assert.Equal("A", cp.log);
        Assert.Equal(5, ((Probe[])UnityEngine.Object.FindObjectsOfType(typeof(Probe))).Length);
    }

    [Fact]
    public void PrefabsBuildTemplatesThatInstantiateMakesLive()
    {
        string root = Path.Combine(Path.GetTempPath(), "engine-tests-" + Guid.NewGuid());
        Directory.CreateDirectory(Path.Combine(root, "P"));
        File.WriteAllText(Path.Combine(root, "P", "thing.prefab"), @"{ ""name"": ""Thing"", ""tag"": ""Player"", ""layer"": ""Tiles"",
          ""components"": [ { ""type"": ""EngineTests+Probe"", ""fields"": { ""secret"": 3, ""mood"": ""Angry"", ""inner"": { ""n"": 2 },
              ""logo"": ""UI/logo"", ""child"": { ""ref"": ""Kid"" }, ""list"": [ { ""ref"": ""Kid"" } ] } } ],
          ""children"": [ { ""name"": ""Kid"", ""position"": [1, 0, 2], ""components"": [ { ""type"": ""EngineTests+Probe"" } ] } ] }");
        Engine.ResourcesRoot = root;
        try
        {
            var template = (GameObject)Resources.Load("P/thing");
            Assert.Same(template, Resources.Load("P/thing", typeof(GameObject)));
            Assert.Null(GameObject.Find("Thing"));
            Assert.Equal("", template.GetComponent<Probe>().log);
            var live = (GameObject)UnityEngine.Object.Instantiate(template);
            Probe p = live.GetComponent<Probe>();
            Assert.Equal((3, Mood.Angry, 2, "UI/logo", "A"), (p.Secret, p.mood, p.inner.n, p.logo.name, p.log));
            Assert.Same(live.transform.Find("Kid").GetComponent<Probe>(), p.list[0]);
            Assert.Equal(new Vector3(1, 0, 2), p.child.transform.position);
            Assert.Equal(8, live.layer);
            Assert.Same(live, GameObject.FindWithTag("Player"));
        }
        finally { Engine.ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources"); Directory.Delete(root, true); }
    }

    [Fact]
    public void TriggersNeedARigidbodyOnOneSide()
    {
        Probe tile = Make("tile");
        tile.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        Probe hero = Make("hero");
        hero.gameObject.AddComponent<BoxCollider>();
        Engine.Frame();
        Assert.DoesNotContain("E", hero.log);
        hero.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        Engine.Frame();
        hero.transform.position = new Vector3(3, 0, 0);
        Engine.Frame();
        Assert.Equal(("ASEX", "ASEX"), (hero.log, tile.log));
    }

    [Fact]
    public void LoadLevelHappensAtTheEndOfTheFrameAndKeepsDontDestroyOnLoad()
    {
        Engine.RegisterScene("One", () => Make("inOne"));
        Engine.RegisterScene("Two", () => Make("inTwo"));
        Engine.LoadScene("One");
        Probe kept = Make("kept");
        UnityEngine.Object.DontDestroyOnLoad(kept);
        GameObject old = GameObject.Find("inOne");
        Application.LoadLevel("Two");
        Assert.True(old);
        Engine.Frame();
        Assert.True(old == null);
        Assert.True(kept);
        Assert.Equal("Two", Application.loadedLevelName);
        Assert.NotNull(GameObject.Find("inTwo"));
    }
}
