// Plays Unity's part: builds the scenes and wires the scripts' fields as a scene file would, and turns
// typed lines into the player's clicks, typing, keys and passing time, then tells what the player sees.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using NorlaRen.API;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Each Host installs its own Build as the scene loader and clears the quit flag. The engine state
/// it drives is static, so the newest Host builds every scene.
/// </summary>
public class Host
{
    // The scripts each scene holds; menu and game are the game's own scenes, not in this code, and load empty.
    static readonly Dictionary<String, Type[]> scenes = new Dictionary<String, Type[]>
    {
        ["NorlaRenLoader"] = new[] { typeof(ControlOnStart), typeof(PrivacyPolicy), typeof(FunnyInputControl) },
        ["NorlaRenLogin"] = new[] { typeof(Login), typeof(FunnyInputControl) },
        ["NorlaRenRegister"] = new[] { typeof(Register), typeof(FunnyInputControl) },
    };

    /// <summary>
    /// Collects the lines of one Run; it is cleared at the start and returned at the end.
    /// </summary>
    readonly StringBuilder output = new StringBuilder();
    /// <summary>
    /// Objects made by the add command in the current scene. Only these are reported by scale, and
    /// Build empties the set on every scene load.
    /// </summary>
    readonly HashSet<GameObject> added = new HashSet<GameObject>();
    /// <summary>
    /// Passed to Api methods that take a MonoBehaviour. It is made on the first api call and again
    /// after a scene change has destroyed it.
    /// </summary>
    MonoBehaviour game;

    public Host()
    {
        SceneManager.loader = Build;
        Application.hasQuit = false;
    }

    // Runs one command, then the frames that are due, and returns what the player sees.
    public String Run(String line)
    {
        output.Clear();
        // At most three parts, so the text keeps its spaces: "type usernameField a b" gives name
        // usernameField and rest "a b".
        String[] words = line.Trim().Split(' ', 3);
        String name = words.Length > 1 ? words[1] : "";
        String rest = words.Length > 2 ? words[2] : "";
        try
        {
            switch (words[0])
            {
                // LoadScene only marks the scene pending; the frames run at the end of this try
                // build it.
                case "scene": SceneManager.LoadScene(name); break;
                case "type": Scene().First(o => o.name == name).GetComponent<InputField>().text = rest; break;
                case "click": Click(name, rest); break;
                case "add": Add(name, rest); break;
                // The last frame clears pressed, so GetKeyDown sees the key for a single frame.
                case "key": Input.pressed = Enum.Parse<KeyCode>(name); break;
                case "wait": Engine.Run(Double.Parse(name, CultureInfo.InvariantCulture)); break;
                case "platform": Application.platform = Enum.Parse<RuntimePlatform>(name); break;
                case "api": CallApi(name, rest); break;
                default: Print("commands: scene NAME, type FIELD TEXT, click METHOD [ARG], add SCRIPT [FIELD=VALUE], key KEY, wait SECONDS, platform NAME, api METHOD [ARG]"); break;
            }
            // No time passes, but ten frames run. OnEnable, Start, zero-delay timers, next-frame
            // coroutine steps and a pending scene load all happen before the report.
            Engine.Run(0);
        }
        catch (Exception exception)
        {
            // Methods called through reflection wrap the script's own exception in a
            // TargetInvocationException; the inner message is the one shown.
            Print("error: " + (exception.InnerException ?? exception).Message);
        }
        Report();
        return output.ToString();
    }

