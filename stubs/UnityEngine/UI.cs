// A plain stand-in for the Unity engine's UI, events, event systems, scene management and audio
// mixer: state and bookkeeping only. CrossFadeAlpha tweens the CanvasRenderer alpha frame by frame;
// a dirty graphic rebuilds its mesh (OnPopulateMesh) once a frame, the mesh kept on its CanvasRenderer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(CanvasRenderer))]
    public class Graphic : MonoBehaviour
    {
        static readonly Material defaultMaterial = new Material((Shader)null) { name = "Default UI Material" };
        [NonSerialized] internal bool dirty = true;
        Color colorValue = Color.white;
        Material materialValue;

        public Color color { get { return colorValue; } set { colorValue = value; SetVerticesDirty(); } }

        public virtual Material material { get { return materialValue ?? defaultMaterial; } set { materialValue = value; SetVerticesDirty(); } }

        public virtual Texture mainTexture { get { return material.mainTexture; } }

        public CanvasRenderer canvasRenderer { get { return GetComponent<CanvasRenderer>(); } }

        public RectTransform rectTransform { get { return transform as RectTransform; } }

        /// <summary>
        /// This always reports a hit here. Unity's version returns false for an inactive or
        /// disabled graphic and also asks any raycast filter components on it.
        /// </summary>
        public virtual bool Raycast(Vector2 sp, Camera eventCamera) { return true; }

        public void SetVerticesDirty() { dirty = true; }

        /// <summary>
        /// The base mesh is left empty here. Unity's default fills a quad over the rect in the
        /// graphic's color.
        /// </summary>
        protected virtual void OnPopulateMesh(Mesh m) { m.Clear(); }

        internal void Rebuild()
        {
            dirty = false;
            var mesh = new Mesh();
            OnPopulateMesh(mesh);
            canvasRenderer.SetMesh(mesh);
        }

        /// <summary>Moves the CanvasRenderer alpha to alpha over duration seconds; on an inactive object at once.</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            StopCoroutine(fade);
            fade = null;
            if (!gameObject.activeInHierarchy || duration <= 0f)
            {
                canvasRenderer.SetAlpha(alpha);
                return;
            }
            fade = StartCoroutine(Fade(canvasRenderer.GetAlpha(), alpha, duration, ignoreTimeScale));
        }

        [NonSerialized] Coroutine fade;

        IEnumerator Fade(float from, float to, float duration, bool ignoreTimeScale)
        {
            for (float elapsed = 0f; elapsed < duration;)
            {
                elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
                canvasRenderer.SetAlpha(Mathf.Lerp(from, to, elapsed / duration));
                yield return null;
            }
            canvasRenderer.SetAlpha(to);
        }
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
    }

    public class Text : MaskableGraphic
    {
        string textValue = "";

        public string text { get { return textValue; } set { textValue = value ?? ""; SetVerticesDirty(); } }
    }

    public struct ColorBlock
    {
        public Color disabledColor;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public ColorBlock colors = new ColorBlock { disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f) };
        public Graphic targetGraphic;

        public Image image { get { return (targetGraphic ?? GetComponent<Graphic>()) as Image; } }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        /// <summary>
        /// Button has no click handling of its own here. In Unity, a pointer click or submit on an
        /// active, interactable button invokes onClick.
        /// </summary>
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke() { foreach (var call in listeners.ToArray()) call(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

        public void Invoke(T0 arg0) { foreach (var call in listeners.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public enum EventTriggerType { PointerClick }

    public class EventTrigger : MonoBehaviour
    {
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            foreach (var entry in triggers.Where(e => e.eventID == EventTriggerType.PointerClick).ToArray()) entry.callback.Invoke(eventData);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static string[] scenes = new string[0];
        static Scene active = new Scene { name = "", buildIndex = -1 };

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return active; }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName)
        {
            int index = Array.IndexOf(scenes, sceneName);
            if (index < 0) Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
            else LoadScene(index);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= scenes.Length) Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded.");
            else Host.LoadScene(sceneBuildIndex);
        }

        internal static void SetScenes(string[] names)
        {
            scenes = names;
            active = new Scene { name = names.Length > 0 ? names[0] : "", buildIndex = names.Length > 0 ? 0 : -1 };
        }

        internal static void Activate(int index)
        {
            active = new Scene { name = scenes[index], buildIndex = index };
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            SetScenes(new string[0]);
            sceneLoaded = null;
        }
    }
}

namespace UnityEngine.Audio
{
    /// <summary>Knows its snapshots by name and records the one last transitioned to.</summary>
    public class AudioMixer : Object
    {
        readonly List<AudioMixerSnapshot> snapshots = new List<AudioMixerSnapshot>();
        public AudioMixerSnapshot currentSnapshot;

        public AudioMixer(params string[] snapshotNames)
        {
            foreach (var snapshotName in snapshotNames) snapshots.Add(new AudioMixerSnapshot(this) { name = snapshotName });
        }

        public AudioMixerSnapshot FindSnapshot(string name) { return snapshots.FirstOrDefault(s => s.name == name); }
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixerGroup(AudioMixer mixer) { audioMixer = mixer; }

        public AudioMixer audioMixer { get; }
    }

    public class AudioMixerSnapshot : Object
    {
        internal AudioMixerSnapshot(AudioMixer mixer) { audioMixer = mixer; }

        public AudioMixer audioMixer { get; }

        /// <summary>
        /// The snapshot switches at once and timeToReach is ignored. Unity blends toward the
        /// snapshot over that many seconds.
        /// </summary>
        public void TransitionTo(float timeToReach) { audioMixer.currentSnapshot = this; }
    }
}
