// Stand-in for the Unity engine: time, input, the log, the application, resources, scenes, the web and analytics.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get { return Engine.frame * Engine.step; } }
        /// <summary>
        /// Every frame here lasts the same fixed step, so deltaTime always equals fixedDeltaTime,
        /// unlike Unity, where deltaTime is the measured length of the last frame.
        /// </summary>
        public static float deltaTime { get { return Engine.step; } }
        public static float fixedDeltaTime { get { return Engine.step; } }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, LeftShift,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> state = new HashSet<KeyCode>();
        static HashSet<KeyCode> now = new HashSet<KeyCode>(), last = new HashSet<KeyCode>();

        /// <summary>Host only: a key goes down or up from the next frame on.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down) state.Add(key);
            else state.Remove(key);
        }

        /// <summary>Host only: text typed into the focused input field.</summary>
        public static void Type(string text) { UI.InputField.Type(text); }

        internal static void BeginFrame() { now = new HashSet<KeyCode>(state); }
        internal static void EndFrame() { last = now; }

        public static bool GetKey(KeyCode key) { return now.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return now.Contains(key) && !last.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !now.Contains(key) && last.Contains(key); }

        public static bool anyKeyDown
        {
            get
            {
                foreach (KeyCode key in now)
                    if (!last.Contains(key)) return true;
                return false;
            }
        }

        /// <summary>
        /// Only the two axes below exist, read from fixed keys, unlike Unity, where axes come from
        /// the project's input settings and can also read joysticks.
        /// </summary>
        public static float GetAxisRaw(string axis)
        {
            if (axis == "Horizontal") return Axis(KeyCode.D, KeyCode.RightArrow, KeyCode.A, KeyCode.LeftArrow);
            if (axis == "Vertical") return Axis(KeyCode.W, KeyCode.UpArrow, KeyCode.S, KeyCode.DownArrow);
            throw new ArgumentException("Input Axis " + axis + " is not setup.");
        }

        static float Axis(KeyCode plus, KeyCode plusArrow, KeyCode minus, KeyCode minusArrow)
        {
            return (GetKey(plus) || GetKey(plusArrow) ? 1 : 0) - (GetKey(minus) || GetKey(minusArrow) ? 1 : 0);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Application
    {
        public static void Quit() { Engine.quit = true; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Host only: what Resources.Load(path) gives.</summary>
        public static void Register(string path, Object asset) { assets[path] = asset; }

        public static Object Load(string path) { return assets.TryGetValue(path, out Object asset) ? asset : null; }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    /// <summary>A real HTTP request through .NET's default proxy (the http_proxy setting), done before the next frame.</summary>
    public class WWW
    {
        public string text { get; private set; } = "";
        public string error { get; private set; }
        /// <summary>
        /// The request runs to its end inside the constructor, so isDone is true at once, unlike
        /// Unity, where WWW works in the background and isDone turns true later.
        /// </summary>
        public bool isDone { get { return true; } }

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            try
            {
                using HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(3) };
                HttpRequestMessage request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (form != null) request.Content = new FormUrlEncodedContent(form.fields);
                using HttpResponseMessage response = client.Send(request);
                string body = new StreamReader(response.Content.ReadAsStream()).ReadToEnd();
                if (response.IsSuccessStatusCode) text = body;
                else error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }
    }
}

namespace UnityEngine.Networking
{
    /// <summary>Unity's newer web requests; the scripts name this namespace and use WWW instead.</summary>
    public class UnityWebRequest { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        /// <summary>Host only: the builder that makes the scene of that name.</summary>
        public static void Register(string name, Action builder) { scenes[name] = builder; }

        public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }
    }
}

namespace UnityEngine.Analytics
{
    /// <summary>Stand-in for Unity's analytics service: nothing is sent.</summary>
    public class AnalyticsEventTracker : MonoBehaviour
    {
        public void TriggerEvent() { Debug.Log("Analytics: event sent (stand-in, nothing leaves this machine)"); }
    }
}
