/*
 * Declares an internal class whose only member is an empty parameterless constructor.
 */
namespace SentinelLib.Script
{
    internal class IndentedTextWriter 
    {
        public IndentedTextWriter()
        {
        }
    }
}
