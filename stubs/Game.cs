// Stand-in for the game the plugin runs in: a plain stand-in with its start screen, its
// localization and its popup, holding only the members the plugin and the host example use.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start screen. Unity calls Awake once and Update every frame; plugins patch both.
/// </summary>
public class FejdStartup : MonoBehaviour
{
    private void Awake()
    {
    }

    private void Update()
    {
    }
}

public class Localization
{
    public static Localization instance { get; } = new();

    private readonly Dictionary<string, string> _words = new()
    {
        ["menu_yes"] = "Yes",
        ["menu_no"] = "No"
    };

    public void AddWord(string key, string value) => _words[key] = value;

    /// <summary>
    /// Gives the translation of a known $word, and any other text unchanged.
    /// </summary>
    public string Localize(string text) =>
        text.StartsWith("$") && _words.TryGetValue(text.Substring(1), out string word) ? word : text;
}

public delegate void PopupButtonCallback();

public abstract class PopupBase
{
}

public class YesNoPopup : PopupBase
{
    public readonly string header;
    public readonly string text;
    public readonly PopupButtonCallback yesCallback;
    public readonly PopupButtonCallback noCallback;
    public readonly bool localizeText;

    public YesNoPopup(string header, string text, PopupButtonCallback yesCallback, PopupButtonCallback noCallback,
        bool localizeText = true)
    {
        this.header = header;
        this.text = text;
        this.yesCallback = yesCallback;
        this.noCallback = noCallback;
        this.localizeText = localizeText;
    }
}

/// <summary>
/// The game's one popup window, made by the host with the start screen. It shows one popup at a
/// time.
/// </summary>
public class UnifiedPopup : MonoBehaviour
{
    private static UnifiedPopup instance;

    private Button buttonLeft = new();
    private Button buttonRight = new();
    private TextMeshProUGUI headerText = new();
    private TextMeshProUGUI bodyText = new();
    private TextMeshProUGUI buttonLeftText = new();
    private TextMeshProUGUI buttonRightText = new();

    public UnifiedPopup()
    {
        instance = this;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows a yes/no popup: the left button calls its yes callback and the right one its no
    /// callback.
    /// </summary>
    public static void Push(PopupBase popup)
    {
        YesNoPopup yesNo = (YesNoPopup)popup;
        Localization localization = Localization.instance;
        instance.headerText.text = yesNo.localizeText ? localization.Localize(yesNo.header) : yesNo.header;
        instance.bodyText.text = yesNo.localizeText ? localization.Localize(yesNo.text) : yesNo.text;
        instance.buttonLeftText.text = localization.Localize("$menu_yes");
        instance.buttonRightText.text = localization.Localize("$menu_no");
        instance.buttonLeft.onClick.RemoveAllListeners();
        instance.buttonLeft.onClick.AddListener(() => yesNo.yesCallback());
        instance.buttonRight.onClick.RemoveAllListeners();
        instance.buttonRight.onClick.AddListener(() => yesNo.noCallback());
        instance.buttonLeft.gameObject.SetActive(true);
        instance.buttonRight.gameObject.SetActive(true);
        instance.gameObject.SetActive(true);
    }

    public static void Pop() => instance.gameObject.SetActive(false);

    public static bool IsVisible() => instance != null && instance.gameObject.activeSelf;

    public static bool IsAvailable() => instance != null;
}
