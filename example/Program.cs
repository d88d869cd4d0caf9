/*
 * Drives the game from a console. Main starts a world through Start and prints Status. It then
 * reads lines until input runs out or Application.quitRequested is set, passes each line to
 * Execute, and prints either the reply or the error message. Execute splits a line into words and
 * dispatches on the first one. Press, Send and Show find their targets through UIReferenceManager,
 * Find and Engine.Objects. Show and Status build text reports; Show reads any component's fields
 * and properties by reflection and formats them through Value. PlayerPrefs are saved once, after
 * the loop ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// The start: does the engine's part around the game scripts. It loads the MainMenu scene, then
/// reads typed commands, one a line, and runs the player loop for them.
/// </summary>
public static class Host
{
    public static void Main(string[] args)
    {
        // The world is online only when one argument equals "--online" exactly; any other argument
        // is ignored.
        Start(args.Contains("--online"));
        Console.WriteLine(Status());
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            // A failing command does not end the loop. For example, "axis" alone throws on the
            // missing second word, and the message is printed. Exceptions thrown inside a method
            // called by Send arrive wrapped, so the inner exception's message is the one shown.
            try { Console.WriteLine(Execute(line)); }
            catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); }
        }
        PlayerPrefs.Save();
    }

    /// <summary>A new world in the MainMenu scene; online, the lobby then joins the GamePlay level.</summary>
    public static void Start(bool online)
    {
        // The mode flags and the current player are reset before any scene loads, so a second
        // Start does not inherit the online state of the first.
        Engine.Reset();
        GameManager.currentMode = GameManager.GameMode.OFFLINE;
        Constants.isOnline = false;
        Constants.CurrentPlayer = null;
        Scenes.Register();
        Engine.LoadScene(Constants.MainMenu);
        Engine.Step();
        if (online)
        {
            GameManager.currentMode = GameManager.GameMode.ONLINE;
            Constants.isOnline = true;
            Constants.userName = "Player1";
            // The flags are switched to online before LoadLevel(1) because Scenes.Level reads
            // GameManager.currentMode while it builds, and it adds the online player setup and the
            // Lobby only in that mode.
            SingletonForScripts<GameManager>.Instance.LoadLevel(1);
            Engine.Run(Engine.LoadTime + 0.04f);
        }
    }

    public static string Execute(string line)
    {
        // Splits on spaces and drops empty entries, so "axis  Horizontal 1" gives three words. A
        // blank line returns an empty reply.
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return "";
        // Arguments are read by position without count checks. A missing word throws
        // IndexOutOfRangeException, which Main prints as an error.
        switch (words[0])
        {
            case "axis":
                // Numbers parse with the invariant culture, so "0.5" means one half in any locale.
                // No engine step is taken for an axis change.
                CrossPlatformInputManager.SetAxis(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
                return "axis " + words[1] + " = " + words[2];
            case "press":
                return Press(words[1]);
            case "key":
                // Enum.Parse here is case-sensitive: "key Escape" parses, while "key escape"
                // throws.
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                Engine.Step();
                return "key " + words[1];
            case "send":
                return Send(words[1], words[2], words.Skip(3).ToArray());
            case "show":
                // The remaining words are rejoined with single spaces, so names that contain a
                // space, such as "Main Camera", can be shown.
                return Show(string.Join(" ", words.Skip(1)));
            case "load":
                SingletonForScripts<GameManager>.Instance.OnHomeButtonPress(int.Parse(words[1]));
                Engine.Step();
                // If a scene is still loading after one step, the reply says so, and a later wait
                // command lets the load continue.
                return Engine.LoadingScene != null ? "loading " + Engine.LoadingScene + " (wait to finish)" : "loaded " + Application.loadedLevelName;
            case "wait":
                // The seconds are parsed with the invariant culture and passed to Engine.Run, so
                // "wait 2.5" runs for 2.5.
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                return "waited " + words[1] + " s";
            case "status":
                return Status();
            case "quit":
                Application.Quit();
                return "bye";
        }
        return "unknown command " + words[0];
    }

    public static Controller Player()
    {
        // Online, several objects carry the Player tag, the remote wolf included, so the object
        // stored in Constants.CurrentPlayer by Scenes.Level is used. Offline, an object tagged
        // Player is looked up instead.
        GameObject player = GameManager.currentMode == GameManager.GameMode.ONLINE ? Constants.CurrentPlayer : GameObject.FindWithTag("Player");
        // The implicit bool test on a UnityEngine.Object also treats a destroyed object as absent.
        // The method returns null when there is no player, as in MainMenu.
        return player ? player.GetComponent<Controller>() : null;
    }

    /// <summary>A HUD button, wired as the scene wires it.</summary>
    static string Press(string name)
    {
        // HUD buttons exist only in levels whose name starts with Constants.GamePlay. The checks
        // that follow return a reason for a button that is missing, inactive in the hierarchy or
        // not interactable, and only then is the button pressed.
        if (!Application.loadedLevelName.StartsWith(Constants.GamePlay))
            return "no HUD in " + Application.loadedLevelName;
        GameObject button = SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance(name);
        if (button == null)
            return "no button " + name;
        if (!button.activeInHierarchy)
            return name + " is hidden";
        if (!button.GetComponent<Button>().interactable)
            return name + " is locked";
        // Attack goes to Controller.AttackButtonPress. Eat and Drink become button-down events in
        // CrossPlatformInputManager. NightVision and CloseDenView call their managers. Every other
        // name goes to Controller.UIButtonPress.
        if (name == "Attack")
            Player().AttackButtonPress();
        else if (name == "Eat" || name == "Drink")
            CrossPlatformInputManager.SetButtonDown(name);
        else if (name == "NightVision")
            SingletonForScripts<EffectReferance>.Instance.ActiveNightVision();
        else if (name == "CloseDenView")
            GameObject.FindWithTag("LevelManager").GetComponent<LevelManager>().CloseDenView();
        else
            Player().UIButtonPress(name);
        Engine.Step();
        return "pressed " + name;
    }

    /// <summary>A button's wiring: a public method of the object found by name, else by tag.</summary>
    static string Send(string target, string method, string[] args)
    {
        // Only a test's own call can report a paid purchase; the billing stand-in never does.
        if (method == "PurchaseCompleted" && args.Length > 1)
            args[1] = "false";
        // After the purchase rule above, "send X PurchaseCompleted a b" calls the method with
        // ("a", "false").
        GameObject go = Find(target);
        if (go == null)
            return "no object " + target;
        // Components are tried in the order GetComponents returns them, with the GameObject itself
        // last. The first public method that matches both the name and the parameter count is
        // invoked, and then the search stops.
        foreach (object receiver in go.GetComponents<Component>().Cast<object>().Concat(new object[] { go }))
        {
            MethodInfo m = receiver.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
            if (m == null)
                continue;
            // Each word is converted to its parameter's type with Convert.ChangeType and the
            // invariant culture. For example, "3" becomes the int 3 and "true" becomes the bool
            // true.
            object result = m.Invoke(receiver, m.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
            // A method that returns an IEnumerator is started as a coroutine on its receiver, in
            // the way a button calling that method would start it.
            if (result is IEnumerator)
                ((MonoBehaviour)receiver).StartCoroutine((IEnumerator)result);
            Engine.Step();
            return "sent " + method + " to " + go.name;
        }
        return "no method " + method + " on " + target;
    }

    /// <summary>An object found by name (an active one first), else an active one by tag.</summary>
    static GameObject Find(string target)
    {
        // Lookup order is an active object with that name, then any object with that name, then an
        // active object with that tag. So an inactive button named "Eat" is still found by name,
        // while an inactive object matched only by tag is not.
        return Engine.Objects.FirstOrDefault(g => g.name == target && g.activeInHierarchy)
            ?? Engine.Objects.FirstOrDefault(g => g.name == target)
            ?? Engine.Objects.FirstOrDefault(g => g.tag == target && g.activeInHierarchy);
    }

    /// <summary>The editor's inspector: the object's place, children and texts, and its components' values.</summary>
    static string Show(string target)
    {
        GameObject go = Find(target);
        if (go == null)
            return "no object " + target;
        StringBuilder s = new StringBuilder();
        // "Under a hidden parent" marks an object that is switched on itself while an ancestor is
        // off.
        s.AppendLine(go.name + ", tag " + go.tag + ", active " + go.activeSelf + (go.activeSelf && !go.activeInHierarchy ? " (under a hidden parent)" : "")
            + ", at " + go.transform.position + " (local " + go.transform.localPosition + "), parent " + Value(go.transform.parent));
        s.AppendLine("children: " + string.Join(", ", Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i).gameObject)
            .Select(c => c.name + (c.activeSelf ? "" : " (inactive)"))));
        // Texts walks every descendant, inactive ones included, so the texts of hidden panels are
        // printed too.
        foreach (Text text in Texts(go.transform))
            s.AppendLine("text " + text.name + ": " + text.text);
        foreach (Component c in go.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            s.AppendLine(c.GetType().Name + ":");
            // Walks from the component's own type up to, but not including, MonoBehaviour,
            // Behaviour or Component. At each level it takes only the fields declared there, so
            // private fields of base classes such as Charactor's health are listed as well. Names
            // containing "<", which auto-property backing fields have, are skipped.
            for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => !f.Name.Contains("<")))
                    Member(s, f.Name, () => f.GetValue(c));
            // Public properties without index parameters are listed, except those declared on
            // Component or UnityEngine.Object, which leaves out members such as name, tag and
            // transform.
            foreach (PropertyInfo p in c.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .Where(p => p.GetIndexParameters().Length == 0 && p.DeclaringType != typeof(Component) && p.DeclaringType != typeof(UnityEngine.Object)))
                Member(s, p.Name, () => p.GetValue(c));
        }
        return s.ToString().TrimEnd();
    }

    static IEnumerable<Text> Texts(Transform t)
    {
        // Depth-first: the node's own Text components come first, then each child's subtree in
        // child order.
        return t.GetComponents<Text>().Concat(Enumerable.Range(0, t.childCount).SelectMany(i => Texts(t.GetChild(i))));
    }

    static void Member(StringBuilder s, string name, Func<object> read)
    {
        object v;
        // A getter that throws is skipped silently. A value that Value cannot format is also left
        // out, so the report holds only readable members.
        try { v = read(); }
        catch (Exception) { return; }
        string text = Value(v);
        if (text != null)
            s.AppendLine("  " + name + " = " + text);
    }

    /// <summary>A number, bool, string, enum or vector as it reads, an engine object by its name (a component with its type), lists and dictionaries item by item; null for anything else.</summary>
    static string Value(object v)
    {
        if (v == null)
            return "null";
        // A destroyed engine object fails UnityEngine.Object's bool test and reads "null". A
        // component reads as its object's name plus its type, for example "Wolf (Controller)".
        if (v is UnityEngine.Object)
            return !(UnityEngine.Object)v ? "null" : ((UnityEngine.Object)v).name + (v is Component ? " (" + v.GetType().Name + ")" : "");
        // Strings are matched before the IEnumerable case, so they print whole rather than
        // character by character. The invariant culture prints 1.5 as "1.5".
        if (v is string || v is bool || v is Enum || v is Vector2 || v is Vector3 || v.GetType().IsPrimitive)
            return Convert.ToString(v, CultureInfo.InvariantCulture);
        // Dictionaries are tested before plain IEnumerable because they are enumerable too.
        // Handling them first lets them print as {key: value} pairs.
        IDictionary map = v as IDictionary;
        if (map != null)
            return "{" + string.Join(", ", map.Keys.Cast<object>().Select(k => Value(k) + ": " + (Value(map[k]) ?? map[k].GetType().Name))) + "}";
        if (v is IEnumerable)
            return "[" + string.Join(", ", ((IEnumerable)v).Cast<object>().Select(i => Value(i) ?? i.GetType().Name)) + "]";
        return null;
    }

    public static string Status()
    {
        StringBuilder s = new StringBuilder();
        // Each of the later lines appears only when its object exists, so in MainMenu the report
        // holds little beyond this first line.
        s.AppendLine("scene " + Application.loadedLevelName + ", mode " + GameManager.currentMode + ", state " + SingletonForScripts<GameManager>.Instance.GetCurrentGameState()
            + ", time scale " + Time.timeScale.ToString(CultureInfo.InvariantCulture));
        Controller player = Player();
        if (player)
        {
            PlayerStatsSystem stats = player.GetComponent<PlayerStatsSystem>();
            // The heading is the y Euler angle rounded to whole degrees. Health is the current
            // value over the Health field. The animation is the last entry of the Animator's
            // triggers.
            s.AppendLine(string.Format(CultureInfo.InvariantCulture, "player {0} at {1} heading {2:F0}, health {3}/{4}{5}, stamina {6:F1}, hunger {7:F1}, thirst {8:F1}, animation {9}",
                player.name, player.transform.position, player.transform.eulerAngles.y, player.getHealth(), player.Health, player.IsDeath ? " (dead)" : "",
                stats.getCurrentStamina(), stats.CurrentHunger, stats.CurrentThirst, player.GetComponent<Animator>().triggers.LastOrDefault()));
        }
        GameObject level = GameObject.FindWithTag("LevelManager");
        // CurrentLevel is zero-based, so a stored value of 0 prints "level 1". The XP text is
        // added only when a LevelManager exists.
        s.AppendLine("level " + (UserPrefs.CurrentLevel + 1) + (level ? ", " + level.GetComponent<LevelManager>().XpText.text : "") + ", gems " + UserPrefs.Gems
            + ", stored food " + UserPrefs.StoredFood + ", clan " + UserPrefs.ActiveClanMembers + ", electric " + UserPrefs.ElectricAttack + ", power " + UserPrefs.PowerAttack);
        GameObject tutorial = GameObject.FindWithTag("TutorialManager");
        if (tutorial)
            s.AppendLine("tutorial step " + UserPrefs.CurrentTutorialNumber + ": " + tutorial.GetComponent<TutorialManager>().TutorialText.text);
        GameObject clock = GameObject.FindWithTag("UniStorm");
        if (clock)
            s.AppendLine("hour " + clock.GetComponent<UniStormMobileWeatherSystem_C>().Hour);
        GameObject hud = GameObject.FindWithTag("InGameHud");
        if (hud)
            s.AppendLine("buttons: " + string.Join(", ", Engine.Objects.Where(g => g.activeInHierarchy && g.GetComponent<Button>() && g.transform.parent == hud.transform)
                .Select(g => g.name + (g.GetComponent<Button>().interactable ? "" : " (locked)"))));
        foreach (GameObject popup in GameObject.FindGameObjectsWithTag("PopUp"))
            s.AppendLine("popup " + popup.name + ": " + popup.GetComponent<PopUp>().MessageText.text);
        GameObject sound = GameObject.Find("SoundManager");
        if (sound)
            s.AppendLine("sound: " + string.Join(", ", Engine.Objects.Where(g => g.transform.parent == sound.transform && g.GetComponent<AudioSource>().isPlaying).Select(g => g.name)));
        return s.ToString().TrimEnd();
    }
}
