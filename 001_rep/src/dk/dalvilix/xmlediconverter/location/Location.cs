/*
 * A mutable pair of line and position. One constructor takes raw numbers, and the other copies the
 * values of any ILocation, so later changes to that source are not seen.
 */
namespace dk.dalvilix.xmlediconverter.location
{
    public class Location : ILocation
    {
        public long Line { get { return line; } set { line = value; } }
        public long Pos { get { return pos; } set { pos = value; } }

        private long line = -1L;
        private long pos = -1;

        public Location(int line, int pos)
        {
            this.line = line;
            this.pos = pos;
        }
        public Location(ILocation location)
        {
            this.line = location.Line;
            this.pos = location.Pos;
        }

    }
}
