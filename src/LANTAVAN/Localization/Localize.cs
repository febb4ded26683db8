/*
 * Base for components that show the translation of key. On Start it writes the current text and
 * subscribes to the active source's change event so the text is rewritten, and it unsubscribes on
 * destroy. Subclasses only supply how the text is shown.
 */
using UnityEngine;

namespace LANTAVAN.Localization
{
	public abstract class Localize : MonoBehaviour
	{
		public string key;

		protected abstract void SetText(string text);

		void Start()
		{
			SetText();
			Subscribe();
		}

		void OnDestroy()
		{
			Unsubscribe();
		}

		private void SetText()
		{
			SetText(LocalizeText(key));
		}

		private string LocalizeText(string key)
		{
			return LocalizationMediator.Localize(key);
		}

		private void Subscribe()
		{
			// Listens to the source that is active at Start; replacing Active later does not move
			// this subscription.
			LocalizationMediator.Active.OnLanguageChanged += SetText;
		}

		private void Unsubscribe()
		{
			LocalizationMediator.Active.OnLanguageChanged -= SetText;
		}
	}
}
