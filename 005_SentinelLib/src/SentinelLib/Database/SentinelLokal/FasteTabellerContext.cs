using System;

namespace SentinelLib.Database.SentinelLokal
{
    /// <summary>Runs given SQL on the local database (got from SentinelLokalDatabase.GetLokalTabellerContext).</summary>
    public class FasteTabellerContext : IDisposable
    {
        private readonly global::Sentinel.Database.SentinelDatabase database;

        internal FasteTabellerContext(global::Sentinel.Database.SentinelDatabase database)
        {
            this.database = database;
        }

        /// <summary>Runs command with {0}, {1}... bound to parameters as values; the rows changed, or -1 on error.</summary>
        public int ExecuteCommand(string command, params object[] parameters)
        {
            for (int i = 0; i < parameters.Length; i++)
                command = command.Replace("{" + i + "}", "@p" + i);
            try
            {
                return database.Execute(command, parameters);
            }
            catch (Exception e)
            {
                global::dk.welvelio.Log.Logs.doTryLog("FasteTabellerContext.ExecuteCommand fejlede: " + e.Message, global::dk.welvelio.Log.LogSeverity.Error);
                return -1;
            }
        }

        public void Dispose()
        {
        }
    }
}
