using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds the start's scene, steps it in frames of a quarter second, and destroys it after.
public class GameTests : IDisposable
{
    readonly StatusEffect poison, shock, burn;

    public GameTests ()
    {
        Scene.Build();
        poison = Scene.player.se;
        shock = Scene.player.se2;
        burn = (StatusEffect)shock.myEffects[1];
    }

    public void Dispose ()
    {
        foreach (Component root in new Component[] { Scene.debugger, Scene.player, Scene.hp, Scene.effects })
            UnityEngine.Object.Destroy(root.gameObject);
        PlayerLoop.RunFrame(0);
    }

    static void Frames (int count, params KeyCode[] keys)
    {
        for (int i = 0; i < count; i++)
            PlayerLoop.RunFrame(0.25f, keys);
    }

    static string[] Held () => Scene.manager.statusEffects.Select(se => se.name).ToArray();

    static EffectNumber Number (EffectNumberType type, double value)
    {
        var effect = Scene.effects.gameObject.AddComponent<EffectNumber>();
        effect.type = type;
        effect.value = value;
        return effect;
    }

    [Fact]
    public void HoldingDOrAMovesThePlayerByMoveSpeedTimesDeltaTimeButNotWhileStunned ()
    {
        Frames(2, KeyCode.D);
        Assert.Equal(2 * 5 * 0.25f, Scene.player.transform.position.x);
        Frames(1, KeyCode.A);
        Assert.Equal(5 * 0.25f, Scene.player.transform.position.x);
        Frames(1, KeyCode.Y);
        Frames(1, KeyCode.D);
        Assert.Equal(5 * 0.25f, Scene.player.transform.position.x);
    }

    [Fact]
    public void AHeldEffectReceivedAgainStacksRestartsOrIsAddedAgain ()
    {
        Frames(1, KeyCode.T);
        Frames(4);
        Frames(1, KeyCode.T);                       // stackable: Poison Slow 0.5 × 0.5, and 3 s from now
        Assert.Equal(5 * 0.5 * 0.5, Scene.attr.moveSpeed);
        Frames(12);
        Assert.Equal(new[] { "Poison" }, Held());
        Frames(2);
        Assert.Empty(Held());

        Frames(1, KeyCode.Y);
        Frames(2);
        Scene.player.Tests2();                      // neither stackable nor independent: 1 s from now, held once
        Frames(4);
        Assert.Equal(new[] { "Shock" }, Held());
        shock.independent = true;
        Scene.player.Tests2();
        Assert.Equal(new[] { "Shock", "Shock" }, Held());
    }
}
