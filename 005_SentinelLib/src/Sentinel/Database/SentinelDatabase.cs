/*
 * The four constructor values build the connection string, and each Execute, Scalar or Query call
 * opens its own connection through Open and disposes it before returning, so calls share no
 * connection or transaction. Command binds the i-th argument as @pi, with null sent as DBNull.
 * Every SetStatus overload ends in one private method that reads the existing row, lets Decide
 * choose the Status and Vaerdi to store for each update type, then updates or inserts; failures
 * there are logged, not thrown.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using dk.welvelio.Log;

namespace Sentinel.Database
{
    /// <summary>
    /// A Sentinel database on SQL Server: connections, statements with values as parameters (@p0, @p1, ...) and the
    /// status rows (table S__Status, one row per Ydernr, Navn, Sub1, Sub2; "" where a part is not used).
    /// </summary>
    public class SentinelDatabase
    {
        /// <summary>
        /// Kept only to build the connection string on every Open; no connection is held between
        /// calls.
        /// </summary>
        protected string server, databaseName, user, password;

        public SentinelDatabase(string server, string databaseName, string user, string password)
        {
            this.server = server;
            this.databaseName = databaseName;
            this.user = user;
            this.password = password;
        }

        protected string ConnectionString(string database, string login, string pwd)
        {
            // The values are joined without quoting; Pooling=false makes each Open a new physical
            // connection that disposal really closes.
            return "Server=" + server + ";User ID=" + login + ";Password=" + pwd + ";Database=" + database + ";Pooling=false";
        }

        protected SqlConnection Open()
        {
            // The caller owns the open connection and must dispose it, as Execute, Scalar and
            // Query do with using.
            SqlConnection connection = new SqlConnection(ConnectionString(databaseName, user, password));
            connection.Open();
            return connection;
        }

        protected static SqlCommand Command(SqlConnection connection, string sql, object[] args, SqlTransaction transaction = null)
        {
            // Parameter names follow argument position: args {"x", null} bind @p0 = "x" and @p1 =
            // DBNull. AddWithValue infers each SQL type from the value.
            SqlCommand command = new SqlCommand(sql, connection, transaction);
            for (int i = 0; i < args.Length; i++)
                command.Parameters.AddWithValue("@p" + i, args[i] ?? DBNull.Value);
            return command;
        }

        /// <summary>Runs sql with args as @p0, @p1...; the rows changed. Throws SqlException.</summary>
        protected internal int Execute(string sql, params object[] args)
        {
            using (SqlConnection connection = Open())
                return Command(connection, sql, args).ExecuteNonQuery();
        }

        protected object Scalar(string sql, params object[] args)
        {
            using (SqlConnection connection = Open())
            {
                object value = Command(connection, sql, args).ExecuteScalar();
                // null both when the query returns no row (ExecuteScalar gives null) and when the
                // first column is NULL.
                return value == DBNull.Value ? null : value;
            }
        }

        /// <summary>The rows of a query, each as column name -> value (DBNull as null), at most maxCount (all when &lt;= 0).</summary>
        protected List<Dictionary<string, object>> Query(string sql, int maxCount, params object[] args)
        {
            List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
            using (SqlConnection connection = Open())
            using (SqlDataReader reader = Command(connection, sql, args).ExecuteReader())
            {
                // The limit is checked before Read, so with maxCount 1 only one row is fetched
                // even if more match.
                while ((maxCount <= 0 || rows.Count < maxCount) && reader.Read())
                {
                    // Column lookup ignores case, so row["status"] finds Status; a repeated column
                    // name keeps the later column's value.
                    Dictionary<string, object> row = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                    for (int i = 0; i < reader.FieldCount; i++)
                        row[reader.GetName(i)] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                    rows.Add(row);
                }
            }
            return rows;
        }

        public void SetStatus(string name, string sub1, string sub2, int status, double value, DateTime time, string text)
        {
            // Ydernr "" and AlwaysSet for both fields, which reaches Decide's default branch, so
            // the given status and value are stored.
            SetStatus("", name, sub1, sub2, status, value, time, text, StatusFieldUpdateType.AlwaysSet, StatusFieldUpdateType.AlwaysSet, false);
        }

        /// <summary>clearSubStatus: the rows of the same name and sub1 with another sub2 are removed first.</summary>
        public void SetStatus(string name, string sub1, string sub2, int status, double value, DateTime time, string text, bool clearSubStatus)
        {
            SetStatus("", name, sub1, sub2, status, value, time, text, StatusFieldUpdateType.AlwaysSet, StatusFieldUpdateType.AlwaysSet, clearSubStatus);
        }

        public void SetStatus(string name, string sub1, string sub2, int status, double value, DateTime time, string text, StatusFieldUpdateType statusUpdate, StatusFieldUpdateType valueUpdate)
        {
            // Stored under Ydernr "", without clearing sibling rows.
            SetStatus("", name, sub1, sub2, status, value, time, text, statusUpdate, valueUpdate, false);
        }

        public void SetStatus(string name, string sub1, string sub2, int status, double value, DateTime time, string text, StatusFieldUpdateType statusUpdate, StatusFieldUpdateType valueUpdate, bool clearSubStatus)
        {
            SetStatus("", name, sub1, sub2, status, value, time, text, statusUpdate, valueUpdate, clearSubStatus);
        }

        public void SetStatus(string ydernr, string name, string sub1, string sub2, int status, double value, DateTime time, string text, StatusFieldUpdateType statusUpdate, StatusFieldUpdateType valueUpdate)
        {
            SetStatus(ydernr, name, sub1, sub2, status, value, time, text, statusUpdate, valueUpdate, false);
        }

        private void SetStatus(string ydernr, string name, string sub1, string sub2, int status, double value, DateTime time, string text, StatusFieldUpdateType statusUpdate, StatusFieldUpdateType valueUpdate, bool clearSubStatus)
        {
            // null parts become "" to match the table's empty-string convention; key supplies
            // @p0..@p3 to every statement below.
            object[] key = { ydernr ?? "", name ?? "", sub1 ?? "", sub2 ?? "" };
            const string where = " WHERE Ydernr = @p0 AND Navn = @p1 AND Sub1 = @p2 AND Sub2 = @p3";
            try
            {
                // The siblings that differ only in Sub2 go before the read, while the row with
                // this Sub2 stays and is updated.
                if (clearSubStatus)
                    Execute("DELETE FROM S__Status WHERE Ydernr = @p0 AND Navn = @p1 AND Sub1 = @p2 AND Sub2 <> @p3", key);
                // One row is enough, because the four key parts identify the row.
                List<Dictionary<string, object>> old = Query("SELECT Status, Vaerdi FROM S__Status" + where, 1, key);
                bool exists = old.Count > 0;
                // status is passed to Decide as a double, so a new Status is bound as a double
                // parameter.
                object newStatus = Decide(statusUpdate, exists, exists ? old[0]["Status"] : null, status);
                object newValue = Decide(valueUpdate, exists, exists ? old[0]["Vaerdi"] : null, value);
                // DateTime.MinValue is stored as NULL in Tidspunkt.
                object tid = time == DateTime.MinValue ? null : (object)time;
                // Tekst and Tidspunkt are always overwritten; Opdateret is the local DateTime.Now,
                // whatever time says.
                if (exists)
                    Execute("UPDATE S__Status SET Status = @p4, Vaerdi = @p5, Tidspunkt = @p6, Tekst = @p7, Opdateret = @p8" + where, key[0], key[1], key[2], key[3], newStatus, newValue, tid, text, DateTime.Now);
                else
                    Execute("INSERT INTO S__Status (Ydernr, Navn, Sub1, Sub2, Status, Vaerdi, Tidspunkt, Tekst, Opdateret) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8)", key[0], key[1], key[2], key[3], newStatus, newValue, tid, text, DateTime.Now);
            }
            catch (Exception e)
            {
                // Every failure, including a lost connection, is only logged, and the caller gets
                // no signal.
                Logs.doTryLog("Kan ikke saette status " + name + "/" + sub1 + "/" + sub2 + ": " + e.Message, LogSeverity.Error);
            }
        }

        /// <summary>
        /// NoUpdate keeps an existing value and uses the new one only for a new row. UpdateOnly
        /// writes to an existing row but stores NULL on insert. SetIfHigher keeps the larger: old 3
        /// with value 5 stores 5, old 7 stays 7, and a NULL or missing old takes the value.
        /// Anything else stores the value.
        /// </summary>
        private static object Decide(StatusFieldUpdateType type, bool exists, object old, double value)
        {
            switch (type)
            {
                case StatusFieldUpdateType.NoUpdate: return exists ? old : value;
                case StatusFieldUpdateType.UpdateOnly: return exists ? (object)value : null;
                case StatusFieldUpdateType.SetIfHigher: return old == null || value > Convert.ToDouble(old) ? value : old;
                default: return value;
            }
        }
    }
}
