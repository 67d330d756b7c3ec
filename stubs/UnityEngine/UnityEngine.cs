// Stand-in for the Unity engine, which can't run here: only the members that the scripts in src/ and the host in
// example/ call, each doing its work by Unity's rules (../shared/GAME.md). Not Unity's code. The host drives it with
// SceneManager.sceneBuilder, MonoBehaviour.RunFrame and Input.Press.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class SerializeField : Attribute { }
    public class TextAreaAttribute : Attribute { public TextAreaAttribute(int minLines, int maxLines) { } }
    public class CreateAssetMenuAttribute : Attribute { }
    public class ScriptableObject { }
    public class AudioClip { public string name; }
    public enum KeyCode { Q = 113 }

    public class AudioSource
    {
        // No sound device here: shows which clip it was asked to play.
        public void PlayOneShot(AudioClip clip, float volumeScale) { Console.WriteLine("(plays " + clip.name + ")"); }
    }

    public static class Random
    {
        public static int Range(int minInclusive, int maxExclusive) { return System.Random.Shared.Next(minInclusive, maxExclusive); }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        internal static float time;
        internal static int frameCount;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        // The host presses a key; it is down during the next frame.
        public static void Press(KeyCode key) { down.Add(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        internal static void EndFrame() { down.Clear(); }
    }

    public static class Application
    {
        public static bool isPlaying { get; private set; } = true;
        public static void Quit() { isPlaying = false; }
    }

    public class GameObject
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public GameObject() { scene.Add(this); }
        public void SetActive(bool value) { activeSelf = value; }
        /// <summary>
        /// An undefined tag gives an empty array here; Unity throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) { return scene.Where(o => o.activeSelf && o.tag == tag).ToArray(); }
        public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
    }

    public class MonoBehaviour
    {
        // A coroutine waiting to resume, or an Invoke waiting to call its method: not before the next frame nor scaled time 'at'.
        internal record Wait(MonoBehaviour owner, int frame, float at, IEnumerator routine, string method);
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Wait> waits = new List<Wait>();
        bool started;

        public MonoBehaviour() { behaviours.Add(this); }

        object Call(string method)
        {
            return GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
        }

        public void StartCoroutine(string methodName) { StartCoroutine((IEnumerator)Call(methodName)); }

        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                waits.Add(new Wait(this, Time.frameCount, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0), routine, null));
            }
        }

        public void Invoke(string methodName, float time) { waits.Add(new Wait(this, Time.frameCount, Time.time + time, null, methodName)); }

        /// <summary>
        /// The object is removed at once; Unity destroys it after the current Update loop.
        /// </summary>
        public static void Destroy(GameObject obj) { GameObject.scene.Remove(obj); }

        // One frame of 'seconds' real time: Start before the first Update, Update, then the coroutines and invokes that are due.
        public static void RunFrame(float seconds)
        {
            Time.frameCount++;
            // Unity clamps deltaTime to Time.maximumDeltaTime; this stub never does.
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (var behaviour in behaviours.ToArray())
            {
                if (!behaviours.Contains(behaviour)) continue;
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    if (behaviour.Call("Start") is IEnumerator routine) behaviour.StartCoroutine(routine);
                }
                behaviour.Call("Update");
            }
            Input.EndFrame();
            foreach (var wait in waits.ToArray())
            {
                if (wait.frame < Time.frameCount && wait.at <= Time.time && waits.Remove(wait))
                {
                    if (wait.routine != null) wait.owner.StartCoroutine(wait.routine);
                    else wait.owner.Call(wait.method);
                }
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text { public string text = ""; }
    public class Image { public float fillAmount = 1f; }

    public class Button
    {
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            Action calls;
            public void AddListener(Action call) { calls += call; }
            public void RemoveAllListeners() { calls = null; }
            public void Invoke() { calls?.Invoke(); }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The host: builds the named scene's objects, and throws for a name it doesn't know.
        public static Action<string> sceneBuilder;

        public static void LoadScene(string sceneName)
        {
            // The scene is built at once, inside the call; Unity loads it at the next frame.
            MonoBehaviour.behaviours.Clear();
            MonoBehaviour.waits.Clear();
            GameObject.scene.Clear();
            sceneBuilder(sceneName);
        }
    }
}
