/*
 * Drives a timed status effect on a unit: OnEntry, Tick and OnLeave each apply the permanent
 * number effects and forward the child status effects whose mode is ENTRY, TICK or LEAVE, while
 * OnFrame advances the duration and tick timers. All unit changes go through the
 * StatusEffectsManager given by SetManager, which has to be set before any of these run. After a
 * permanent change to base values, the manager reapplies temporary effects. Leaving or purging
 * asks the manager to remove this effect and releases child status effects to this object's
 * parent.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StatusEffect : Effect {

    /// <summary>
    /// Mixed list of number, boolean and status child effects; the Get methods filter it by type,
    /// and Start caches the permanent ones, so later edits to this list do not reach those caches.
    /// </summary>
    public System.Collections.Generic.List<Effect> myEffects = new System.Collections.Generic.List<Effect> ();

	public StatusEffectDurationType durationType;

	public Sprite icon;

	public bool isChild = false;

	public bool showHUD = false;

	public bool canDestroy = false;

	public float duration;
	private float timerDuration = 0;

    public bool useTicks = false;

    [Range (3, 10)]
    public int totalTicks;

    private float delayInSecs;
    private float timerTick = 0;
	private int ticksDone = 0;

    public bool stackable = false;

    public bool independent = false;

    private System.Collections.Generic.List<EffectNumber> permanentENs;
    private bool hasPermanentENs;
    private bool hasSEChildren;

    private StatusEffectsManager manager;
    
	public virtual void Start ()
    {
        // Child status effects start non-destroyable; FreeChildren makes them destroyable once
        // their parent leaves.
        canDestroy = !isChild;

        if (useTicks)
            calculateTickDelay();

        InitializeQuickAccessVariables();
    }

    private void InitializeQuickAccessVariables() 
    {
        permanentENs = GetPermanentEffectsNumber();
        hasPermanentENs = permanentENs.Count > 0;
        hasSEChildren = (GetStatusEffects().Count > 0);
    }

    /// <summary>
    /// The first tick happens at entry, so the gaps are duration/(ticks−1) to spread the ticks over
    /// the duration: duration 6 with 4 ticks gives 2 s gaps.
    /// </summary>
    private void calculateTickDelay() {
        if (totalTicks >= 3)
			delayInSecs = duration / (totalTicks - 1);
        else
			delayInSecs = duration;
    }

    public virtual void OnEntry ()
    {
        if (hasPermanentENs)
            ApplyPermanentEffectsNumber(ApplyMode.ENTRY);

        if (hasSEChildren)
            SendStatusEffectsToManager(ApplyMode.ENTRY);

        // An instant effect leaves straight away, so its LEAVE effects run and its removal starts
        // before the entry tick below.
        if (IsInstant())
            Expire();

        if (useTicks)
            Tick();
    }
    
    public virtual void OnFrame ()
    {
        timerDuration += Time.deltaTime;

        // The timer is reset after Expire, so if OnFrame runs again it counts a new full duration.
        if (timerDuration > duration) {
            Expire();
            timerDuration = 0;
        }
            
        // ticksDone also counts the entry tick, so entry and frame ticks together stop at
        // totalTicks.
        if (useTicks && ticksDone < totalTicks) {
            timerTick += Time.deltaTime;

            if (timerTick > delayInSecs) {
                Tick();
                timerTick = 0;
            }
        }
    }

    public virtual void OnLeave ()
    {
        if (hasPermanentENs)
            ApplyPermanentEffectsNumber(ApplyMode.LEAVE);

        if (hasSEChildren)
            SendStatusEffectsToManager(ApplyMode.LEAVE);

        // With ticks, leaving fires one more Tick, which totalTicks does not limit.
        if (useTicks)
            Tick();

        RemoveFromManager();
    }
    
    public virtual void Tick ()
    {
		ticksDone++;

        if (hasPermanentENs)
            ApplyPermanentEffectsNumber(ApplyMode.TICK);

        if (hasSEChildren)
            SendStatusEffectsToManager(ApplyMode.TICK);

        // Temporary effects are reapplied before stacking, so this tick uses the current values
        // and the next tick the stacked ones.
        manager.ReapplyTemporaryEffects();

        StackTickEffects();
    }

    /// <summary>
    /// Grows each non-permanent number effect by its original value and restarts the duration;
    /// permanent ones stay as they are.
    /// </summary>
    public virtual void Stack ()
    {
        foreach (EffectNumber en in GetEffectsNumber()) {
            if (!en.permanent)
                en.StackValue();
        }

        RefreshDuration();

        manager.ReapplyTemporaryEffects();
    }
	
	public virtual void RefreshDuration ()
	{
		timerDuration = 0;
	}

    public virtual void Expire ()
    {
        OnLeave();
    }

    /// <summary>
    /// Removes without running LEAVE effects or the final tick, unlike Expire.
    /// </summary>
    public virtual void Purge ()
    {
		RemoveFromManager();
    }

    // OPTIMIZATIONS ###############################################################
    public virtual void SetManager (StatusEffectsManager manager)
    {
        this.manager = manager;
    }

	/// <summary>
	/// Unity's object bool test on the cast result also drops entries that are null or destroyed.
	/// </summary>
	public virtual System.Collections.Generic.List<EffectNumber> GetEffectsNumber ()
	{
		System.Collections.Generic.List<EffectNumber> enList = new System.Collections.Generic.List<EffectNumber>();
		foreach (Effect e in myEffects) {
			EffectNumber fx = e as EffectNumber;
			if (fx) {
				enList.Add(fx);
			}
		}
		return enList;
	}

	public virtual System.Collections.Generic.List<EffectBoolean> GetEffectsBoolean ()
	{
		System.Collections.Generic.List<EffectBoolean> ebList = new System.Collections.Generic.List<EffectBoolean>();
		foreach (Effect e in myEffects) {
			EffectBoolean fx = e as EffectBoolean;
			if (fx) {
				ebList.Add(fx);
			}
		}
		return ebList;
	}

	public virtual System.Collections.Generic.List<StatusEffect> GetStatusEffects ()
	{
		System.Collections.Generic.List<StatusEffect> seList = new System.Collections.Generic.List<StatusEffect>();
		foreach (Effect e in myEffects) {
			StatusEffect fx = e as StatusEffect;
			if (fx) {
				seList.Add(fx);
			}
		}
		return seList;
	}

    /// <summary>
    /// Each target attribute appears once, in order of first appearance among the number effects.
    /// </summary>
    public virtual System.Collections.Generic.List<AttrNumberType> GetUniqueAttrsNumberType ()
    {
		System.Collections.Generic.List<AttrNumberType> attrTypes = new System.Collections.Generic.List<AttrNumberType>();
		System.Collections.Generic.List<EffectNumber> ens = GetEffectsNumber();

		foreach (EffectNumber en in ens) {
            if (!IsInList(en.targetAttr, attrTypes)){
                attrTypes.Add(en.targetAttr);
            }
		}

        return attrTypes;
    }

    public virtual System.Collections.Generic.List<EffectNumber> GetPermanentEffectsNumber () 
    {
        System.Collections.Generic.List<EffectNumber> pens = new System.Collections.Generic.List<EffectNumber>();
		System.Collections.Generic.List<EffectNumber> ens = GetEffectsNumber();

		foreach (EffectNumber en in ens) {
			if (en.permanent) {
                pens.Add(en);
            }
		}

        return pens;
    }

    private bool IsInList (AttrNumberType target, System.Collections.Generic.List<AttrNumberType> types) 
    {
        foreach (AttrNumberType item in types)
        {
            if (item == target)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Only effects with the matching mode are applied; reapplying temporaries is skipped for
    /// instant effects.
    /// </summary>
    private void ApplyPermanentEffectsNumber (ApplyMode mode) 
    {
        bool modified = false;
        foreach (EffectNumber effect in permanentENs)
        {
           if (effect.mode == mode)
            {
                manager.GetUnitAttributes().ModifyNumberPermanently (effect);

                if (!modified) modified = true;
            }
        }

        if (modified && !IsInstant()) {
            Debugger.instance.Log(gameObject, "Reapply - Perma EN");
            manager.ReapplyTemporaryEffects();
        }
    }

    private void SendStatusEffectsToManager (ApplyMode mode) 
    {
        System.Collections.Generic.List<StatusEffect> ses = GetStatusEffects();
        foreach (var se in ses)
            if (se.mode == mode) 
                manager.OnStatusEffectReceive(se);
    }

    private void StackTickEffects ()
    {
        foreach (Effect e in myEffects) {
            if (e.mode == ApplyMode.TICK) {
                EffectNumber en = e as EffectNumber;
                
                if (en && !en.permanent)
                    en.StackValue();
            }
        }
    }

    /// <summary>
    /// Removal runs as a coroutine on this component; children are reparented to this object's
    /// parent and made destroyable, so they outlive this object.
    /// </summary>
    private void RemoveFromManager ()
    {
        StartCoroutine (manager.RemoveStatusEffect (this));
        FreeChildren();
    }

    private void FreeChildren ()
    {
		System.Collections.Generic.List<StatusEffect> ses = GetStatusEffects();

		foreach (StatusEffect se in ses){
            se.transform.SetParent(transform.parent);
			se.canDestroy = true;
		}
    }
    // OPTIMIZATIONS ###############################################################

    private bool IsInstant () 
    {
        return durationType == StatusEffectDurationType.INSTANT;
    }

    /// <summary>
    /// Instant effects and children still held by a parent are kept rather than destroyed.
    /// </summary>
    public virtual void OnRemoveFromManager ()
    {
        if (canDestroy && !IsInstant())
            Destroy (gameObject);
    }
}
