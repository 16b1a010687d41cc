using System;
using System.Collections.Generic;

namespace Sentinel.Database
{
    /// <summary>
    /// The kind of a Haendelse, by its HaendelsesKode, from the table S__HaendelsesType (FasteTabeller.xml ships its
    /// first rows; master data may replace them). SentinelLokalDatabase loads the table; an unknown code is an ordinary kind.
    /// </summary>
    public class HaendelsesType
    {
        private static Dictionary<string, HaendelsesType> types = new Dictionary<string, HaendelsesType>(StringComparer.OrdinalIgnoreCase);

        public bool IsVirtual { get; set; }
        public bool IsUnique { get; set; }
        public bool IsPatientUnique { get; set; }
        public bool IsYdernrUnique { get; set; }

        public static HaendelsesType GetHaendelsesType(string kode)
        {
            return types.TryGetValue(kode ?? "", out HaendelsesType type) ? type : new HaendelsesType();
        }

        internal static void SetTypes(Dictionary<string, HaendelsesType> loaded)
        {
            types = loaded;
        }
    }
}
