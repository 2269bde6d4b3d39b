// Stands in for the billing service: every purchase answers unpaid unless a test sets Paid.
using System;

namespace Plugins
{
    public static class BillingService
    {
        /// <summary>
        /// What every purchase answers; false unless a test sets it.
        /// </summary>
        public static bool Paid;

        public static void Purchase(string productId, Action<bool> done)
        {
            done(Paid);
        }
    }
}
