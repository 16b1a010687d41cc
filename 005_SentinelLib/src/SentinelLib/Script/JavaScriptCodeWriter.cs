/*
 * Declares an internal ICodeWriter implementation whose only member is an empty parameterless
 * constructor.
 */
using dk.dalvilix.ScriptControl;
namespace SentinelLib.Script
{
    internal class JavaScriptCodeWriter: ICodeWriter
    {
        public JavaScriptCodeWriter()
        {
        }
    }
}
