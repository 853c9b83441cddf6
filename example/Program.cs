// The start: does the Unity host's part on the stand-in in stubs/. It builds each scene's objects
// as the scene would hold them, runs frames and takes typed commands, one a line.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Static helpers that play the Unity host: Build wires each scene's objects the way the Inspector
/// would, and Command and Screen turn typed lines into frames and frames into text.
/// </summary>
public static class Program
{
    /// <summary>
    /// Seconds of one simulated frame. A command runs whole frames until their total reaches the
    /// asked time, so "wait 1" runs 4 frames and "wait 0.3" runs 2. Click, press and button
    /// commands run one frame.
    /// </summary>
    public const float Step = 0.25f;
    /// <summary>
    /// The second card built for a level, placed at x = -100 and given as originalCard2. Cards()
    /// leaves it out, so the numbers that click takes cover only the grid.
    /// </summary>
    static MemoryCard template;

    public static void Main()
    {
        Boot();
        Console.WriteLine(Screen());
        string line;
        // Stops when a Quit button sets Host.quit or when input ends.
        while (!Host.quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Command(line) + Screen());
        }
    }

    public static void Boot()
    {
        // The loader must be set before the frame below, because LoadScene only queues index 0 and
        // that frame calls the loader to build the menu and then runs Start. Quit and timeScale
        // are reset because Boot runs again on the same static state.
        Host.loader = Build;
        Host.quit = false;
        Time.timeScale = 1;
        SceneManager.LoadScene(0);
        Host.Frame(Step);
    }

    // Runs one typed command and its frames; says so when a word names no button.
    public static string Command(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        float seconds = Step;
        // Card numbers are 1-based positions in Cards(). OnMouseDown is called directly instead of
        // through a mouse. A missing or non-numeric argument throws.
        if (words[0] == "click") Cards()[int.Parse(words[1]) - 1].OnMouseDown();
        else if (words[0] == "press") Host.button = words[1];
        else if (words[0] == "wait") seconds = float.Parse(words[1], CultureInfo.InvariantCulture);
        else if (!Button(words[0])) return "no button " + words[0] + "\n";
        // Frame clears Host.button at its end, so a pressed button is seen by GetButtonDown for
        // the first frame only.
        for (float t = 0; t < seconds; t += Step) Host.Frame(Step);
        return "";
    }

    // A UI button: the public method of that name on the scene's behaviours.
    static bool Button(string name)
    {
        foreach (var b in Host.objects.SelectMany(o => o.components.OfType<MonoBehaviour>()))
        {
            var method = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly, Type.EmptyTypes);
            if (method == null) continue;
            method.Invoke(b, null);
            return true;
        }
        return false;
    }

    // The grid's cards, top row first, left to right: the numbers that click takes.
    public static MemoryCard[] Cards()
    {
        // Sorts by larger y first, then smaller x. Only active tagged objects are found.
        return GameObject.FindGameObjectsWithTag("card").Select(g => g.GetComponent<MemoryCard>())
            .Where(c => c != template).OrderBy(c => -c.transform.position.y).ThenBy(c => c.transform.position.x).ToArray();
    }

    public static bool FaceDown(MemoryCard card)
    {
        // A card counts as face-down while its private cardBack child is active.
        return ((GameObject)Field(card, "cardBack").GetValue(card)).activeSelf;
    }

    public static string Screen()
    {
        // Lists active objects whose names end in "UI", every TextMesh's text, the cards and the
        // animations played. The list of played animations is cleared below, so each screen shows
        // only what played since the last one.
        var screen = "scene " + SceneManager.GetActiveScene().buildIndex + ", timeScale " + Time.timeScale
            + "\nshown: " + string.Join(", ", Host.objects.Where(o => o.activeSelf && o.name.EndsWith("UI")).Select(o => o.name))
            + "\n" + string.Join("\n", Host.objects.Select(o => o.GetComponent<TextMesh>()).Where(t => t != null).Select(t => t.gameObject.name + ": " + t.text))
            + "\ncards: " + string.Join("  ", Cards().Select((c, i) => (i + 1) + " " + (FaceDown(c) ? "face-down" : c.GetComponent<SpriteRenderer>().sprite.name)))
            + "\nplayed: " + string.Join(", ", Host.played) + "\n";
        Host.played.Clear();
        return screen;
    }

    static FieldInfo Field(object target, string name)
    {
        return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
    }

    // Sets fields as the Inspector would: name, value, name, value...
    static void Set(object target, params object[] pairs)
    {
        // Pairs are read two at a time. A field name that does not exist gives a null FieldInfo
        // and throws.
        for (int i = 0; i < pairs.Length; i += 2) Field(target, (string)pairs[i]).SetValue(target, pairs[i + 1]);
    }

    static T Add<T>(string name) where T : Component, new()
    {
        var g = new GameObject(name);
        // Every object made here gets an Animator, so a script that looks one up in Start finds
        // it.
        g.AddComponent<Animator>();
        return g.AddComponent<T>();
    }

    static TextMesh Label(string name) { return new GameObject(name).AddComponent<TextMesh>(); }

    static void Build(int index)
    {
        if (index == 0)
        {
            var menu = Add<MainMenu>("MainMenu");
            var fade = Add<Fade>("Fade");
            // The end of the fade_out animation is what loads the chosen scene, so Play buttons
            // reach their level through Fade.LoadScene.
            fade.GetComponent<Animator>().events["fade_out"] = fade.LoadScene;
            Set(menu, "MainMenuUI", new GameObject("MainMenuUI"), "LevelMenuUI", new GameObject("LevelMenuUI"),
                "OptionsMenuUI", new GameObject("OptionsMenuUI"), "fade", fade);
            return;
        }
        // Levels 1, 2 and 3 share one layout: no scene says how they differ.
        var images = new[] { "bombcard", "rocketcard", "starcard" }.Select(n => new Sprite { name = n }).ToArray();
        var controller = Add<SceneController>("SceneController");
        var card = Card(controller, images[0], 0);
        // Both cards start with the bomb image. Only the one at x 0 sits on the grid.
        template = Card(controller, images[0], -100);
        var cmc = Add<CMC>("CMC");
        var bomb = Add<CMC_Attack>("CMC_Attack");
        var pinkie = Add<Pinkie>("Pinkie");
        var at = Add<enemy_attack>("enemy_attack");
        var win = Add<WinMenu>("WinMenu");
        var pause = Add<PauseMenu>("PauseMenu");
        // The Pinkie attack animation's event deals damage with argument 1.
        at.GetComponent<Animator>().events["attack_pinkie"] = () => at.Attack(1);
        Set(cmc, "healthCMC", Label("healthCMC"), "CMCHealthDmg", 10, "cam", win, "bomb", bomb, "pinkie", pinkie);
        Set(bomb, "enemy", pinkie);
        Set(pinkie, "healthPinkie", Label("healthPinkie"), "timetillattack", Label("timetillattack"),
            "player", cmc, "at", at, "cam", win, "pusk", true);
        Set(at, "player", cmc);
        Set(win, "WinUI", new GameObject("WinUI"), "LoseUI", new GameObject("LoseUI"));
        Set(pause, "PauseUI", new GameObject("PauseUI"));
        Set(controller, "player", cmc, "enemy", pinkie, "images", images, "originalCard", card, "originalCard2", template);
    }

    // A card tagged "card" with its cardBack child, at x on the grid's first row.
    static MemoryCard Card(SceneController controller, Sprite face, float x)
    {
        var card = Add<MemoryCard>("card");
        // The tag is what Cards() searches for.
        card.gameObject.tag = "card";
        card.gameObject.AddComponent<SpriteRenderer>().sprite = face;
        card.transform.position = new Vector3(x, 0, 0);
        var back = new GameObject("cardBack");
        // As a child of the card, the back is copied along with the card by Instantiate and
        // removed along with it.
        back.transform.parent = card.transform;
        Set(card, "cardBack", back, "controller", controller);
        return card;
    }
}
