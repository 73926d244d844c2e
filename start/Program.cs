// The start: plays Unity's part for the app. It starts the account server stand-in, builds the
// scene (PoserScene), runs its frames and reads one command a line from standard input.
using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using BestHTTP;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        AccountServer server = AccountServer.Start(int.Parse(Environment.GetEnvironmentVariable("POSER_SERVER_PORT") ?? "5080"));
        PoserScene.Build();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string result = PoserCommands.Run(line);
            if (result != null)
                Console.WriteLine(result);
        }
        server.Stop();
    }
}

/// <summary>
/// The typed commands: OBJECT METHOD [ARG], set OBJECT FIELD VALUE, frame [N|wait], key KEY,
/// screen W H, show OBJECT. Each command is followed by one frame, as the engine never stops.
/// </summary>
public static class PoserCommands
{
    const BindingFlags instanceField = BindingFlags.Instance | BindingFlags.Public;

    // Public members of the first commit that the app calls only behind its purchase check.
    static readonly string[] refused = { "ForcedUpdate" };

    public static string Run(string _line)
    {
        string[] words = _line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return null;
        string result = null;
        int frames = 1;
        try
        {
            switch (words[0])
            {
                case "frame":
                    if (words.Length > 1 && words[1] == "wait")
                        WaitForServer();
                    else
                        frames = words.Length > 1 ? int.Parse(words[1]) : 1;
                    break;
                case "key": Host.PressKey(Enum.Parse<KeyCode>(words[1])); break;
                case "screen": Host.SetScreen(int.Parse(words[1]), int.Parse(words[2])); break;
                case "show": result = Show(Find(words[1]).transform, string.Empty); break;
                case "set":
                    // Instance fields only, as a slider or a text box sets them.
                    string[] fieldWords = words[2].Split(' ', 2);
                    Component owner = Find(words[1]).GetComponents<Component>().FirstOrDefault(c => c.GetType().GetField(fieldWords[0], instanceField) != null);
                    if (owner == null)
                        throw new ArgumentException("no field " + fieldWords[0] + " on " + words[1]);
                    FieldInfo field = owner.GetType().GetField(fieldWords[0], instanceField);
                    Host.Invoke(() => field.SetValue(owner, Parse(fieldWords.Length > 1 ? fieldWords[1] : string.Empty, field.FieldType)));
                    break;
                default: result = Call(Find(words[0]), words[1], words.Length > 2 ? words[2] : null); break;
            }
        }
        catch (Exception e)
        {
            result = "error: " + (e is TargetInvocationException ? e.InnerException : e).Message;
        }
        for (int i = 0; i < frames; i++)
        {
            Host.Frame();
            System.Threading.Thread.Sleep(5);
        }
        return result;
    }

    /// <summary>
    /// Runs frames until the account server's pending answers have been handled, at most 10 s.
    /// </summary>
    static void WaitForServer()
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (HTTPManager.PendingRequests > 0 && watch.ElapsedMilliseconds < 10000)
        {
            Host.Frame();
            System.Threading.Thread.Sleep(5);
        }
    }

    /// <summary>
    /// Calls a public method of a component on the object, as a button click does; a comma list
    /// fills a method of several parameters, missing ones take their defaults.
    /// </summary>
    static string Call(GameObject _target, string _method, string _arg)
    {
        if (refused.Contains(_method))
            return "error: " + _method + " is not reached by a touch";
        foreach (Component c in _target.GetComponents<Component>())
        {
            foreach (MethodInfo m in c.GetType().GetMethods().Where(m => m.Name == _method))
            {
                ParameterInfo[] ps = m.GetParameters();
                string[] args = _arg == null ? new string[0] : ps.Length > 1 ? _arg.Split(',') : new[] { _arg };
                if (args.Length > ps.Length || ps.Skip(args.Length).Any(p => !p.HasDefaultValue))
                    continue;
                object[] values = ps.Select((p, i) => i < args.Length ? Parse(args[i].Trim(), p.ParameterType) : p.DefaultValue).ToArray();
                object ret = null;
                Host.Invoke(() => ret = m.Invoke(c, values));
                return m.ReturnType == typeof(void) ? null : Format(ret);
            }
        }
        return "error: no method " + _method + " on " + _target.name;
    }

    static object Parse(string _text, Type _type)
    {
        if (_type == typeof(string))
            return _text;
        if (_type.IsEnum)
            return Enum.Parse(_type, _text);
        if (_type == typeof(Vector3))
        {
            float[] v = _text.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
            return new Vector3(v[0], v[1], v[2]);
        }
        // No art is shipped: a material is a new one of that name.
        if (_type == typeof(Material))
            return new Material((Shader)null) { name = _text };
        if (_type == typeof(GameObject))
            return Find(_text);
        if (typeof(Component).IsAssignableFrom(_type))
            return Find(_text).GetComponent(_type);
        if (_type.IsArray)
        {
            string[] items = _text.Split(',');
            Array array = Array.CreateInstance(_type.GetElementType(), items.Length);
            for (int i = 0; i < items.Length; i++)
                array.SetValue(Parse(items[i].Trim(), _type.GetElementType()), i);
            return array;
        }
        if (typeof(IList).IsAssignableFrom(_type))
        {
            IList list = (IList)Activator.CreateInstance(_type);
            foreach (string item in _text.Split(','))
                list.Add(Parse(item.Trim(), _type.GetGenericArguments()[0]));
            return list;
        }
        return Convert.ChangeType(_text, _type, CultureInfo.InvariantCulture);
    }

    static string Format(object _value)
    {
        if (_value is string || !(_value is IEnumerable))
            return _value == null ? "null" : _value.ToString();
        return string.Join(",", ((IEnumerable)_value).Cast<object>());
    }

    /// <summary>
    /// An object of the scene, searched through inactive objects too, in tree order: NAME#N is
    /// the N-th object of that name, a plain name the first.
    /// </summary>
    public static GameObject Find(string _name)
    {
        string[] parts = _name.Split('#');
        int n = parts.Length > 1 ? int.Parse(parts[1]) : 1;
        foreach (GameObject root in Host.Roots)
        {
            Transform found = Find(root.transform, parts[0], ref n);
            if (found != null)
                return found.gameObject;
        }
        throw new ArgumentException("no object " + _name);
    }

    static Transform Find(Transform _parent, string _name, ref int _n)
    {
        if (_parent.name == _name && --_n == 0)
            return _parent;
        for (int i = 0; i < _parent.childCount; i++)
        {
            Transform found = Find(_parent.GetChild(i), _name, ref _n);
            if (found != null)
                return found;
        }
        return null;
    }

    /// <summary>
    /// The object's tree: inactive objects marked (off), label texts in quotes, sprite names in [].
    /// </summary>
    static string Show(Transform _t, string _indent)
    {
        StringBuilder sb = new StringBuilder(_indent + _t.name + (_t.gameObject.activeSelf ? string.Empty : " (off)"));
        UILabel label = _t.GetComponent<UILabel>();
        if (label != null)
            sb.Append(" \"" + label.text + "\"");
        UISprite sprite = _t.GetComponent<UISprite>();
        if (sprite != null)
            sb.Append(" [" + sprite.spriteName + "]");
        for (int i = 0; i < _t.childCount; i++)
            sb.Append("\n" + Show(_t.GetChild(i), _indent + "  "));
        return sb.ToString();
    }
}
