/*
 * These service interfaces are registered in a Context by type. XmlScriptRunner fetches them there
 * to carry out script steps.
 */
using System;
using System.Collections;
using System.Xml;

namespace dk.dalvilix.Script.XmlScript
{
    /// <summary>What a project's scripts may ask of the server.</summary>
    public interface ISentinelServerService
    {
        bool IsSignedUp(string ydernr, string initialer, string projectname);

        bool ChangeSignUp(string ydernr, string initialer, string projectName, bool tilmeld);

        /// <summary>
        /// XmlScriptRunner passes a Hashtable built from the step's Field elements, and the step's
        /// first non-Field child element, which may be null.
        /// </summary>
        object RunOnClient(IDictionary initialClientContext, XmlNode script);

        Version GetClientVersion();

        void SynchronizeWithCentralServer(bool onlydata);
    }

    public interface ISentinelCommonService
    {
        Version GetVersion();
    }

    /// <summary>The local database, for a project's scripts.</summary>
    public interface ISentinelSqlService
    {
        /// <summary>
        /// XmlScriptRunner treats a negative result as a failed step.
        /// </summary>
        int SqlExecuteNonQuery(string statement);

        DataRecords SqlQuery(string tablename, string query);

        DataRecord SqlGetOrCreate(string tablename, string query);

        bool SqlInsertOrUpdate(DataRecord dataRecord);

        DataRecord SqlQuerySingle(string tablename, string query);

        /// <summary>
        /// XmlScriptRunner fills the fields of the returned record and then passes it to SqlInsert.
        /// </summary>
        DataRecord SqlCreate(string tablename);

        bool SqlInsert(DataRecord dataRecord);

        bool SqlUpdate(DataRecord dataRecord);
    }
}
