/*
 * Runs each test on a fresh scene, built in the constructor, and steps it with Frames, which holds
 * the given keys for frames of 0.25 s. Dispose destroys the four root objects, then runs one empty
 * frame, because Destroy only queues until a frame ends. That frame keeps the last test's
 * components out of the next test's frames. Parallel runs are off because the scene, the player
 * loop and Input are static and shared.
 */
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
        // Scene.Build adds Shock Stun before Burn, so Burn is the second of Shock's effects.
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
        // The same keys stay held in every frame, so Input.GetKeyDown is true only in the first of
        // them.
        for (int i = 0; i < count; i++)
            PlayerLoop.RunFrame(0.25f, keys);
    }

    static string[] Held () => Scene.manager.statusEffects.Select(se => se.name).ToArray();

    static EffectNumber Number (EffectNumberType type, double value)
    {
        // The effect sits on the StatusEffects object itself with no target or mode, only to be
        // passed to the recalculations; Dispose removes it with that object.
        var effect = Scene.effects.gameObject.AddComponent<EffectNumber>();
        effect.type = type;
        effect.value = value;
        return effect;
    }

    [Fact]
    public void HoldingDOrAMovesThePlayerByMoveSpeedTimesDeltaTimeButNotWhileStunned ()
    {
        Frames(2, KeyCode.D);
        // Two frames at move speed 5 and 0.25 s give 2.5. One frame of A takes x back to 1.25, and
        // after Y stuns the player, a D frame leaves it there.
        Assert.Equal(2 * 5 * 0.25f, Scene.player.transform.position.x);
        Frames(1, KeyCode.A);
        Assert.Equal(5 * 0.25f, Scene.player.transform.position.x);
        Frames(1, KeyCode.Y);
        Frames(1, KeyCode.D);
        Assert.Equal(5 * 0.25f, Scene.player.transform.position.x);
    }

    [Fact]
    public void TAndYGiveThePlayerPoisonAndShock ()
    {
        Frames(1, KeyCode.T);
        Assert.Equal(new[] { "Poison" }, Held());
        Assert.Equal(5 * 0.5, Scene.attr.moveSpeed);
        Frames(1, KeyCode.Y);
        Assert.Equal(new[] { "Poison", "Shock" }, Held());
        Assert.True(Scene.attr.stun);
        Assert.Equal(100 - 10 - 5, Scene.attr.health);      // Poison's entry tick, then Burn on Shock's entry
    }

    [Fact]
    public void AHeldEffectReceivedAgainStacksRestartsOrIsAddedAgain ()
    {
        Frames(1, KeyCode.T);
        // The second T falls in frame 6. Twelve frames (3 s) later Poison is still held, although
        // its first 3 s had ended near frame 13.
        Frames(4);
        Frames(1, KeyCode.T);                       // stackable: Poison Slow 0.5 × 0.5, and 3 s from now
        Assert.Equal(5 * 0.5 * 0.5, Scene.attr.moveSpeed);
        Frames(12);
        Assert.Equal(new[] { "Poison" }, Held());
        Frames(2);
        Assert.Empty(Held());

        // This is a separate object with Shock's id and a 0.1 s duration, so two held entries
        // share one id but end at different times.
        var copy = new GameObject("Shock copy").AddComponent<StatusEffect>();
        copy.durationType = StatusEffectDurationType.TIME;
        copy.duration = 0.1f;
        copy.setID(shock.getID());
        shock.independent = true;
        Frames(1, KeyCode.Y);
        Scene.manager.OnStatusEffectReceive(copy);  // independent: a copy with Shock's id is added again, and leaves first
        Frames(2);
        Assert.Equal(new[] { "Shock" }, Held());
        Assert.True(shock);
        shock.independent = false;
        Scene.player.Tests2();                      // neither stackable nor independent: 1 s from now, held once
        Frames(4);
        Assert.Equal(new[] { "Shock" }, Held());
        shock.independent = true;
        Scene.player.Tests2();
        Assert.Equal(new[] { "Shock", "Shock" }, Held());
    }

    [Fact]
    public void ATimedEffectLeavesAfterItsDurationUndoingItsChangesAndApplyingItsLeaveEffects ()
    {
        poison.myEffects[0].mode = ApplyMode.LEAVE;         // Poison Damage on leave instead of on each tick
        Frames(1, KeyCode.T);
        // With no damage ticks, health stays at 100 for 3 s. On leaving, the slow is undone to 5,
        // the leave damage brings health to 90, and the timed effect is destroyed.
        Frames(12);
        Assert.Equal(new[] { "Poison" }, Held());
        Assert.Equal(100, Scene.attr.health);
        Frames(2);
        Assert.Empty(Held());
        Assert.Equal(5, Scene.attr.moveSpeed);
        Assert.Equal(90, Scene.attr.health);
        Assert.False(poison);
    }

    [Fact]
    public void AnInstantEffectChangesTheBaseAndLeavesAtOnceButIsKept ()
    {
        Frames(1);
        Scene.manager.OnStatusEffectReceive(burn);
        Assert.Empty(Held());
        // An instant effect changes the base at once, 100 - 5 = 95, and leaves no held entry. The
        // next frame shows Burn was not destroyed.
        Assert.Equal(95, Scene.attr.health);
        Frames(1);
        Assert.True(burn);
    }

    [Fact]
    public void TicksFallOnEntryEveryDelayAndOnLeaveStackingTheirTemporaryEffects ()
    {
        poison.myEffects[1].mode = ApplyMode.TICK;          // Poison Slow stacks on each tick
        Frames(1, KeyCode.T);
        Assert.Equal(90, Scene.attr.health);
        Frames(6);                                          // 1.5 s = 3 s / (3 - 1), not yet past
        Assert.Equal(90, Scene.attr.health);
        Frames(1);
        // The second tick, at 1.75 s, takes health to 80 and stacks the slow again: 5 × 0.5 × 0.5.
        Assert.Equal(80, Scene.attr.health);
        Assert.Equal(5 * 0.5 * 0.5, Scene.attr.moveSpeed);
        Frames(6);                                          // past 3 s: the leave tick
        Assert.Equal(70, Scene.attr.health);
    }

    [Fact]
    public void WithFewerThanThreeTicksOnlyTheEntryAndLeaveTicksFall ()
    {
        // With two ticks, only the entry and leave ticks fall: 100 - 10 - 10 = 80 after 3.75 s.
        poison.totalTicks = 2;
        Frames(1, KeyCode.T);
        Frames(14);
        Assert.Empty(Held());
        Assert.Equal(80, Scene.attr.health);
    }

    [Fact]
    public void ChildEffectsGoToTheSameManagerAndOutliveTheirParent ()
    {
        Frames(1, KeyCode.Y);
        Assert.Equal(95, Scene.attr.health);
        Frames(6);                                          // Shock leaves after 1 s and is destroyed
        Assert.False(shock);
        Assert.True(burn);
        Assert.Equal(95, Scene.attr.health);                // Burn is sent on entry only
        // Destroying Shock takes every object below it along, so Burn surviving means it was moved
        // under StatusEffects, which this checks.
        Assert.Same(Scene.effects, burn.transform.parent);
    }

    [Fact]
    public void APurgedEffectLeavesWithoutItsLeaveEffects ()
    {
        Frames(1, KeyCode.T);
        // Purging right after entry undoes the slow but keeps the entry tick's damage.
        poison.Purge();
        Assert.Empty(Held());
        Assert.Equal(5, Scene.attr.moveSpeed);
        Assert.Equal(90, Scene.attr.health);                // no leave tick
    }

    [Fact]
    public void NumberAttributesFollowTheirEffectsAndPassOverWhatTheUnitLacks ()
    {
        Frames(1);
        // Base 100 plus a permanent -30 is 70, and a temporary × 0.5 gives 35.
        Scene.attr.ModifyNumberPermanently(Number(EffectNumberType.SUM, -30));
        Scene.attr.RecalculateAttrNumber(AttrNumberType.HEALTH, new List<EffectNumber> { Number(EffectNumberType.MULTIPLY, 0.5) });
        Assert.Equal(35, Scene.attr.health);
        // With MOVESPEED's entry removed, the unit lacks that number, and recalculating it changes
        // nothing, so move speed stays 5.
        Scene.attr.numbers.RemoveAt(1);
        Scene.attr.RecalculateAttrNumber(AttrNumberType.MOVESPEED, new List<EffectNumber> { Number(EffectNumberType.MULTIPLY, 0.5) });
        Assert.Equal(5, Scene.attr.moveSpeed);
    }

    [Fact]
    public void AttrNumberMultipliesBeforeSummingWithinItsLimits ()
    {
        var attr = new AttrNumber { baseValue = 10, floorLimit = 0, roofLimit = 100 };
        // Multiplying comes first: 10 × 2 + 5 = 25. Then 10 × 20 = 200 is held to the roof of 100,
        // and 10 - 20 = -10 is held to the floor of 0.
        attr.Recalculate(new List<EffectNumber> { Number(EffectNumberType.SUM, 5), Number(EffectNumberType.MULTIPLY, 2) });
        Assert.Equal(25, attr.currentValue);
        attr.Recalculate(new List<EffectNumber> { Number(EffectNumberType.MULTIPLY, 20) });
        Assert.Equal(100, attr.currentValue);
        attr.Recalculate(new List<EffectNumber> { Number(EffectNumberType.SUM, -20) });
        Assert.Equal(0, attr.currentValue);
        // Permanent changes are clamped too: 10 + 200 gives 100, and 100 × -1 gives 0.
        attr.ModifyPermanently(Number(EffectNumberType.SUM, 200));
        Assert.Equal(100, attr.baseValue);
        attr.ModifyPermanently(Number(EffectNumberType.MULTIPLY, -1));
        Assert.Equal(0, attr.baseValue);
    }

    [Fact]
    public void StunIsFalseWhenAnyEffectSaysSoAndReturnsToBaseWithNone ()
    {
        Frames(1);
        var stun = (EffectBoolean)shock.myEffects[0];
        // This EffectBoolean is left unset. Beside Shock Stun it turns stun off, since any false
        // wins.
        var free = Scene.effects.gameObject.AddComponent<EffectBoolean>();
        Scene.attr.RecalculateAttrBoolean(AttrBooleanType.STUN, new List<EffectBoolean> { stun });
        Assert.True(Scene.attr.stun);
        Scene.attr.RecalculateAttrBoolean(AttrBooleanType.STUN, new List<EffectBoolean> { free, stun });
        Assert.False(Scene.attr.stun);
        Scene.attr.RecalculateAttrBoolean(AttrBooleanType.STUN, new List<EffectBoolean> { stun });
        Scene.attr.RecalculateAttrBoolean(AttrBooleanType.STUN, new List<EffectBoolean>());
        Assert.False(Scene.attr.stun);
    }

    [Fact]
    public void EffectsAreNumberedInTheirOrderBelowTheSenderAtStart ()
    {
        // The ids are given at Start, which runs in the first frame.
        Frames(1);
        Assert.Equal(new[] { 1, 4, 6 }, new[] { poison.getID(), shock.getID(), burn.getID() });
    }

    [Fact]
    public void DebuggerLogsEachLineWithItsFrameAndPrintsItWhenShown ()
    {
        // Console output is swapped for a StringWriter to catch what the Debugger prints, and it
        // is restored before the asserts.
        var stdout = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        Frames(1);
        Scene.debugger.Log(Scene.player.gameObject, "shown");
        Scene.debugger.showDebug = false;
        Scene.debugger.Log("kept");
        Console.SetOut(stdout);
        // Logs keep every line with the frame and "\n", with the object's name first when one is
        // given. Only the line logged while showDebug was on is printed.
        Assert.Equal($"Player, {Time.frameCount}: shown\n{Time.frameCount}: kept\n", Scene.debugger.logs);
        Assert.Equal($"Player, {Time.frameCount}: shown{Environment.NewLine}", printed.ToString());
    }

    [Fact]
    public void TheHealthBarStandsOneAndAHalfAboveItsUnit ()
    {
        Frames(2, KeyCode.D);
        Assert.Equal(Scene.player.transform.position.x, Scene.hp.transform.position.x);
        Assert.Equal(Scene.player.transform.position.y + 1.5f, Scene.hp.transform.position.y);
    }
}
