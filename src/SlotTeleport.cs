/*
 * Links a board slot to a second slot, found from a numeric ID, and keeps the entry and exit
 * visuals for that pair. The first read of Target looks up the target slot and marks it as a
 * teleport target. When shouldArt is set, that same read also attaches marker and particle objects
 * to both slots, and it does this only once. PlayEnter and PlayExit restart those particle systems
 * each time a piece moves through.
 */
using UnityEngine;

public class SlotTeleport : MonoBehaviour
{
	

    
    private Slot _target;
    /// <summary>
    /// Reading this calls Initialize whenever no target is cached, so the first access does the
    /// field lookup and the art setup.
    /// </summary>
    public Slot Target
    {
        get
        {
            if (_target == null) Initialize();
            return _target;
        }
    }

    public Slot slot;
    public int targetID;
    public bool shouldArt;

    private ParticleSystem _entryEffect;
    private ParticleSystem _exitEffect;
    private bool _hasCreatedArt;

    float lastTime = -10;
    float delay = 0.15f;

    void Start()
    {
        if(slot == null)
            slot = GetComponent<Slot>();
    }

    void Initialize()
    {
        var targetPos = ConvertIDtoPosition(targetID);

        _target = FieldAssistant.main.GetSlot(targetPos.x, targetPos.y);
        
        _target.teleportTarget = true;
        UpdateArt();
    }

    void UpdateArt()
    {
        if (!shouldArt) return;
        if(_hasCreatedArt) return;
        _hasCreatedArt = true;

        if(slot == null)
            slot = GetComponent<Slot>();

        var pEntry = MatchResources.Effect.GetTeleportEntry();
        var pExit = MatchResources.Effect.GetTeleportExit();

        if (pEntry)
        {
            // SetParent with false keeps the prefab's local offset, so each marker lands relative
            // to its slot rather than at its old world position.
            pEntry.transform.SetParent(slot.transform,false);
        }
        
        if (pExit)
        {
            pExit.transform.SetParent(_target.transform,false);
        }

        var entry = MatchResources.Effect.GetTeleportEntryEffect();
        var exit = MatchResources.Effect.GetTeleportExitEffect();

        if (entry)
        {
            entry.transform.SetParent(slot.transform,false);
            _entryEffect = entry.GetComponent<ParticleSystem>();
        }
        if (exit)
        {
            exit.transform.SetParent(_target.transform,false);
            _exitEffect = exit.GetComponent<ParticleSystem>();
        }
    }

    public void PlayEnter()
    {
        if(_entryEffect==null) return;

        // Stopping and clearing first makes a second teleport in quick succession restart the
        // burst from empty instead of adding to the running one. The true argument applies this to
        // child systems as well.
        _entryEffect.Stop(true);
        _entryEffect.Clear(true);
        _entryEffect.Play(true);
    }
    public void PlayExit()
    {
        if(_exitEffect==null) return;

        _exitEffect.Stop(true);
        _exitEffect.Clear(true);
        _exitEffect.Play(true);
    }


    public bool Explicit()
    {
        return shouldArt;
    }

    public bool TargetFree()
    {
        return Target && !Target.GetBlock() && !Target.GetChip();
    }

    void Update2()
    {
        if(!Target) return;
		if (!SessionAssistant.main.CanIGravity()) return;
		if (!slot.GetChip()) return;

		if (!slot.GetChip().can_move) return;
		if (Target.GetBlock()) return;
		if (slot.GetBlock()) return;

		if (Target.GetChip()) return;

		// The piece must sit exactly on the slot rather than mid-fall. lastTime starts at -10 so
		// the first check always clears the 0.15 second throttle.
		if (slot.GetChip().transform.position != slot.transform.position) return;
		if (lastTime + delay > Time.time) return;
		lastTime = Time.time;
        if(shouldArt)
		    AnimationAssistant.main.TeleportChipExplicit(slot.GetChip(), Target, this);
    }

    /// <summary>
    /// IDs are 1-based and laid out 12 per row from the top, so the row is flipped against the
    /// profile height. With height 9, ID 14 gives row (14-1)/12 = 1 and column 13-12 = 1, then y =
    /// 9-1-1 = 7.
    /// </summary>
    public static int2 ConvertIDtoPosition(int teleportID)
    {
        var pos = new int2();
        pos.y = Mathf.FloorToInt(1.0f * (teleportID - 1) / 12);
        pos.x = teleportID - 1 - (pos.y * 12);
        pos.y = MatchMediator.CurrentProfile.height - pos.y - 1;
        return pos;
    }
}
