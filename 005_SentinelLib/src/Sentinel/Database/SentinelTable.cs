/*
 * Returns a record element's table name by handing it to ComUtil.TableName.
 */
using System.Xml;

namespace Sentinel.Database
{
    public static class SentinelTable
    {
        public static string GetTableName(XmlElement record)
        {
            return ComUtil.TableName(record);
        }
    }
}
