/*
 * Shows restaurant level progress as two layered fill bars plus the current and next level
 * numbers. The basic bar holds progress within the current level. The bonus bar holds a previewed
 * or newly gained amount. Both RestaurantEditor events funnel into SetAmounts. It stops any
 * running sweep or loop sound, then either sets the bars directly or starts a coroutine that steps
 * through each crossed level. _lastBasicLevel and _lastBasicAmount remember the last real values
 * so a purchase can animate from them. A purchase level-up ends with sounds, analytics and the
 * level-up popup.
 */
using UnityEngine;

public class RestaurantStatBar : MonoBehaviour
{
    /// <summary>
    /// These index both _bars and _barAnims. The bar helpers ignore indexes outside _bars.
    /// </summary>
    private const int _BASIC_BAR = 0;
    private const int _BONUS_BAR = 1;

    [SerializeField]
    private LerpIntText _currentLevel;
    [SerializeField]
    private LerpIntText _nextLevel;
    [SerializeField]
    private LerpImageFill[] _bars;
    [SerializeField]
    private Animator[] _barAnims;
    [SerializeField]
    private UserInterface.States.RestaurantControl _restaurantControl;

    /// <summary>
    /// Set by PulseCapacity so the next OnEnable keeps the basic bar pulsing; it is cleared after
    /// that one use.
    /// </summary>
    private bool _startPulseIgnore;
    private float _lastBasicAmount;
    private int _lastBasicLevel;
    private AudioSource _loopSrc;
    /// <summary>
    /// Only one sweep coroutine is tracked. SetAmounts stops it before starting anything new.
    /// </summary>
    private Coroutine _settingTarget;

    void Start()
    {
        // Subscribed in Start and removed only in OnDestroy, so updates still arrive while the
        // object is disabled.
        RestaurantEditor.OnRestaurantUpdated += OnRestaurantUpdated;
        RestaurantEditor.OnRestaurantPreviewed += OnRestaurantPreviewed;

        SetAmounts(false);
    }

    void OnDestroy()
    {
        RestaurantEditor.OnRestaurantUpdated -= OnRestaurantUpdated;
        RestaurantEditor.OnRestaurantPreviewed -= OnRestaurantPreviewed;
    }

    /// <summary>
    /// Each enable clears the bonus bar's pulse. It also clears the basic bar's pulse unless
    /// PulseCapacity ran since the last enable.
    /// </summary>
    void OnEnable()
    {
        if(!_startPulseIgnore)
        {
            _barAnims[_BASIC_BAR].SetBool("Pulse", false);
        }

        _startPulseIgnore = false;
        _barAnims[_BONUS_BAR].SetBool("Pulse", false);
    }

    void OnRestaurantPreviewed(RestaurantProduct product)
    {
        SetAmounts(false, product);
    }

    void OnRestaurantUpdated(RestaurantBuilding.RestaurantData data, bool fromPurchase, RestaurantProduct product)
    {
        SetAmounts(fromPurchase);
    }

    void SetAmounts(bool fromPurchase, RestaurantProduct previewProduct = null)
    {
        if(_settingTarget != null)
        {
            StopCoroutine(_settingTarget);
        }
        if(_loopSrc != null)
        {
            AudioController.Instance.StopLoop(_loopSrc);
            _loopSrc = null;
        }

        // LevelPair holds the level in x and the progress within that level in y.
        Vector2 levelData = PatronQueue.LevelPair;

        //reset to these vals but obviously wont stick when setting target for bonus
        SetBarTime(_BONUS_BAR, 0.5f);
        SetBarTime(_BASIC_BAR, 0.5f);

        // A preview of a product already purchased is treated as no preview, so it adds no bonus.
        if(previewProduct != null && previewProduct.IsPurchased())
        {
            previewProduct = null;
        }

        if(previewProduct != null)
        {
            Vector2 prevVals = PatronQueue.PreviewPatronsInLine(previewProduct.Value);

            // The preview pair is read like LevelPair. If its level is higher, the bonus bar
            // sweeps level by level; otherwise it only extends within the current level.
            if(prevVals.x > levelData.x)
            {
                _settingTarget = StartCoroutine(AnimateBonusOverlap((int)levelData.x, (int)prevVals.x, prevVals.y, levelData.y));
            }
            else
            {
                SetBarTarget(_BONUS_BAR, prevVals.y);
                SetBasicBarInstant((int)levelData.x, levelData.y);
            }
        }
        else if (fromPurchase)
        {
            // After a purchase, a level increase sweeps from the previous level and amount.
            // Otherwise the basic bar snaps to the old amount, both bars tween to the new one, and
            // the XP loop plays for half a second.
            if(levelData.x > _lastBasicLevel)
            {
                _settingTarget = StartCoroutine(AnimateLevelOverlap(_lastBasicLevel, (int)levelData.x, levelData.y, _lastBasicAmount));
            }
            else
            {
                SetBasicBarInstant((int)levelData.x, _lastBasicAmount);
                SetBarTarget(_BASIC_BAR, levelData.y);
                SetBarTarget(_BONUS_BAR, levelData.y);

                _settingTarget = StartCoroutine(StopAudio());
            }
        }
        else
        {
            // With no preview and no purchase, the bonus bar tweens to empty and the basic bar
            // snaps to the current values.
            SetBarTarget(_BONUS_BAR, 0f);
            SetBasicBarInstant((int)levelData.x, levelData.y);
        }

        // The real level and progress are stored, never preview values, as the start point for the
        // next purchase animation.
        _lastBasicLevel = (int)levelData.x;
        _lastBasicAmount = levelData.y;
    }

