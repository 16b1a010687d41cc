/*
 * An empty marker interface; it declares no members to implement.
 */
namespace dk.dalvilix.ScriptControl
{
    public interface ICodeWriter
    {
    }
}
