/*
 * Plays an ad reward animation. On open it spawns 20 to 60 coins, scaled by the reward amount, and
 * flies them from a point beyond the bottom-right of the screen to random spots, then shows a
 * collect button. Collecting flies every coin to the standard currency display, credits the amount
 * once when the first coin lands, calls the popup's callback and closes. Positions are worked out
 * in normalised 0..1 screen space and converted to anchored positions on a canvas 1136 units high.
 * While open, the popup asks CurrencyBar to override the coin display's sorting, and it releases
 * that request before closing.
 */
using Purchasing;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UserInterface.Global;
using UserInterface.Overlays;
using UserInterface.System;

public class AdRewardControl : PopupControl
{
    /// <summary>
    /// Per-coin animation state shared by both flights; destPos is the resting spot from the first
    /// flight and the start point of the second.
    /// </summary>
    private class Coin
    {
        public RectTransform spawn;
        public Vector2 destPos;
        public Vector3 worldPos;
        public float duration;
        public bool finished;
        public float curvature;
        public float delay;

        public Coin(RectTransform spawn, Vector2 destPos, float duration)
        {
            this.spawn = spawn;
            this.destPos = destPos;
            this.duration = duration;

            // The sideways bow for the collect flight is half of x minus y at the resting spot;
            // e.g. (0.8, 0.3) gives 0.25.
            this.curvature = destPos.x - destPos.y;
            this.curvature *= 0.5f;
        }
    }

    public GameObject coin;
    public AnimationCurve movementCurve;
    public AnimationCurve sizeCurve;
    public Transform coinParent;

    public GameObject collectButton;
    public Text collectText;

    private int _coinsToCredit;
    private Action _callback;
    private List<Coin> _coins = new List<Coin>();

    /// <summary>
    /// Scales how long the first flight takes relative to the resting spot's distance from the
    /// origin.
    /// </summary>
    public float _playTime = 1.3f;
    /// <summary>
    /// Normalised start point, right of and below the visible area, so coins enter from the
    /// bottom-right corner.
    /// </summary>
    private Vector2 _startPos = new Vector2(1.1f, -0.1f);
    public float _startSize = 0.6f;
    public float _endSize = 1f;

    public override void BeginPopup()
    {
        AdRewardPopup popup = GetPopup<AdRewardPopup>();
        // Without an AdRewardPopup nothing is spawned, no animation runs and no sorting override
        // is requested.
        if(null == popup)
        {
            return;
        }

        _coinsToCredit = popup.Amount;
        _callback = popup.Callback;

        // decide how many coins to make based off of the amount of coins being give out.
        float progress = Mathf.InverseLerp(50f, 500f, _coinsToCredit);
        // The coin count grows linearly from 20 (for 50 or fewer) to 60 (for 500 or more); e.g.
        // 275 gives progress 0.5 and 40 coins.
        int coinCount = (int)Mathf.Lerp(20, 60, progress);
        for(int i = 0; i < coinCount; i++)
        {
            GameObject spawn = GameObject.Instantiate(coin) as GameObject;
            RectTransform interior = spawn.transform as RectTransform;
            interior.SetParent(coinParent, false);

            Vector2 pos = new Vector2(UnityEngine.Random.Range(0.05f, 0.95f), UnityEngine.Random.Range(0.2f, 0.85f));
            // Duration is the resting spot's distance from the origin times _playTime, so farther
            // spots take longer.
            float dur = pos.magnitude * _playTime;
            _coins.Add(new Coin(interior, pos, dur));

            // Indexing by i relies on _coins being empty when this loop began. Each coin waits a
            // fifth of its duration before moving, which staggers the departures.
            _coins[i].delay = _coins[i].duration / 5f;
            SetPosition(_coins[i].spawn, _startPos, _startSize);
        }

        StartCoroutine(AnimateCoins());
        CurrencyBar.Instance.OverrideSorting(CurrencyBar.DisplayType.Coins, true);
	}

    /// <summary>
    /// Frame-driven flight from _startPos to each coin's resting spot. It ends only when every coin
    /// has reached progress 1 after the movement curve, then reveals the collect button with the
    /// amount filled in.
    /// </summary>
    private IEnumerator AnimateCoins()
    {   
        // delay first
        yield return new WaitForSeconds(0.1f);

        // start animating
        float startTime = Time.time;
        int coinsMoving = _coins.Count;

        AudioController.Instance.PlaySound("CoinSlide");
        while(coinsMoving > 0)
        {
            float time = Time.time - startTime;
            for(int i = 0; i < _coins.Count; i++)
            {
                if(_coins[i].finished)
                {
                    continue;
                }
                if(time < _coins[i].delay)
                {
                    continue;
                }

                // apply the change
                float progress = (time - _coins[i].delay) / _coins[i].duration;
                // Arrival is tested on the curved value, so the movement curve must reach 1 for
                // the loop to end.
                progress = movementCurve.Evaluate(progress);
                Vector2 pos = Vector2.Lerp(_startPos, _coins[i].destPos, progress);
                float size = Mathf.Lerp(_startSize, _endSize, sizeCurve.Evaluate(progress));
                this.SetPosition(_coins[i].spawn, pos, size);


                // when coming to an end..
                if(progress >= 1f)
                {
                    coinsMoving --;
                    _coins[i].finished = true;
                }
            } // end for each coin

            yield return null;
        } // end while lerping all the coins.

        // show the 'collect' button
        collectButton.SetActive(true);
        collectText.text = string.Format(LANTAVAN.Localization.LocalizationMediator.Localize("adRewardCollect"), _coinsToCredit);
    }

