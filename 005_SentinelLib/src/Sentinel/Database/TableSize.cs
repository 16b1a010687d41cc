/*
 * Holds one table's name, row count and total megabytes.
 */
namespace Sentinel.Database
{
    /// <summary>Rows and space of one table (GetTableSizes).</summary>
    public class TableSize
    {
        public string TableName { get; set; }
        public int Rows { get; set; }
        public double TotalSpaceMB { get; set; }

        public override string ToString()
        {
            // The invariant culture keeps a dot as the decimal separator, and 0.### rounds
            // 12.34567 to 12.346.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}: {1} raekker, {2:0.###} MB", TableName, Rows, TotalSpaceMB);
        }
    }
}
