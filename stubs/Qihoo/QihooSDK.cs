// Stand-in for the Qihoo 360 SDK (sign-in, pay, statistics). Sign-in and billing are not rebuilt:
// sign-in hands back a guest account, and a pay answers unpaid unless a test's own call sets PayAnswer.
using System;
using System.Collections.Generic;

namespace Qihoo
{
    public static class QihooSDK
    {
        public static bool LogEnabled { get; private set; }
        /// <summary>What Pay answers: false (unpaid). Only a test may set it.</summary>
        public static bool PayAnswer;

        static readonly string guestId = new System.Random().Next(100000, 999999).ToString();

        /// <summary>Signs in a guest account: answers the SDK's JSON {status, data:{token,id,name,avatar,sex,area,nick}}.</summary>
        public static void Login(Action<string> onResult)
        {
            onResult("{\"status\":\"ok\",\"data\":{\"token\":\"guest-token-" + guestId + "\",\"id\":\"" + guestId
                + "\",\"name\":\"guest" + guestId + "\",\"avatar\":\"\",\"sex\":\"\",\"area\":\"\",\"nick\":\"游客" + guestId + "\"}}");
        }

        public static void SetLogEnabled(bool enabled) { LogEnabled = enabled; }

        /// <summary>A statistics event: written to the log only.</summary>
        public static void Stat(string evt, params object[] values)
        {
            Console.WriteLine("[360 stat] " + evt + " " + string.Join(",", values));
        }

        /// <summary>What was shared, in order.</summary>
        public static readonly List<string> Shared = new List<string>();

        /// <summary>Sharing is not rebuilt: written to the log and kept in Shared.</summary>
        public static void Share(string text)
        {
            Console.WriteLine("[360 share] " + text);
            Shared.Add(text);
        }

        /// <summary>The orders paid, in order: the billing server would tell the game's server of each.</summary>
        public static readonly List<string> Paid = new List<string>();

        /// <summary>Billing is not rebuilt: answers PayAnswer, and keeps the order when paid.</summary>
        public static void Pay(string orderId, string goodsName, int price, Action<bool> onResult)
        {
            Console.WriteLine("[360 pay] " + orderId + " " + goodsName + " " + price + " -> " + (PayAnswer ? "paid" : "unpaid"));
            if (PayAnswer) Paid.Add(orderId);
            onResult(PayAnswer);
        }
    }
}