    // starts the coroutine that flies the coins into the currency display and credits them
    public void CollectCoins()
    {
        StartCoroutine(AnimateCollect());
        collectButton.SetActive(false);
    }

    /// <summary>
    /// Second flight: recomputes each coin's timing for the trip from its resting spot to the
    /// currency display, bows it sideways, shrinks it toward half size and hides it on arrival.
    /// </summary>
    private IEnumerator AnimateCollect()
    {
        yield return new WaitForSeconds(0.2f);

        RectTransform destination = StandardCurrencyDisplay.GetDestination();

        // update animation stats to head for the currency display
        Vector3 destinationScreenPos = UiCamera.Camera.WorldToScreenPoint(destination.position);
        // The display's world position becomes screen pixels, then the same normalised space the
        // coins use.
        Vector2 normalisedPos = GetNormPos(destinationScreenPos);
        for(int i = 0; i < _coins.Count; i++)
        {
            // Duration is the distance to the display plus 0.1 plus the absolute bow, so wider
            // arcs last longer; e.g. distance 0.6 with bow 0.25 gives 0.95 seconds.
            _coins[i].duration = Vector2.Distance(_coins[i].destPos, normalisedPos) + 0.1f + Mathf.Abs(_coins[i].curvature);
            _coins[i].finished = false;
            _coins[i].delay = _coins[i].duration / 5f;
        }

        // start animating
        float startTime = Time.time;
        int coinsMoving = _coins.Count;
        AudioController.Instance.PlaySound("CoinSlide");
        float lastParticleTime = 0f;
        float particleFrequency = 0.15f;

        while(coinsMoving > 0)
        {
            float time = Time.time - startTime;
            for(int i = 0; i < _coins.Count; i++)
            {
                if(_coins[i].finished)
                {
                    continue;
                }
                if(time < _coins[i].delay)
                {
                    continue;
                }

                // apply the change
                float progress = (time - _coins[i].delay) / _coins[i].duration;
                progress = movementCurve.Evaluate(progress);
                Vector2 pos = Vector2.Lerp(_coins[i].destPos, normalisedPos, progress);
                // Sin(progress * PI) is 0 at both ends and peaks mid-flight, so the bow shifts x
                // without moving the start or end points.
                float xOffset = Mathf.Sin(progress * Mathf.PI) * _coins[i].curvature;
                pos += new Vector2(xOffset, 0f);
                _coins[i].spawn.anchoredPosition = GetScreenPos(pos);
                _coins[i].spawn.localScale = Vector3.one * Mathf.Lerp(_endSize, 0.5f, progress);

                // when coming to an end..
                if(progress >= 1f)
                {
                    // first coin to arrive, credit the coins
                    if(coinsMoving == _coins.Count)
                    {
                        ApplyCurrency();
                    }
                    coinsMoving --;
                    _coins[i].finished = true;
                    _coins[i].spawn.gameObject.SetActive(false);
                    AudioController.Instance.PlaySound("CoinDrop");

                    // Hit particles are throttled to at most one burst every 0.15 seconds, even
                    // when many coins land close together.
                    if(Time.time - lastParticleTime > particleFrequency)
                    {
                        lastParticleTime = Time.time;
                        StandardCurrencyDisplay.PlayHitParticles();
                    }
                }
            }

            yield return null;
        }

        // wait for a sec
        yield return new WaitForSeconds(0.2f);
        
		// The callback runs after crediting, before the sorting release and Close.
		if(_callback != null)
		{
			_callback();
		}

        // Releases the sorting request made in BeginPopup; CurrencyBar counts requests, so
        // overrides asked for by other popups stay in place.
        CurrencyBar.Instance.OverrideSorting(CurrencyBar.DisplayType.Coins, false);
        Close();
	}

    private void ApplyCurrency()
    {
        Purchasing.Bank.CreditCurrency(Purchasing.Currency.Standard, _coinsToCredit);
    }

    private void SetPosition(RectTransform coin, Vector2 pos, float size)
    {
        coin.anchoredPosition = this.GetScreenPos(pos);
        coin.localScale = Vector3.one * size;
    }

    /// <summary>
    /// Maps normalised coordinates to anchored positions centred on the canvas, using a fixed
    /// height of 1136 and a width from the screen aspect ratio; e.g. on 640x1136, (0.5, 0.5) maps
    /// to (0, 0) and (1, 1) to (320, 568).
    /// </summary>
    private Vector2 GetScreenPos(Vector2 normPos)
    {
        float height = 1136f;
        float width = (float)Screen.width / (float)Screen.height * height;

        normPos.x = (normPos.x * width) - (width / 2f);
        normPos.y = (normPos.y * height) - (height / 2f);

        return normPos;
    }
    /// <summary>
    /// Divides by the real screen size in pixels, giving 0..1 for on-screen points.
    /// </summary>
    private Vector2 GetNormPos(Vector2 screenPos)
    {
        screenPos.x = (screenPos.x / Screen.width);
        screenPos.y = (screenPos.y / Screen.height);
        return screenPos;
    }
}
