// The start's hands and eyes: reads one typed line and does what it says.
//   Component.Method [arg]     clicks the button wired to that handler (Component[i].Method for the i-th one)
//   Component.field = text     types into an InputField (or a Text that shows typed text), sets a Toggle or a Slider
//   Component.field            prints what the field shows
//   key Tab                    presses a key
//   hold W / release W         holds a key down until it is released
//   wait SECONDS               runs that much game time
//   quit
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Keeps no state between lines. Program calls Run once per console line and advances one engine
/// frame after every line except quit.
/// </summary>
public class TypedInput
{
    /// <summary>
    /// Static and FlattenHierarchy let lines reach static members and public or protected statics
    /// declared on base types, as well as instance members.
    /// </summary>
    const BindingFlags Members = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
    /// <summary>
    /// The groups are: 1 type, 2 optional index, 3 member, 4 "=", 5 text to type, 6 click argument.
    /// For example, "SplashScreen.usernameLoginText = bob" fills groups 1, 3, 4 and 5.
    /// </summary>
    static readonly Regex Line = new Regex(@"^(\w+)(?:\[(\d+)\])?\.(\w+)(?:\s*(=)\s*(.*)|\s+(.+))?$");

    /// <summary>What the line shows ("" for nothing), or null to quit.</summary>
    public string Run(string line)
    {
        line = line.Trim();
        // Blank lines and "#" lines print nothing, but Program still runs a frame after them.
        if (line.Length == 0 || line.StartsWith("#")) return "";
        if (line == "quit") return null;
        // Splits into at most two words, so "wait 1.5" gives ["wait", "1.5"]. A bare "wait" falls
        // through to the regex, fails it and returns "?? wait".
        string[] words = line.Split(' ', 2);
        if (words[0] == "wait" && words.Length > 1)
        {
            if (!float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) return "?? " + line;
            Engine.Run(seconds);
            return "";
        }
        if (words[0] == "key" && words.Length > 1)
        {
            // Parsing ignores case, so "key tab" resolves to KeyCode.Tab.
            if (!Enum.TryParse(words[1], true, out KeyCode key)) return "?? " + line;
            Input.PressKey(key);
            return "";
        }
        if ((words[0] == "hold" || words[0] == "release") && words.Length > 1)
        {
            if (!Enum.TryParse(words[1], true, out KeyCode key)) return "?? " + line;
            Input.HoldKey(key, words[0] == "hold");
            return "";
        }
        Match m = Line.Match(line);
        if (!m.Success) return "?? " + line;
        Type type = FindType(m.Groups[1].Value);
        if (type == null) return "?? no " + m.Groups[1].Value;
        int index = m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : 0;
        string member = m.Groups[3].Value;
        // Counts components of the type in scene order. Asking for index 2 when only two exist
        // gives null.
        Component target = Engine.AllComponents(type).Skip(index).FirstOrDefault();
        try
        {
            // Any method with that name routes to Click, even when no component was found, because
            // Click can still fall back on wired buttons.
            if (type.GetMethods(Members).Any(x => x.Name == member))
                return Click(type, target, member, m.Groups[6].Success ? m.Groups[6].Value : null);
            MemberInfo field = (MemberInfo)type.GetField(member, Members) ?? type.GetProperty(member, Members);
            if (field == null) return "?? no " + type.Name + "." + member;
            // Static members are read with a null target, so they need no object in the scene.
            if (target == null && !IsStatic(field)) return "?? no " + type.Name + " in the scene";
            object value = field is FieldInfo f ? f.GetValue(target) : ((PropertyInfo)field).GetValue(target);
            return m.Groups[4].Success ? Type(value, m.Groups[5].Value) : Show(value);
        }
        catch (Exception e)
        {
            // Reflection wraps a handler's exception in TargetInvocationException. Taking
            // InnerException reports the handler's own message.
            return "!! " + (e.InnerException ?? e).Message;
        }
    }

    static bool IsStatic(MemberInfo member) => member is FieldInfo f ? f.IsStatic : ((PropertyInfo)member).GetGetMethod(true).IsStatic;

