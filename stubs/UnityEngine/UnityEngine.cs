// A plain stand-in of the Unity engine, not Unity itself: only what this project's scripts and its example call,
// so that the scripts build and run here. Nothing is drawn or played; a host builds the scene in code and drives
// the player loop (PlayerLoop.RunUntil), which calls Awake, Start and Update, runs coroutines and invokes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Object
    {
        internal static readonly List<Object> all = new List<Object>();
        public string name;

        public Object() { all.Add(this); }

        /// <summary>
        /// Returns every Object created since the last reset, including inactive GameObjects and
        /// assets such as sprites; Unity's FindObjectsOfType skips inactive objects and assets.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object => all.OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();
        public bool active = true;

        public GameObject(string name) { this.name = name; }

        public bool activeSelf => active;
        public void SetActive(bool value) { active = value; }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.name = name;
            component.gameObject = this;
            components.Add(component);
            // In this stub Awake runs here even when the GameObject is inactive; Unity calls Awake
            // on an inactive GameObject only once it is activated.
            if (component is MonoBehaviour behaviour) PlayerLoop.Add(behaviour);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
    }

    public class MonoBehaviour : Component
    {
        /// <summary>
        /// In this stub the coroutine is not tied to this behaviour and keeps running while its
        /// GameObject is hidden, whereas Unity stops a behaviour's coroutines when its GameObject
        /// is deactivated.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) => PlayerLoop.Start(routine);
        public void Invoke(string methodName, float time) => PlayerLoop.Schedule(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => PlayerLoop.Schedule(this, methodName, time, repeatRate);
        public void CancelInvoke(string methodName) => PlayerLoop.Cancel(this, methodName);
        public bool IsInvoking(string methodName) => PlayerLoop.IsInvoking(this, methodName);
    }

    /// <summary>Unity's player loop, driven by the host through RunUntil: one call of Frame is one frame.</summary>
    public static class PlayerLoop
    {
        sealed class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public double due;
            public float rate;
            public bool cancelled;
        }

        const int FrameMilliseconds = 10;
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static double Now => clock.Elapsed.TotalSeconds;

        /// <summary>Unloads the scene: every object, coroutine and invoke is gone, and Application.Quit undone.</summary>
        public static void Reset()
        {
            Object.all.Clear();
            behaviours.Clear();
            started.Clear();
            coroutines.Clear();
            invocations.Clear();
            Application.QuitCalled = false;
        }

        /// <summary>Runs frames until done() holds, Application.Quit was called, or the seconds are over.</summary>
        public static bool RunUntil(Func<bool> done, float seconds)
        {
            double end = Now + seconds;
            while (!done() && !Application.QuitCalled && Now < end)
            {
                Frame();
                Thread.Sleep(FrameMilliseconds);
            }
            return done();
        }

        static void Frame()
        {
            foreach (var behaviour in behaviours.ToArray())
            {
                if (!behaviour.gameObject.active) continue;
                if (started.Add(behaviour)) Call(behaviour, "Start");
                Call(behaviour, "Update");
            }
            foreach (var invocation in invocations.ToArray())
            {
                if (invocation.cancelled || invocation.due > Now) continue;
                if (invocation.rate < 0) invocations.Remove(invocation);
                else invocation.due += invocation.rate;
                Call(invocation.target, invocation.method);
            }
            foreach (var coroutine in coroutines.ToArray())
            {
                if (!(coroutine.routine.Current is WWW www && !www.isDone)) Step(coroutine);
            }
        }

        internal static void Add(MonoBehaviour behaviour)
        {
            behaviours.Add(behaviour);
            Call(behaviour, "Awake");
        }

        internal static Coroutine Start(IEnumerator routine)
        {
            var coroutine = new Coroutine { routine = routine };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void Schedule(MonoBehaviour target, string method, float time, float rate)
        {
            invocations.Add(new Invocation { target = target, method = method, due = Now + time, rate = rate });
        }

        internal static void Cancel(MonoBehaviour target, string method)
        {
            foreach (var invocation in invocations.Where(i => i.target == target && i.method == method).ToList())
            {
                invocation.cancelled = true;
                invocations.Remove(invocation);
            }
        }

        internal static bool IsInvoking(MonoBehaviour target, string method) =>
            invocations.Any(i => i.target == target && i.method == method);

        // As in Unity, an exception ends only the coroutine or the call it comes from; it is printed.
        static void Step(Coroutine coroutine)
        {
            bool more = false;
            try { more = !Application.QuitCalled && coroutine.routine.MoveNext(); }
            catch (Exception e) { Console.Error.WriteLine(e); }
            if (!more) coroutines.Remove(coroutine);
        }

        static void Call(MonoBehaviour target, string method)
        {
            var found = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (found == null || Application.QuitCalled) return;
            try { found.Invoke(target, null); }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
        }
    }

    public static class Application
    {
        public static bool QuitCalled { get; internal set; }

        /// <summary>
        /// Only sets the flag, which stops the stub's loop from calling scripts and lets the host
        /// end; Unity's Application.Quit closes the player instead and is ignored in the Editor.
        /// </summary>
        public static void Quit() { QuitCalled = true; }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
    }

    /// <summary>A real HTTP request; a coroutine that yields it waits until it is done.</summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task<string> request;

        public WWW(string url) { request = Task.Run(() => Send(() => client.GetAsync(url))); }
        public WWW(string url, WWWForm form) { request = Task.Run(() => Send(() => client.PostAsync(url, new FormUrlEncodedContent(form.fields)))); }

        public bool isDone => request.IsCompleted;
        public string text => isDone ? request.Result : "";

        async Task<string> Send(Func<Task<HttpResponseMessage>> send)
        {
            try
            {
                var response = await send();
                return await response.Content.ReadAsStringAsync();
            }
            catch (HttpRequestException)
            {
                return "";
            }
        }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;

        // Nothing is played here.
        public void Play() { }
        public void Stop() { }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text = ""; }

    public class Button : Component { public bool interactable = true; }

    public class Image : Component { public Sprite sprite; }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component { public string text = ""; }
}