    System.Collections.IEnumerator StopAudio()
    {
        // Runs as the tracked coroutine. If a new SetAmounts call stops it early, that call stops
        // the loop through _loopSrc instead.
        _loopSrc = AudioController.Instance.PlayLoop("RestaurantGainXP", 1f);

        yield return new WaitForSeconds(0.5f);

        if(_loopSrc != null)
        {
            AudioController.Instance.StopLoop(_loopSrc);
            _loopSrc = null;
        }
    }

    void SetBasicBarInstant(int level, float progress)
    {
        SetBarInstant(_BASIC_BAR, progress);
        _currentLevel.SetTo(level);
        _nextLevel.SetTo(level + 1);
    }

    System.Collections.IEnumerator AnimateBonusOverlap(int current, int target, float amount, float startPos)
    {
        // Step time shrinks as more levels are crossed. Crossing one level (target minus current
        // is 1) gives 0.5 seconds per step, and crossing seven gives 0.25. Mathf.Lerp clamps
        // anything beyond that to 0.25.
        float duration = Mathf.Lerp(0.5f, 0.25f, (float)(target - current - 1) / 6f);// 7 is an average number of levels the user would skip 
        SetBarTime(_BONUS_BAR, duration);
        SetBarInstant(_BASIC_BAR, startPos);
        float endPos = 1f;

        // Runs one step per level, from current to target inclusive. For example, going from level
        // 2 to 4 runs three steps: levels 2 and 3 fill to 1, and level 4 fills to the preview
        // amount.
        while(current <= target)
        {
            _currentLevel.SetTo(current);
            _nextLevel.SetTo(current + 1);

            SetBarInstant(_BONUS_BAR, startPos);
            SetBarTarget(_BONUS_BAR, endPos);

            yield return new WaitForSeconds(duration);

            // The first step starts at the real progress. After it, the basic bar is emptied
            // because the shown level has moved past the real one; later steps have startPos 0.
            if(startPos > 0f)
            {
                SetBarInstant(_BASIC_BAR, 0f);
            }

            current++;
            startPos = 0f;

            if(current == target)
            {
                endPos = amount;
            }
        }
    }

    System.Collections.IEnumerator AnimateLevelOverlap(int current, int target, float amount, float startPos)
    {
        // Uses the same step-time rule as the bonus sweep, ranging from 0.6 down to 0.4 seconds.
        float duration = Mathf.Lerp(0.6f, 0.4f, (float)(target - current - 1) / 6f);// 7 is an average number of levels the user would skip 
        SetBarTime(_BASIC_BAR, duration);
        float endPos = 1f;
        _loopSrc = AudioController.Instance.PlayLoop("RestaurantGainXP", 1f);

        while(current <= target)
        {
            // Fires the level-up analytics for every step that starts from zero, with the level
            // shown in that step.
            if(startPos == 0f)
            {
                AnalyticsMediator.FireDiscreteEvent("Restaurant:Levelup:Level", current);
            }
            
            _currentLevel.SetTo(current);
            _nextLevel.SetTo(current + 1);

            SetBarInstant(_BASIC_BAR, startPos);
            SetBarTarget(_BASIC_BAR, endPos);

            // The bonus bar is snapped to this step's end while the basic bar tweens toward it.
            SetBarInstant(_BONUS_BAR, endPos);

            yield return new WaitForSeconds(duration);

            if(startPos > 0f)
            {
                SetBarInstant(_BASIC_BAR, 0f);
            }
            
            current++;
            startPos = 0f;

            if(current == target)
            {
                endPos = amount;
            }
        }

        // The loop is stopped here when the sweep finishes. If SetAmounts interrupts the sweep, it
        // stops the loop itself and none of the level-up effects below run.
        if(_loopSrc != null)
        {
            AudioController.Instance.StopLoop(_loopSrc);
            _loopSrc = null;
        }

        //Play level-up sound
        AudioController.Instance.PlaySound("Level_Up_Flourish", 1f, false, 0.1f, 0f, 1f, true, false, 0.2f);
        AudioController.Instance.PlaySound("RestaurantLevelUp", 1f, false, 0.1f, 0f, 1f, false, false, 0.2f);
        AnalyticsMediator.SetRestaurantDimension();

        //Show level-up popup
        _restaurantControl.PopLevelUp();
    }

    /// <summary>
    /// This and the following bar helpers skip indexes outside _bars without error.
    /// </summary>
    void SetBarInstant(int bar, float target)
    {
        if(bar < 0 || bar >= _bars.Length)
        {
            return;
        }

        _bars[bar].SetTargetInstant(target);
    }

    void SetBarTarget(int bar, float target)
    {
        if(bar < 0 || bar >= _bars.Length)
        {
            return;
        }

        _bars[bar].SetTarget(target);
    }

    void SetBarTime(int bar, float time)
    {
        if(bar < 0 || bar >= _bars.Length)
        {
            return;
        }

        _bars[bar].SetLerpTime(time);
    }

    void SetBarActive(int bar, bool active)
    {
        if(bar < 0 || bar >= _bars.Length)
        {
            return;
        }

        _bars[bar].gameObject.SetActive(active);
    }

    public void PulseCapacity(bool pulse)
    {
        _barAnims[_BASIC_BAR].SetBool("Pulse", pulse);
        _startPulseIgnore = true;
    }
}