    /// <summary>
    /// Searches the DragonRaiser assembly first, so its types win a name clash. Assemblies that
    /// partly fail to load still give the types that did load. Only Components and static classes
    /// (abstract and sealed, such as Scenes) are accepted.
    /// </summary>
    static Type FindType(string name) =>
        AppDomain.CurrentDomain.GetAssemblies().OrderBy(a => a.GetName().Name == "DragonRaiser" ? 0 : 1)
            .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); } })
            .FirstOrDefault(t => t.Name == name && (typeof(Component).IsAssignableFrom(t) || t.IsAbstract && t.IsSealed));

    string Click(Type type, Component target, string method, string arg)
    {
        // Matches buttons on the exact type (not subclasses) and the method, and also on the
        // instance and the argument's string form when those are given.
        var wired = Scenes.buttons.Where(b => b.target != null && b.target.GetType() == type && b.method == method
            && (target == null || b.target == target) && (arg == null || Equals(b.arg?.ToString(), arg))).ToList();
        if (wired.Count > 0)
        {
            var w = wired.FirstOrDefault(b => b.button.gameObject.activeInHierarchy && b.button.interactable);
            // A default tuple has a null button, which means no match was both shown and
            // interactable.
            if (w.button == null) return "(the " + method + " button can't be clicked: " + (wired.Any(b => b.button.gameObject.activeInHierarchy) ? "disabled)" : "not shown)");
            w.button.onClick.Invoke();
            return "";
        }
        // With no wired button at all, the handler is called directly, but only on a shown object.
        if (target == null) return "?? no " + type.Name + " in the scene";
        if (!target.gameObject.activeInHierarchy) return "(" + type.Name + " is not shown)";
        // Picks the overload by parameter count: none without an argument, one with an argument.
        // If none fits, First throws, and the catch in Run reports "!!".
        MethodInfo mi = type.GetMethods(Members).First(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
        // Converts the typed text to the parameter's type using the invariant culture, so "3"
        // becomes the int 3.
        object[] args = arg == null ? null : new[] { Convert.ChangeType(arg, mi.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
        object r = mi.Invoke(target, args);
        // A returned IEnumerator would do nothing unless started, so it is run as a coroutine on
        // the target.
        if (r is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
        return "";
    }

    static string Type(object widget, string text)
    {
        if (widget is Component c && !c.gameObject.activeInHierarchy) return "(" + c.name + " is not shown)";
        switch (widget)
        {
            // Select makes the field the focused object, which Show reports as "[selected]".
            case InputField f: f.text = text; f.Select(); return "";
            case Text t: t.text = text; return "";
            // bool.Parse accepts "true" or "True". Any other text throws, and Run prints that as
            // "!!".
            case Toggle t: t.isOn = bool.Parse(text); return "";
            case Slider s: s.value = float.Parse(text, CultureInfo.InvariantCulture); return "";
            default: return "(not something a player can type into)";
        }
    }

    static string Show(object value)
    {
        switch (value)
        {
            case null: return "null";
            case string s: return s.Length == 0 ? "(empty)" : s;
            case Text t: return Show(t.text);
            case InputField f: return Show(f.text) + (EventSystem.current?.currentSelectedGameObject == f.gameObject ? " [selected]" : "");
            // A GameObject shows as whether it is currently visible, taking its parents into
            // account.
            case GameObject g: return g.activeInHierarchy.ToString();
            // A missing sprite tests false through Unity's object truth check.
            case Image img: return img.sprite ? img.sprite.name : "none";
            case Slider s: return s.value.ToString(CultureInfo.InvariantCulture);
            case Toggle t: return t.isOn.ToString();
            // Comes after InputField, Slider and Toggle, which are all Selectables, so only
            // buttons and similar widgets show their interactable state.
            case Selectable s: return s.interactable.ToString();
            // Comes after the string case, so text is not listed one character at a time. Each
            // element prints as "[i] value".
            case IEnumerable list:
                var lines = new List<string>();
                int i = 0;
                foreach (object e in list) lines.Add("[" + i++ + "] " + Show(e));
                return string.Join(Environment.NewLine, lines);
            case IFormattable n: return n.ToString(null, CultureInfo.InvariantCulture);
            default: return value.ToString();
        }
    }
}
