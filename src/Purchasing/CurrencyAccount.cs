/*
 * Holds a balance in one currency and notifies listeners through OnUpdated after every change or
 * Refresh. Debits are refused when they would make the balance negative.
 */
using System;

namespace Purchasing
{
    public abstract class CurrencyAccount
    {
        public abstract Currency currency { get; }
        protected  abstract int _amount { get; set; }
        /// <summary>
        /// The empty default delegate lets the methods raise the event without a null check.
        /// </summary>
        public event Action<int> OnUpdated = delegate { };

        public int Amount
        {
            get { return _amount; }
        }

        public bool DebitBalance(int amountToDebit)
        {
            // Example: with a balance of 10, a debit of 15 returns false and changes nothing,
            // while a debit of 10 leaves 0.
            if (_amount - amountToDebit >= 0)
            {
                _amount -= amountToDebit;
                OnUpdated(_amount);
                return true;
            }
            return false;
        }

        public void CreditBalance(int amountToCredit)
        {
            _amount += amountToCredit;
            OnUpdated(_amount);
        }
		
        public void Refresh()
        {
            OnUpdated(_amount);   
        }
	}
}
