// Stand-in for the Qihoo 360 SDK (sign-in, pay, statistics). Billing is not rebuilt: a pay always
// answers unpaid, unless a test's own call sets PayAnswer.
using System;

namespace Qihoo
{
    public static class QihooSDK
    {
        public static bool LogEnabled { get; private set; }
        /// <summary>What Pay answers: false (unpaid). Only a test may set it.</summary>
        public static bool PayAnswer;

        public static void SetLogEnabled(bool enabled) { LogEnabled = enabled; }

        /// <summary>A statistics event: written to the log only.</summary>
        public static void Stat(string evt, params object[] values)
        {
            Console.WriteLine("[360 stat] " + evt + " " + string.Join(",", values));
        }

        public static void Pay(string goodsId, string goodsName, int price, Action<bool> onResult)
        {
            Console.WriteLine("[360 pay] " + goodsId + " " + goodsName + " " + price + " -> " + (PayAnswer ? "paid" : "unpaid"));
            onResult(PayAnswer);
        }
    }
}
