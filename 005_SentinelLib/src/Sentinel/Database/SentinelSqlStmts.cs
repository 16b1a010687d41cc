namespace Sentinel.Database
{
    /// <summary>Given SQL run through FasteTabellerContext.ExecuteCommand.</summary>
    public static class SentinelSqlStmts
    {
        /// <summary>Rows whose Slettet is NULL count as not deleted (the queries test Slettet != 1).</summary>
        public static string FixSoftDeleteProblems()
        {
            return "UPDATE Haendelse SET Slettet = 0 WHERE Slettet IS NULL";
        }
    }
}
