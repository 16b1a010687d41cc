/*
 * Lets an object expose its ILocation, a line and position pair.
 */
namespace dk.dalvilix.xmlediconverter.location
{
    public interface IHasLocation
    {
        ILocation Location { get; }
    }
}
