/*
 * Read-only line and position pair, both held as 64-bit long values.
 */
namespace dk.dalvilix.xmlediconverter.location
{
    public interface ILocation
    {
        long Line { get; }

        long Pos { get; }
    }
}
