/*
 * Shows the player's life count and a timer, both read from LifeTracker.Instance. Start sets the
 * timer once, and Update refreshes it about every 0.95 seconds. SetLifeIndicator is added to
 * LifeTracker.LifeUpdatedEvent in OnBegin and removed in OnEnd, and it rewrites both count and
 * timer when the tracker reports a change. In unlimited-lives mode the life object is hidden, the
 * infinity object is shown and the given time is displayed. Otherwise the timer shows mm:ss or, at
 * full lives, the localized lifeDispFull text.
 */
using UnityEngine;
using UnityEngine.UI;

using System;
using System.Collections.Generic;

using Purchasing;

namespace UserInterface.Global {
	public class HeartCurrencyDisplay : CurrencyDisplay {
        /// <summary>
        /// Seconds between timer refreshes in Update.
        /// </summary>
        const float _TICK_EVERY = 0.95f;
		protected override List<StoreProduct> Products {
			get { return new List<StoreProduct>(); }
		}
		protected override int Amount {
			get { return LifeTracker.Instance.Life; }
		}

		protected override void OnBegin() {
			LifeTracker.LifeUpdatedEvent += SetLifeIndicator;
		}
		void Start() {
			SetTimer( LifeTracker.Instance.GetRemaining() );
		}

		void SetLifeIndicator( int amount, TimeSpan time ) {
			SetAmount( amount );
			SetTimer( time );
		}
        float _ticker;
        [SerializeField]
        Text _timerText;
        [SerializeField]
        GameObject _lifeObject;
        [SerializeField]
        GameObject _infinityObject;
        /// <summary>
        /// Each SetActive call runs only when the object is not already in the wanted state.
        /// </summary>
        void SetTimer(TimeSpan time)
		{
            if(LifeTracker.Instance.UnlimitedLives())
            {
                string timerStr;

                // Time of an hour or more is shown as whole hours rounded up: 1h05m shows 2. Days
                // are counted in, so 25 hours shows 25.
                if (time >= TimeSpan.FromHours(1))
                {
                    int hour = (int)Math.Ceiling(time.TotalHours);
                    timerStr = string.Format(LANTAVAN.Localization.LocalizationMediator.Localize("getLifeTimeHours"), hour);
                }
                else
                {

                    // Under an hour, minutes and seconds are shown with two digits each: 4 minutes
                    // 7 seconds gives "04:07".
                    timerStr = string.Format("{0:00}:{1:00}", time.Minutes, time.Seconds);
                }

                _timerText.text = timerStr;

                if (_lifeObject.activeSelf) _lifeObject.SetActive(false);
                if (!_infinityObject.activeSelf) _infinityObject.SetActive(true);
            }
            else
            {
                // At full lives the localized lifeDispFull text replaces the time; otherwise the
                // Minutes and Seconds parts are shown as mm:ss. The count is then rewritten from
                // Life, because Update calls this without passing an amount.
                _timerText.text = LifeTracker.Instance.IsFullLives() ? LANTAVAN.Localization.LocalizationMediator.Localize("lifeDispFull") : string.Format("{0:00}:{1:00}", time.Minutes, time.Seconds);

                if (!_lifeObject.activeSelf) _lifeObject.SetActive(true);
                if (_infinityObject.activeSelf) _infinityObject.SetActive(false);
                SetAmount(LifeTracker.Instance.Life);
            }
        }
		protected override void OnEnd() {
			LifeTracker.LifeUpdatedEvent -= SetLifeIndicator;
		}
		public override void OpenCurrency()
		{
            UserInterface.System.PopupMachine.Spawn( new GetLifePopup(), true );
			AnalyticsMediator.FireEvent("General:Buttons:OpenedLives");
		}
		/// <summary>
		/// The ticker resets to 0 rather than subtracting the interval, so leftover time is dropped
		/// and refreshes come slightly more than 0.95 seconds apart.
		/// </summary>
		void Update() {
            _ticker += Time.deltaTime;
            if (_ticker < _TICK_EVERY) { return; }
            _ticker = 0;
            SetTimer(LifeTracker.Instance.GetRemaining());
		}
	}
}
