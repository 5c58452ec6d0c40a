using UnityEngine;

namespace Hangar.Purchases
{
    public static class PurchasesManager
    {
        /// <summary>
        /// Connects to the store, which reports the products the player has bought.
        /// </summary>
        public static void Init()
        {
            Store.Billing.Connect(owned => Debug.Log("Purchases: store connected, " + owned.Length + " products owned"));
        }
    }
}