    /// <summary>
    /// Builds one object per script, then one object per public field the script type itself
    /// declares. A GameObject field gets that object, hidden. Any other field gets a new component
    /// of the field's type, so field types must be GameObject or a Component with a parameterless
    /// constructor.
    /// </summary>
    void Build(String scene)
    {
        added.Clear();
        if (!scenes.TryGetValue(scene, out Type[] scripts))
        {
            return;
        }
        foreach (Type type in scripts)
        {
            Component script = new GameObject(type.Name).AddComponent(type);
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                GameObject part = new GameObject(field.Name);
                part.SetActive(field.FieldType != typeof(GameObject));
                field.SetValue(script, field.FieldType == typeof(GameObject) ? part : part.AddComponent(field.FieldType));
            }
        }
    }

    /// <summary>
    /// Destroyed objects stay in Engine.objects until the next scene change, so they and hidden
    /// ones are filtered out here.
    /// </summary>
    IEnumerable<GameObject> Scene()
    {
        return Engine.objects.Where(o => o.activeSelf && !o.destroyed);
    }

    // The button wired to that public method of a script in the scene: METHOD or Script.METHOD.
    void Click(String name, String arg)
    {
        String[] parts = name.Split('.');
        // Takes the first component, in object order, that has a public method of that name,
        // limited to the named script type when one is given.
        var (script, method) = Scene().SelectMany(o => o.components).Select(c => (c, method: c.GetType().GetMethod(parts.Last())))
            .First(pair => pair.method != null && (parts.Length == 1 || pair.c.GetType().Name == parts[0]));
        Call(script, method, arg);
    }

    void Add(String script, String setting)
    {
        // Looks the type up by full name in the assembly that holds Login, throwing if it is
        // absent.
        Type type = typeof(Login).Assembly.GetType(script, true);
        GameObject gameObject = new GameObject(script);
        gameObject.SetActive(false);
        Component component = gameObject.AddComponent(type);
        // Four sprites named blank0 to blank3, so picking sprite n reports "sprite blankn".
        if (component is ColorBallScript ball)
        {
            gameObject.AddComponent<SpriteRenderer>();
            ball.sprites = Enumerable.Range(0, 4).Select(i => new Sprite { name = "blank" + i }).ToArray();
        }
        // Only one FIELD=VALUE is read and converted to the field's type: onlyHide=true becomes
        // the Boolean true.
        if (setting.Contains('='))
        {
            FieldInfo field = type.GetField(setting.Split('=')[0]);
            field.SetValue(component, Convert.ChangeType(setting.Split('=')[1], field.FieldType, CultureInfo.InvariantCulture));
        }
        added.Add(gameObject);
        gameObject.SetActive(true);
    }

    // A call that the game's own scenes make on Api.Instance.
    void CallApi(String name, String arg)
    {
        if (game == null || game.gameObject.destroyed)
        {
            game = new GameObject("game").AddComponent<MonoBehaviour>();
        }
        MethodInfo method = typeof(Api).GetMethod(name);
        object value = Call(Api.Instance, method, arg);
        if (method.ReturnType != typeof(void))
        {
            Print(name + ": " + value);
        }
    }

    object Call(object target, MethodInfo method, String arg)
    {
        Action<String, String> callback = (error, result) => Print(error != null ? "error: " + error : "result: " + result);
        // Arguments go by parameter type. An int is parsed from arg, MonoBehaviour gets game, the
        // callback type gets the printing callback, and anything else gets arg. So "UploadScore 5"
        // passes 5 and the callback.
        object[] args = method.GetParameters().Select(p => p.ParameterType == typeof(int) ? Int32.Parse(arg)
            : p.ParameterType == typeof(MonoBehaviour) ? game : p.ParameterType == typeof(Action<String, String>) ? callback : (object)arg).ToArray();
        return method.Invoke(target, args);
    }

    void Report()
    {
        Application.openedURLs.ForEach(url => Print("URL opened: " + url));
        Application.openedURLs.Clear();
        Print("[" + SceneManager.current + "]");
        foreach (GameObject gameObject in Engine.objects)
        {
            String state = Describe(gameObject);
            if (state != null)
            {
                Print("  " + gameObject.name + ": " + state);
            }
        }
        if (Application.hasQuit)
        {
            Print("quit");
        }
    }

    /// <summary>
    /// Checks in order: destroyed or hidden, then a Text's text (nothing if empty). Next, an object
    /// with only its Transform, such as a wired GameObject field, shows as "shown". Then a
    /// renderer's sprite, then the scale of added objects.
    /// </summary>
    String Describe(GameObject gameObject)
    {
        if (gameObject.destroyed || !gameObject.activeSelf)
        {
            return gameObject.destroyed ? "destroyed" : "hidden";
        }
        Text text = gameObject.GetComponent<Text>();
        SpriteRenderer renderer = gameObject.GetComponent<SpriteRenderer>();
        if (text != null)
        {
            return text.text == "" ? null : text.text;
        }
        if (gameObject.components.Count == 1)
        {
            return "shown";
        }
        if (renderer != null)
        {
            return "sprite " + (renderer.sprite?.name ?? "none");
        }
        return added.Contains(gameObject) ? "scale " + gameObject.transform.localScale : null;
    }

    void Print(String line)
    {
        output.AppendLine(line);
    }
}
