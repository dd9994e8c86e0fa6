// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI and TMPro): a plain stand-in with the
// members the plugin and the other stand-ins use. Nothing is rendered; the host example calls
// Awake, Update and OnDestroy by name, as Unity does.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GameObject
    {
        public string name;

        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
        }

        public void SetActive(bool value) => activeSelf = value;
    }

    public class Component
    {
        public GameObject gameObject { get; }

        public Component()
        {
            gameObject = new GameObject(GetType().Name);
        }
    }

    public class MonoBehaviour : Component
    {
    }

    /// <summary>
    /// The art is not here: each asset loads as a blank GameObject of the asked name.
    /// </summary>
    public class AssetBundle
    {
        public GameObject LoadAsset(string name) => new(name);
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> _listeners = new();

        public void AddListener(UnityAction call) => _listeners.Add(call);

        public void RemoveAllListeners() => _listeners.Clear();

        public void Invoke()
        {
            foreach (UnityAction call in _listeners.ToArray())
                call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public Events.UnityEvent onClick { get; } = new();
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.MonoBehaviour
    {
        public string text;
        public bool richText;
        public bool enableAutoSizing;
        public float fontSize;
        public float fontSizeMin;
        public float fontSizeMax;
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
