// Billing stand-in: no app store or payment service is here. Every purchase answers unpaid; only a
// test's own call sets Paid.
using System;

namespace Billing
{
    public static class Store
    {
        /// <summary>Set only by a test's own call.</summary>
        public static bool Paid;

        /// <summary>Asks for a product; the callback runs only once it is paid.</summary>
        public static void Buy(string product, Action purchased)
        {
            if (!Paid)
            {
                Console.WriteLine(product + " not paid");
                return;
            }
            purchased();
        }
    }
}
