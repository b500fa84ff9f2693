/*
 * Builds the game's objects in code and keeps them in static fields that the start and the tests
 * read. It makes a Debugger, a Player with its health and move speed numbers and stun flag, and an
 * HP bar tied to the player. It then makes the StatusEffects object, under which Add hangs every
 * effect that has no owning effect. Poison and Shock are stored on the player, and Burn sits below
 * Shock as Shock's second effect. Build must run before the first frame.
 */
using System.Collections.Generic;
using UnityEngine;

// The scene that Unity's editor would hold for the game, built as the editor would build it.
public static class Scene
{
    public static Debugger debugger;
    public static Player player;
    public static UnitAttributes attr;
    public static StatusEffectsManager manager;
    public static UnitHP hp;
    public static Transform effects;

    public static void Build ()
    {
        debugger = new GameObject("Debugger").AddComponent<Debugger>();
        debugger.showDebug = true;

        player = new GameObject("Player").AddComponent<Player>();
        // Neither component is added here. Both are read back from the Player's object, so they
        // must already exist once AddComponent<Player> returns.
        attr = (UnitAttributes)player.GetComponent(typeof(UnitAttributes));
        manager = (StatusEffectsManager)player.GetComponent(typeof(StatusEffectsManager));
        // Health starts at 100 within 0 to 100, and move speed at 5 within 0 to 10. The tests'
        // numbers, such as 100 - 10 - 5 = 85 and 5 × 0.5, come from these.
        attr.numbers = new List<AttrNumber> {
            new AttrNumber { type = AttrNumberType.HEALTH, baseValue = 100, floorLimit = 0, roofLimit = 100 },
            new AttrNumber { type = AttrNumberType.MOVESPEED, baseValue = 5, floorLimit = 0, roofLimit = 10 },
        };
        attr.booleans = new List<AttrBoolean> { new AttrBoolean { type = AttrBooleanType.STUN, baseValue = false } };

        hp = new GameObject("HP").AddComponent<UnitHP>();
        hp.owner = player.transform;
        hp.attr = attr;

        // This must be set before the first Add with no owner, because Add parents such effects
        // under it; without it they would get no parent at all.
        effects = new GameObject("StatusEffects").AddComponent<SendIDToChildrenEffects>().transform;

        var poison = player.se = Add<StatusEffect>("Poison", null);
        poison.durationType = StatusEffectDurationType.TIME;
        poison.duration = 3;
        poison.useTicks = true;
        poison.totalTicks = 3;
        poison.stackable = true;
        Number("Poison Damage", poison, AttrNumberType.HEALTH, EffectNumberType.SUM, -10, true, ApplyMode.TICK);
        Number("Poison Slow", poison, AttrNumberType.MOVESPEED, EffectNumberType.MULTIPLY, 0.5, false, ApplyMode.ENTRY);

        var shock = player.se2 = Add<StatusEffect>("Shock", null);
        shock.durationType = StatusEffectDurationType.TIME;
        shock.duration = 1;
        Add<EffectBoolean>("Shock Stun", shock).value = true;
        // Burn goes into Shock's myEffects after Shock Stun, so the tests find it as myEffects[1].
        var burn = Add<StatusEffect>("Burn", shock);
        burn.durationType = StatusEffectDurationType.INSTANT;
        burn.isChild = true;
        Number("Burn Damage", burn, AttrNumberType.HEALTH, EffectNumberType.SUM, -5, true, ApplyMode.ENTRY);
    }

    // An effect on an object of its own, below its owner (and one of the owner's myEffects), or below "StatusEffects".
    static T Add<T> (string name, StatusEffect owner) where T : Effect
    {
        var gameObject = new GameObject(name);
        // An owner that is null or destroyed converts to false, so the effect goes under
        // StatusEffects instead.
        gameObject.transform.SetParent(owner ? owner.transform : effects);
        var effect = gameObject.AddComponent<T>();
        if (owner)
            owner.myEffects.Add(effect);
        return effect;
    }

    static void Number (string name, StatusEffect owner, AttrNumberType target, EffectNumberType type, double value, bool permanent, ApplyMode mode)
    {
        var effect = Add<EffectNumber>(name, owner);
        effect.targetAttr = target;
        effect.type = type;
        effect.value = value;
        effect.permanent = permanent;
        effect.mode = mode;
    }
}
