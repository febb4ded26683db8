using UnityEngine;
using UnityEngine.UI;

using System.Collections;
using System.Collections.Generic;

using Purchasing;

namespace UserInterface.Global {
	/// <summary>
	/// The coin counter, or with another currency set the counter of that currency (the bar's
	/// diamonds). A change of balance counts up or down to the new amount; when a source
	/// was set beforehand (coins flying in from a popup), the count waits for them to land and
	/// then plays the hit particles. Tapping it opens the store.
	/// </summary>
	public class StandardCurrencyDisplay : CurrencyDisplay {
		const float _COUNT_TIME = 0.6f;
		const float _FLIGHT_TIME = 0.5f;

		[SerializeField]	private		Currency			_currency			= Currency.Standard;
		[SerializeField]	private		RectTransform		_destination		= null;
		[SerializeField]	private		ParticleSystem		_hitParticles		= null;

		static StandardCurrencyDisplay _instance;

		int _shown;
		int _target;
		bool _hasSource;
		Coroutine _counting;

		static StandardCurrencyDisplay Instance {
			get {
				if(_instance == null) { _instance = FindObjectOfType<StandardCurrencyDisplay>(); }
				return _instance;
			}
		}

		protected override List<StoreProduct> Products {
			get { return new List<StoreProduct>(); }
		}
		protected override int Amount {
			get { return Bank.Amount( _currency ); }
		}

		protected override void OnBegin() {
			if(_currency == Currency.Standard) { _instance = this; }
			_shown = _target = Amount;
			Bank.Subscribe( _currency, OnAmountChanged );
		}
		protected override void OnEnd() {
			Bank.Unsubscribe( _currency, OnAmountChanged );
			if(_instance == this) { _instance = null; }
		}
		protected override void SetAmount( int amount ) {
			_shown = amount;
			base.SetAmount( amount );
		}
		public override void OpenCurrency() {
			UserInterface.System.PopupMachine.Spawn( new GlobalStorePopup(), true );
			AnalyticsMediator.FireEvent("General:Buttons:OpenedCoins");
		}

		void OnAmountChanged( int amount ) {
			_target = amount;
			if(_counting != null) { StopCoroutine( _counting ); }
			if(!gameObject.activeInHierarchy) {
				SetAmount( amount );
				_hasSource = false;
				return;
			}
			_counting = StartCoroutine( CountTo( _hasSource ) );
			_hasSource = false;
		}

		IEnumerator CountTo( bool fromSource ) {
			if(fromSource) {
				yield return new WaitForSeconds( _FLIGHT_TIME );
				PlayHits();
			}
			int from = _shown;
			float start = Time.time;
			while(Time.time - start < _COUNT_TIME) {
				SetAmount( (int)Mathf.Lerp( from, _target, (Time.time - start) / _COUNT_TIME ) );
				yield return null;
			}
			SetAmount( _target );
			_counting = null;
		}

		void PlayHits() {
			if(_hitParticles != null) { _hitParticles.Play(); }
		}

		/// <summary>
		/// The next change of balance comes from coins flying in from this world position.
		/// </summary>
		public static void SetParticleSource( Vector3 worldPos ) {
			if(Instance == null) { return; }
			Instance._hasSource = true;
		}

		/// <summary>
		/// Where flying coins land: the coin icon.
		/// </summary>
		public static RectTransform GetDestination() {
			if(Instance == null) { return null; }
			return Instance._destination != null ? Instance._destination : Instance.transform as RectTransform;
		}

		public static void PlayHitParticles() {
			if(Instance == null) { return; }
			Instance.PlayHits();
		}

		/// <summary>
		/// Shows the final balance at once if a count is still running.
		/// </summary>
		public static void WrapUpIfUnfinished() {
			if(Instance == null || Instance._counting == null) { return; }
			Instance.StopCoroutine( Instance._counting );
			Instance._counting = null;
			Instance.SetAmount( Instance._target );
		}
	}
}
