/*
 * A firework bomb that, when set off, picks up to three other cells and flies a ball to each. It
 * then crushes the block and jelly there and destroys or converts the chip. Cells with a jelly or
 * breakable block are chosen first, then cells with plain matchable chips. A mix type injected
 * after Init turns the hit chips into new powerups, which are set off together after a short
 * pause. OnChipReturn restores the child visuals so the pooled object can be used again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StrikeBomb : BaseBomb {
    /// <summary>
    /// Upper bound on targets; fewer are hit when the board has fewer candidates.
    /// </summary>
    private const int _HIT_AMOUNT = 3;

    [SerializeField] private float _targetHitTime = .8f;
    [SerializeField] private AnimationCurve _fireworkSplitX;
    [SerializeField] private AnimationCurve _fireworkSplitY;
    [SerializeField] private SpriteRenderer _tintSprite;
    [SerializeField] private Transform[] _targetBalls;
    [SerializeField] private Transform[] _hitTargets;
    [SerializeField] private GameObject[] _resetToActive;
    [SerializeField] private GameObject[] _resetToInactive;
    [SerializeField] private ParticleSystem[] _resetParticles;
    [SerializeField] private Transform[] _resetPositions;
    [SerializeField] private Transform _wickBurnPos;
    [SerializeField] private Vector3 _wickBurnToPos;
    [SerializeField] private float _postWaitTime = .45f;
    
    private string _mixType;

    protected override string BombType { get { return "StrikeBomb"; } }
    protected override string CreationSound { get { return "InGame_BombCreation_Firecracker"; } }

    /// <summary>
    /// Must be called after Init, since Init clears the mix type.
    /// </summary>
    public void InjectMix(string type) {
        _mixType = type;
    }

    public override void Init(int id) {
        base.Init(id);
        // Clears a mix left over from an earlier use of this pooled bomb.
        _mixType = string.Empty;
        if (_tintSprite != null) {
            _tintSprite.color = MatchResources.Chips.GetColor(id);
        }
    }

    public override void OnChipReturn() {
        base.OnChipReturn();

        for (int i = 0; i < _resetToActive.Length; i++) {
            _resetToActive[i].SetActive(true);
        }

        for (int i = 0; i < _resetToInactive.Length; i++) {
            _resetToInactive[i].SetActive(false);
        }

        for (int i = 0; i < _resetParticles.Length; i++) {
            _resetParticles[i].Stop(true);
            _resetParticles[i].Clear(true);
            _resetParticles[i].Play(true);
        }

        for (int i = 0; i < _resetPositions.Length; i++) {
            _resetPositions[i].localPosition = Vector3.zero;
            _resetPositions[i].localRotation = Quaternion.identity;
        }

        // Moves the wick marker back to its serialized start position.
        _wickBurnPos.localPosition = _wickBurnToPos;
    }

    private IEnumerator DestroyChipFunction() {
        // A bomb whose birth equals the current eventCount is not set off yet; clearing destroying
        // lets a later DestroyChip try again.
        if (birth == SessionAssistant.main.eventCount) {
            chip.destroying = false;
            yield break;
        }

        matching = true;
        Animation anim = GetComponent<Animation>();
        anim.Play("FireworkBump");
        AudioController.Instance.PlaySound("Firecracker", 1f, true, 0.1f, 0f, 1f, false, false, 0.2f);

        int width = FieldAssistant.main.field.width;
        int height = FieldAssistant.main.field.height;
        int sx = chip.parentSlot.slot.x;
        int sy = chip.parentSlot.slot.y;

        // Coordinates and the own-cell jelly crush come before ParentRemove detaches the chip.
        FieldAssistant.main.JellyCrush(sx, sy);

        chip.ParentRemove();

        List<Slot> valid = new List<Slot>(width * height);
        List<Slot> highValid = new List<Slot>(width * height);

        // Scans every cell except the bomb's own. A jelly or block puts the cell in highValid even
        // with no chip; otherwise the cell needs a matchable chip that is not instaMix.
        for (int x = 0; x < width; x++) {
            for (int y = 0; y < height; y++) {
                if (y == sy && x == sx) {
                    continue;
                }

                Slot s = FieldAssistant.main.GetSlot(x, y);
                if (!s) {
                    continue;
                }

                Jelly jelly = s.GetJelly();
                if (jelly != null) {
                    highValid.Add(s);
                    continue;
                }

                BreakableBlock block = s.GetBlock();
                if (block != null) {
                    highValid.Add(s);
                    continue;
                }

                Chip c = s.GetChip();
                if (!c || !c.IsMatcheble() || c.instaMix) {
                    continue;
                }

                valid.Add(s);
            }
        }

        // Targets are drawn only after the bump animation ends.
        while (anim.isPlaying) {
            yield return 0;
        }

        List<Slot> hitSlots = new List<Slot>(_HIT_AMOUNT);
        int toHit = _HIT_AMOUNT;
        // highValid is emptied before valid is used. Example: with two jelly cells and ten plain
        // chips, both jelly cells are hit, then one random chip; with a single candidate only one
        // ball flies.
        while (toHit > 0 && (valid.Count > 0 || highValid.Count > 0)) {
            bool useHigh = highValid.Count > 0;
            int index = Random.Range(0, useHigh ? highValid.Count : valid.Count);
            hitSlots.Add(useHigh ? highValid[index] : valid[index]);

            if (useHigh) {
                highValid.RemoveAt(index);
            } else {
                valid.RemoveAt(index);
            }

            toHit--;
        }

        Vector3[] froms = new Vector3[hitSlots.Count];
        Vector3[] tos = new Vector3[hitSlots.Count];
        float ticker = 0f;
        for (int i = 0; i < hitSlots.Count; i++) {
            froms[i] = _targetBalls[i].position;
            tos[i] = hitSlots[i].transform.position;
        }

        // ticker rises by deltaTime / _targetHitTime, so at 0.8 the flight takes about 0.8
        // seconds. x and y follow separate curves, and z is kept.
        while (ticker < 1f) {
            for (int i = 0; i < hitSlots.Count; i++) {
                _targetBalls[i].position = new Vector3(Mathf.Lerp(froms[i].x, tos[i].x, _fireworkSplitX.Evaluate(ticker)), Mathf.Lerp(froms[i].y, tos[i].y, _fireworkSplitY.Evaluate(ticker)), _targetBalls[i].position.z);
            }

            ticker += Time.deltaTime / _targetHitTime;
            yield return null;
        }

        List<Chip> mixChips = new List<Chip>(_HIT_AMOUNT);
        for (int i = 0; i < hitSlots.Count; i++) {
            // Snaps each ball onto its target, since the last animated frame evaluated the curves
            // below 1.
            _targetBalls[i].position = new Vector3(tos[i].x, tos[i].y, _targetBalls[i].position.z);
            _targetBalls[i].GetComponent<ParticleSystem>().Stop(true);
            _hitTargets[i].position = tos[i];
            _hitTargets[i].gameObject.SetActive(true);

            Slot s = hitSlots[i];
            // Skips a slot that Unity reports as destroyed during the flight.
            if (!s) {
                continue;
            }

            FieldAssistant.main.BlockCrush(s.x, s.y, false);
            FieldAssistant.main.JellyCrush(s.x, s.y);

            Chip c = s.GetChip();
            if (!c) {
                continue;
            }

            Chip rc = HitChip(s, c);
            if (rc != null) {
                mixChips.Add(rc);
            }
        }

        // Converted chips wait half a second. EventCounter runs before any of them is destroyed,
        // and the birth check in each one's DestroyChipFunction compares against the count.
        if (mixChips.Count > 0) {
            yield return new WaitForSeconds(0.5f);
            SessionAssistant.main.EventCounter();
            for (int i = 0; i < mixChips.Count; i++) {
                mixChips[i].DestroyChip();
            }
        }

        yield return new WaitForSeconds(_postWaitTime);

        // Gives back the session's matching count before handing the chip back with Return.
        matching = false;
        chip.Return();
    }

    override public void DestroyFromChip() {
        StartCoroutine(DestroyChipFunction());
    }

    private Chip HitChip(Slot s, Chip c) {
        // Scores the hit before branching; with no mix, or an unknown one, the chip is simply
        // destroyed and nothing is returned.
        MatchScore.ScoreBomb(c, Powerup.StrikeBomb);
        if (string.IsNullOrEmpty(_mixType)) {
            c.DestroyChip();
            return null;
        }

        // With a mix, the hit chip becomes a powerup. SimpleBomb gives a SimpleBomb, LineBomb or
        // CrossBomb a horizontal or vertical bomb at even odds, and ColorBomb another StrikeBomb.
        switch (_mixType) {
            case "SimpleBomb":
                return FieldAssistant.main.AddPowerup(s.x, s.y, Powerup.SimpleBomb);
            case "LineBomb":
            case "CrossBomb":
                return FieldAssistant.main.AddPowerup(s.x, s.y, Random.value > .5f ? Powerup.HorizontalBomb : Powerup.VerticalBomb);
            case "ColorBomb":
                return FieldAssistant.main.AddPowerup(s.x, s.y, Powerup.StrikeBomb);
            default:
                c.DestroyChip();
                return null;
        }
    }
}
