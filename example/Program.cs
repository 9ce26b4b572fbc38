// The start: plays the engine's part for the flight scene. Each line of standard input is
// "SECONDS [KEY ...]": hold those keys (W A S D Space) for that many simulated seconds. After the
// input it runs on with no key until the result panel shows or ten simulated minutes pass.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

Engine.Reset();
var scene = new FlightScene(args.Contains("--free-flight"));
int frames = 0;
bool done = false;

bool Frame()
{
    Engine.Step();
    if (++frames % 50 == 0)
        Console.WriteLine($"{frames / 50} s  watch: {scene.watch.text}");
    return scene.panel.activeSelf;
}

for (string line; !done && (line = Console.ReadLine()) != null;)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    var keys = new List<KeyCode>();
    float seconds = 0;
    bool valid = words.Length > 0 && float.TryParse(words[0], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds);
    foreach (string word in words.Skip(1))
    {
        valid &= Enum.TryParse(word, true, out KeyCode key) && Enum.IsDefined(key);
        keys.Add(key);
    }
    if (!valid)
    {
        Console.Error.WriteLine("Skipped (want SECONDS [W|A|S|D|Space ...]): " + line);
        continue;
    }
    keys.ForEach(Engine.HoldKey);
    for (int i = 0; !done && i < Mathf.RoundToInt(seconds / Time.fixedDeltaTime); i++)
        done = Frame();
    keys.ForEach(Engine.ReleaseKey);
}
for (int i = 0; !done && i < 10 * 60 * 50; i++)
    done = Frame();
foreach (var text in scene.results)
    Console.WriteLine($"{text.name}: {text.text}");
