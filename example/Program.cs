// The host's part: registers the scenes, loads the menu and turns typed commands into frames, clicks and
// button presses; `show` prints what a player would see.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // Show's interpolated floats then print with a dot whatever the machine's locale; Number
        // already parses with the invariant culture on its own.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        // Loaded outside a frame, so the menu is built and woken before the first command is read.
        SceneManager.LoadScene(0);
        // Commands are read until input ends or a script calls Application.Quit.
        string line;
        while (!Application.quitting && (line = Console.ReadLine()) != null) Run(line);
    }

    public static void Run(string command)
    {
        // Runs of spaces count as one, so an empty or blank line gives no words and returns at
        // case null.
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        try
        {
            switch (words.FirstOrDefault())
            {
                case null: return;
                case "wait":
                    // Each frame is 0.02 s, so the seconds become a rounded frame count: wait 1
                    // runs 50 frames and wait 0.5 runs 25, stopping early if the game quits.
                    for (int n = (int)Math.Round(Number(1) / 0.02f); n > 0 && !Application.quitting; n--) Engine.Frame();
                    return;
                case "move":
                    // Only the cursor moves; no button state changes during this frame.
                    Input.mousePosition = new Vector3(Number(1), Number(2), 0);
                    Engine.Frame();
                    return;
                case "click":
                    Input.mousePosition = new Vector3(Number(1), Number(2), 0);
                    Press(0);
                    return;
                case "rclick":
                    // The right button is pressed wherever the cursor already is.
                    Press(1);
                    return;
                case "press":
                    // The first active object with that name is taken; if it has no Button, the
                    // result is reported as if no object were found.
                    var button = Engine.objects.FirstOrDefault(g => g.name == words[1] && g.activeInHierarchy)?.GetComponent<Button>();
                    if (button == null) Console.WriteLine($"no button {words[1]} on the screen");
                    else Engine.Frame(button.onClick.Invoke);
                    return;
                case "show":
                    Show();
                    return;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { }
        Console.WriteLine($"can't read \"{command}\": wait S, move X Y, click X Y, rclick, press NAME, show");
    }

    /// <summary>Holds a mouse button down for one frame.</summary>
    private static void Press(int button)
    {
        // Both flags clear after the one frame, so GetMouseButtonDown sees each press in exactly
        // one frame.
        Input.held[button] = Input.down[button] = true;
        Engine.Frame();
        Input.held[button] = Input.down[button] = false;
    }

    /// <summary>
    /// Lists one line per active object that has something to show; a white sprite colour is left
    /// out.
    /// </summary>
    private static void Show()
    {
        var camera = Camera.main;
        Console.WriteLine($"scene {SceneManager.GetActiveScene().buildIndex}, time scale {Time.timeScale}, camera {camera?.transform.position.ToString() ?? "none"}, cursor {Cursor.texture?.name ?? "default"}");
        foreach (var g in Engine.objects.Where(g => g.activeInHierarchy))
        {
            var parts = new List<string>();
            if (g.GetComponent<SpriteRenderer>() is { enabled: true, sprite: not null } renderer)
                parts.Add($"{g.transform.position} {renderer.sprite.name}" + (renderer.color == Color.white ? "" : $" colour {renderer.color}"));
            if (g.GetComponent<Plant>() is { } plant) parts.Add($"health {plant.health}");
            if (g.GetComponent<Zombie>() is { } zombie) parts.Add($"health {zombie.health}");
            if (g.GetComponent<Animator>() is { } animator && animator.states.Count > 0) parts.Add("animator " + string.Join(" ", animator.states));
            if (g.GetComponent<Image>() is { enabled: true, sprite: not null } image) parts.Add($"card {image.sprite.name}");
            if (g.GetComponent<TextMeshProUGUI>() is { } text) parts.Add($"\"{text.text}\"");
            if (g.GetComponent<Slider>() is { } slider) parts.Add($"{slider.value} of {slider.maxValue}");
            if (g.GetComponent<Button>() != null) parts.Add("button");
            // Only looping audio sources are listed, as music.
            if (g.GetComponent<AudioSource>() is { loop: true } music) parts.Add($"music {music.clip.name} {(music.isPlaying ? "playing" : "not playing")}");
            if (parts.Count > 0) Console.WriteLine($"{g.name}: {string.Join(", ", parts)}");
        }
    }
}
