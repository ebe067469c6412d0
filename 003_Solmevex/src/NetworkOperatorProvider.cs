using System;
using System.Collections.Generic;

namespace Solmevex
{
    /// <summary>
    /// The mobile network operators the GPRS routes window offers, read from the resource
    /// network_operator_numbers_MCCMNCs_v2: one operator a line, as "MCC,MNC,name".
    /// </summary>
    public static class NetworkOperatorProvider
    {
        public class NetworkOperator
        {
            public string MCC;
            public string MNC;
            public string Name;

            public override string ToString()
            {
                return Name + " (" + MCC + " " + MNC + ")";
            }
        }

        public static List<NetworkOperator> NetworkOperators = new List<NetworkOperator>();

        /// <summary>
        /// Reads the list again on every call, so each window sees the same complete list.
        /// </summary>
        public static void PopulateNetworkProviders()
        {
            NetworkOperators.Clear();
            foreach (string line in Properties.Resources.network_operator_numbers_MCCMNCs_v2.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] fields = line.Split(new[] { ',' }, 3);
                if (fields.Length == 3)
                {
                    NetworkOperators.Add(new NetworkOperator { MCC = fields[0].Trim(), MNC = fields[1].Trim(), Name = fields[2].Trim() });
                }
            }
        }
    }
}
