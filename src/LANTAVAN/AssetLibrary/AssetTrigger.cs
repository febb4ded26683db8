/*
 * Decides whether a content bundle should be loaded, based on its metadata and the player's state.
 * A durable purchase of the bundle's product wins first. Otherwise each soft or hard trigger
 * string, such as "stars(100)", is split into a name and a value and checked in turn until one
 * passes. Manual triggers are one-shot flags that are consumed when they match.
 */
using System;
using System.Collections.Generic;
using LANTAVAN.Server;
using LANTAVAN.Server.Core.LocalData;

namespace LANTAVAN.AssetLibrary
{
	public static class AssetTrigger
	{
		/// <summary>
		/// Reports which rule was checked last, or which rule made the bundle required.
		/// </summary>
		public enum TriggerCondition
		{
			Required = 0,
			Manual,
			Purchase,
			Stars,
			Theme,
			Promo
		};

		private static HashSet<string> _manualTriggers;

		/// <summary>
		/// Created on first read, and setting it to null recreates an empty set on the next read.
		/// </summary>
		public static HashSet<string> ManualTriggers 
		{
			get
			{
				return _manualTriggers ?? (_manualTriggers = new HashSet<string>());
			}
			set 
			{
				_manualTriggers = value;
			}
		}

	    /// <summary>
	    /// Convenience overload that discards the product id and condition outputs.
	    /// </summary>
	    public static bool IsBundleRequired(AssetMetaData assetData, bool softCheck)
	    {
	        TriggerCondition reason = TriggerCondition.Required;
            var productId = string.Empty;

            return IsBundleRequired(assetData, softCheck, ref productId, ref reason);
	    }

        public static bool IsBundleRequired(AssetMetaData assetData, bool softCheck, ref string productId, ref TriggerCondition triggerMet)
        {
            // Outputs are reset first, so callers never see stale values from an earlier call.
            productId = string.Empty;
            triggerMet = TriggerCondition.Required;
            
			var triggers = softCheck ? new List<string>(assetData.SoftTrigger) : new List<string>(assetData.HardTrigger);

			if (!string.IsNullOrEmpty(assetData.ProductId))
			{
				// The product id is reported even when it has not been purchased.
				productId = assetData.ProductId;

			    if (CheckPurchasedTrigger(assetData.ProductId))
			    {
			        triggerMet = TriggerCondition.Purchase;
			        return true;
			    }
			}

            return ValidateTriggers(ExtractTriggerInfo(new List<string>(triggers), "0"), ref triggerMet);
        }

        /// <summary>
        /// "stars(100)" gives key "stars" and value "100", and "manual()" gives an empty value
        /// replaced by defaultVal. A trigger without parentheses, like "required", gets its own
        /// name as value. Duplicate names make Dictionary.Add throw.
        /// </summary>
        private static Dictionary<string, string> ExtractTriggerInfo(List<string> triggers, string defaultVal)
		{
			// collect only the extra trigger info and store in a new dictionary
			// e.g. stars(100) will be stored with the key 'stars' and a value '100'
			var trigVals = new Dictionary<string, string>();
			for (int i = 0; i < triggers.Count; i++)
			{
				var values = triggers[i].Split('(');
                var keyValue = values[0];
                var itemVal = values[values.Length - 1].Split(')')[0];

			    if (string.IsNullOrEmpty(itemVal))
			    {
			        itemVal = defaultVal;
			    }

                trigVals.Add(keyValue, itemVal);
			}

		    return trigVals;
		}

		private static bool ValidateTriggers(Dictionary<string, string> triggers, ref TriggerCondition triggerMet)
		{
			var trigResult = false;

			// Stops at the first passing trigger. If none pass, triggerMet holds the condition of
			// the last recognised trigger checked.
			foreach (var trigger in triggers)
			{
                TriggerCheck(trigger.Key, trigger.Value, ref trigResult, ref triggerMet);

				if (trigResult)
				{
					break;
				}
			}
            return trigResult;
        }

		private static void TriggerCheck(string trigger, string value, ref bool result, ref TriggerCondition triggerMet)
		{
			switch (trigger)
			{
				case "required":
			    case "Required":
                    result = true;
			        triggerMet = TriggerCondition.Required;
			        break;
				case "manual":
			    case "Manual":
			        // A manual match consumes the flag, so it only passes once.
			        result = !string.IsNullOrEmpty(value) && ManualTriggerCheck(value);
			        triggerMet = TriggerCondition.Manual;

			        break;
				case "stars":
				case "Stars":
			        // Stars and theme values must be numeric, or Convert.ToInt32 throws a
			        // FormatException.
			        result = StarCount(Convert.ToInt32(value));
			        triggerMet = TriggerCondition.Stars;
					break;
                case "theme":
                case "Theme":
			        result = ThemeCheck(Convert.ToInt32(value));
                    triggerMet = TriggerCondition.Theme;
					break;
                case "promo":
                case "Promo":
			        result = PromotionCheck(value);
                    triggerMet = TriggerCondition.Promo;
			        break;
				// Unknown trigger names leave result and triggerMet unchanged.
				default:
					break;
			}
		}

		private static bool ManualTriggerCheck(string trigger)
		{
			var ret = ManualTriggers.Contains(trigger);
			if (ret)
			{
				ManualTriggers.Remove(trigger);
			}
			return ret;
		}

		private static bool CheckPurchasedTrigger(string productId)
		{
			return WalletAssistant.DurablePurchases.Contains(productId);
		}

        private static bool StarCount(int starProgress)
        {
            // Passes when the total is equal to or greater than the threshold.
            return GameStateAssistant.RetrieveUserTotalStarCount() >= starProgress;
        }

        private static bool ThemeCheck(int theme)
        {
            return ConfigAssistant.Theme == theme;
        }

        private static bool PromotionCheck(string promoName)
        {
            return ConfigAssistant.CrossPromotionList.Contains(promoName);
        }
    }
}
