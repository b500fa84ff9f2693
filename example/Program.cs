using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// The start: builds the scene, then runs a frame of 0.1 s for each line read, holding the keys named in it.
Scene.Build();

string line;
while ((line = Console.ReadLine()) != null) {
    var keys = new List<KeyCode>();
    // A null separator splits on any whitespace; a blank line runs a frame with no keys.
    foreach (string word in line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)) {
        // Matching names ignores case and turns away numbers like "3", which Enum.Parse accepts.
        string name = Enum.GetNames<KeyCode>().FirstOrDefault(n => n.Equals(word, StringComparison.OrdinalIgnoreCase));
        if (name != null)
            keys.Add(Enum.Parse<KeyCode>(name));
        else
            Console.Error.WriteLine(word + " is no key");
    }
    PlayerLoop.RunFrame(0.1f, keys.ToArray());

    Vector3 bar = Scene.hp.transform.position;
    Console.WriteLine($"frame {Time.frameCount}: x {Scene.player.transform.position.x:F2}, health {Scene.attr.health}, "
        + $"moveSpeed {Scene.attr.moveSpeed}, stun {Scene.attr.stun}, HP bar ({bar.x:F2}, {bar.y:F2}), "
        + $"effects [{string.Join(", ", Scene.manager.statusEffects.Select(se => se.name))}]");
}
