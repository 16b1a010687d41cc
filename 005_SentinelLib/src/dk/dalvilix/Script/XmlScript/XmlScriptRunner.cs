using System.Collections;
using System.Linq;
using System.Xml;
using dk.welvelio.Log;

namespace dk.dalvilix.Script.XmlScript
{
    /// <summary>
    /// Runs a project's script: an element whose child elements are steps, run in order, each calling a service of
    /// the command's Context (the "Record" key of the context is the record the command is about):
    ///   &lt;Script&gt;
    ///     &lt;SqlExecuteNonQuery&gt;UPDATE ...&lt;/SqlExecuteNonQuery&gt;         ISentinelSqlService.SqlExecuteNonQuery(text)
    ///     &lt;SqlInsert Table="Haendelse"&gt;                               ISentinelSqlService.SqlCreate(Table), the fields set,
    ///       &lt;Field Name="HaendelsesKode"&gt;spurgt&lt;/Field&gt;              then SqlInsert (an insert as a client's)
    ///       &lt;Field Name="Cpr" Record="Cpr"/&gt;
    ///     &lt;/SqlInsert&gt;
    ///     &lt;RunOnClient&gt;                                              ISentinelServerService.RunOnClient: the client gets
    ///       &lt;Field Name="cpr" Record="Cpr"/&gt;                           RunOnClient{Context: the fields, Script: the first
    ///       &lt;Besked&gt;Husk at spoerge om vaccination&lt;/Besked&gt;           other child element}
    ///     &lt;/RunOnClient&gt;
    ///   &lt;/Script&gt;
    /// A Field's value is its text, or with Record="X" the value of the record's field X.
    /// A step that fails is logged and the script stops.
    /// </summary>
    public static class XmlScriptRunner
    {
        /// <summary>Runs the steps; false when a step failed (or a service is missing). No script: true.</summary>
        public static bool Run(XmlElement script, IDictionary context)
        {
            if (script == null)
                return true;
            foreach (XmlElement step in script.ChildNodes.OfType<XmlElement>())
            {
                bool ok;
                try
                {
                    ok = RunStep(step, context);
                }
                catch (System.Exception e)
                {
                    Logs.doTryLog("Scriptet fejlede i " + step.Name + ": " + e.Message, LogSeverity.Error);
                    return false;
                }
                if (!ok)
                {
                    Logs.doTryLog("Scriptet fejlede i " + step.Name, LogSeverity.Error);
                    return false;
                }
            }
            return true;
        }

        private static bool RunStep(XmlElement step, IDictionary context)
        {
            switch (step.Name)
            {
                case "SqlExecuteNonQuery":
                    return GetService<ISentinelSqlService>(context).SqlExecuteNonQuery(step.InnerText) >= 0;
                case "SqlInsert":
                    {
                        ISentinelSqlService sql = GetService<ISentinelSqlService>(context);
                        DataRecord record = sql.SqlCreate(step.GetAttribute("Table"));
                        foreach (XmlElement field in step.SelectNodes("Field"))
                            record[field.GetAttribute("Name")] = FieldValue(field, context);
                        return sql.SqlInsert(record);
                    }
                case "RunOnClient":
                    {
                        Hashtable clientContext = new Hashtable();
                        foreach (XmlElement field in step.SelectNodes("Field"))
                            clientContext[field.GetAttribute("Name")] = FieldValue(field, context);
                        XmlElement clientScript = step.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.Name != "Field");
                        GetService<ISentinelServerService>(context).RunOnClient(clientContext, clientScript);
                        return true;
                    }
                default:
                    Logs.doTryLog("Ukendt trin i script: " + step.Name, LogSeverity.Error);
                    return false;
            }
        }

        private static object FieldValue(XmlElement field, IDictionary context)
        {
            return field.HasAttribute("Record") ? (context["Record"] as DataRecord)?[field.GetAttribute("Record")] : field.InnerText;
        }

        public static T GetService<T>(IDictionary context)
        {
            T service = context is Context c ? c.GetService<T>() : context is SubContext s ? s.GetService<T>() : default(T);
            if (service == null)
                throw new System.InvalidOperationException("konteksten har ingen " + typeof(T).Name);
            return service;
        }
    }
}
