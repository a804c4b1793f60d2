// Starts the game as Unity would: the scenes are registered, the main menu is loaded, and each line read from
// standard input is a command of the host (see README.md).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using CnControls;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // Scene 1 is the menu registered in Start. Reading ends at the end of input, so a piped
        // script of commands runs to its last line.
        Start(1);
        string line;
        while ((line = Console.ReadLine()) != null)
            Do(line);
    }

    /// <summary>
    /// Reset comes first, so a second call starts with no objects, prefs or elapsed time. LoadScene
    /// only records the index. The Frame call below builds the scene at its end, so Awake and
    /// OnEnable run there and Start waits for the next frame.
    /// </summary>
    public static void Start(int scene)
    {
        Engine.Reset();
        // Engine.Reset leaves CnInputManager untouched, so axes set by an earlier axis command are
        // zeroed here.
        CnInputManager.SetAxis("Horizontal", 0);
        CnInputManager.SetAxis("Vertical", 0);
        Engine.AddScene(1, Scenes.Menu);
        Engine.AddScene(2, Scenes.Level);
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    public static void Do(string line)
    {
        // Runs of spaces count as one separator, and a blank line returns before it is echoed.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        Console.WriteLine("> " + line);
        // A missing word, a bad number or an unknown name throws here and is printed after "? ".
        // Exceptions inside scripts are logged by Engine.Send instead.
        try
        {
            switch (words[0])
            {
                // Engine.Run counts whole frames of 0.02 s, so wait 1 runs 50 frames.
                case "wait": Engine.Run(Number(words[1])); break;
                case "click": Click(words[1], words.Length > 2 ? words[2] : null); break;
                case "select": EventSystem.current.currentSelectedGameObject = Find(words[1]); break;
                // Only the field changes, and no script is told of the new value.
                case "slide": Find(words[1]).GetComponent<Slider>().value = Number(words[2]); break;
                case "axis": CnInputManager.SetAxis(words[1], Number(words[2])); break;
                case "drag": Drag(Number(words[1])); break;
                // Enter and then Stay go to both objects with the given speed; part sends Exit
                // with speed 0.
                case "hit": Collide(Find(words[1]), Find(words[2]), Number(words[3]), "OnCollisionEnter", "OnCollisionStay"); break;
                case "part": Collide(Find(words[1]), Find(words[2]), 0, "OnCollisionExit"); break;
                case "enter": Trigger(Find(words[1]), Find(words[2]), "OnTriggerEnter"); break;
                case "stay": Trigger(Find(words[1]), Find(words[2]), "OnTriggerStay"); break;
                case "exit": Trigger(Find(words[1]), Find(words[2]), "OnTriggerExit"); break;
                // Only 1 means online; any other word sets NotReachable.
                case "online": Application.internetReachability = words[1] == "1" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; break;
                case "show": Show(Find(words[1])); break;
                case "prefs":
                    // Values print with the invariant culture, so floats use a dot whatever the
                    // machine's locale.
                    foreach (var pref in PlayerPrefs.All)
                        Console.WriteLine(pref.Key + " = " + Convert.ToString(pref.Value, CultureInfo.InvariantCulture));
                    break;
                default: Console.WriteLine("unknown command " + words[0]); break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("? " + e.Message);
        }
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>
    /// Destroyed objects are skipped, and an active object wins over inactive ones of the same
    /// name. Among equals the earliest created comes first, because OrderByDescending is stable.
    /// </summary>
    public static GameObject Find(string name) =>
        Engine.Objects.Where(o => o.name == name).OrderByDescending(o => o.activeInHierarchy).FirstOrDefault()
        ?? throw new ArgumentException("no object " + name);

    /// <summary>
    /// Returns scripts on active root objects and their active descendants, depth first. Scripts
    /// under an inactive object are left out.
    /// </summary>
    static MonoBehaviour[] Scripts() =>
        Engine.Objects.Where(o => o.transform.parent is null).SelectMany(o => o.GetComponentsInChildren<MonoBehaviour>()).ToArray();

    // a Button's On Click: the public method on the scene's active object that has it
    static void Click(string method, string argument)
    {
        // The predicate assigns found, so once FirstOrDefault stops, found holds the matched
        // script's method. DeclaredOnly ignores inherited methods.
        MethodInfo found = null;
        MonoBehaviour target = Scripts().FirstOrDefault(s =>
            (found = s.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)) != null)
            ?? throw new ArgumentException("no active object has " + method);
        // Every parameter receives the one argument converted to its type; for example "3" becomes
        // 3 for an int. With no argument, a value-type parameter throws InvalidCastException.
        Engine.Send(target, method, found.GetParameters()
            .Select(p => Convert.ChangeType(argument, p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
    }

    static void Drag(float dx)
    {
        // The casts below need this script to handle drag and end-drag too, or the cast throws and
        // Do prints it. The 0.2 s between them is 10 frames.
        MonoBehaviour panel = Scripts().First(s => s is IBeginDragHandler);
        PointerEventData data = new PointerEventData { delta = new Vector2(dx, 0) };
        ((IBeginDragHandler)panel).OnBeginDrag(data);
        ((IDragHandler)panel).OnDrag(data);
        Engine.Run(0.2f);
        ((IEndDragHandler)panel).OnEndDrag(data);
    }

    static Collider Body(GameObject g) => g.GetComponent<Collider>() ?? g.AddComponent<Collider>();

    static void Collide(GameObject a, GameObject b, float speed, params string[] messages)
    {
        foreach (string message in messages)
        {
            a.SendMessage(message, Contact(a, b, a.transform.position, speed));
            b.SendMessage(message, Contact(b, a, a.transform.position, speed));
        }
    }

    static Collision Contact(GameObject self, GameObject other, Vector3 point, float speed) => new Collision
    {
        gameObject = other,
        relativeVelocity = new Vector3(0, 0, speed),
        contacts = new[] { new ContactPoint { point = point, thisCollider = Body(self), otherCollider = Body(other) } }
    };

    static void Trigger(GameObject a, GameObject b, string message)
    {
        a.SendMessage(message, Body(b));
        b.SendMessage(message, Body(a));
    }

    static void Show(GameObject g)
    {
        Transform t = g.transform;
        string shown = g.name + (g.activeInHierarchy ? " active" : " inactive") + " position " + t.localPosition + " scale " + t.localScale + " rotation " + t.rotation;
        if (g.GetComponent<Text>() is Text text)
            shown += " text \"" + text.text + "\" colour " + text.color;
        if (g.GetComponent<Image>() is Image image)
            shown += " sprite " + (image.sprite ? image.sprite.name : "none") + " colour " + image.color + " enabled " + image.enabled;
        if (g.GetComponent<Slider>() is Slider slider)
            shown += " value " + slider.value.ToString(CultureInfo.InvariantCulture);
        if (g.GetComponent<ScrollRect>() is ScrollRect scroll)
            shown += " value " + scroll.horizontalNormalizedPosition.ToString(CultureInfo.InvariantCulture);
        Console.WriteLine(shown);
    }
}
