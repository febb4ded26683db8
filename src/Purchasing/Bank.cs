/*
 * Routes balance operations to per-currency accounts, which it fetches lazily from
 * Store.Contract.VirtualAccounts and then caches. Each public method first checks that the
 * currency has an account. When it does not, the method logs an error and does nothing, returning
 * false or 0 where a value is expected.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Purchasing
{

    public static class Bank
    {
        private static Dictionary<Currency, CurrencyAccount> _accounts;
        private static Dictionary<Currency, CurrencyAccount> _Accounts
        {
            get
            {
                 if(_accounts == null)
                    _accounts = Store.Contract.VirtualAccounts;
                return _accounts;
            }
        }

        /// <summary>
        /// Returns false when the account is missing or holds too little; CurrencyAccount refuses
        /// any debit that would go below zero.
        /// </summary>
        public static bool DebitCurrency(Currency currency,
            int amount)
        {
            if (!AccountExists(currency))
            {
                return false;
            }
            return _Accounts[currency].DebitBalance(amount);
        }

        public static void CreditCurrency(Currency currency, int amount)
        {
            if (!AccountExists(currency))
            {
                return;
            }
            _Accounts[currency].CreditBalance(amount);
        }

        private static bool AccountExists(Currency currency)
        {
            if (_Accounts != null && _Accounts.ContainsKey(currency))
                return true;
            Debug.LogError(string.Format("Currency {0} not found", currency));
            return false;
        }

        public static void Subscribe(Currency currency, Action<int> subscriber)
        {
            if (!AccountExists(currency))
            {
                return;
            }
            // The subscriber is called with the new balance after every credit, successful debit
            // or Refresh.
            _Accounts[currency].OnUpdated += subscriber;
        }

        public static void Unsubscribe(Currency currency, Action<int> unsubscriber)
        {
            if (!AccountExists(currency))
            {
                return;
            }
            _Accounts[currency].OnUpdated -= unsubscriber;
        }

        public static int Amount(Currency currency)
        {
            if (!AccountExists(currency))
            {
                return 0;
            }
            return _Accounts[currency].Amount;

        }

        /// <summary>
        /// This re-sends each account's current balance to its subscribers, for example so the UI
        /// can redraw.
        /// </summary>
        public static void Refresh()
        {
            foreach (var account in _Accounts)
            {
                account.Value.Refresh();
            }
        }
    }
}
