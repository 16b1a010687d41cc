/*
 * Holds one error text, with the line and position where it was found if there is one. hasPosition
 * tells the two forms apart, because the one-argument constructor leaves line and pos at -1.
 */
namespace dk.dalvilix.xmlediconverter.Error
{
    /**
     * Klasse der kan indeholde position i en tekstfil og en fejltekst
     */
    public class PosError
    {
        bool hasPosition = false;
        long line = -1L;
        long pos = -1;
        string errortext = "";

        public PosError(string errortext)
        {
            this.hasPosition = false;
            this.errortext = errortext;
        }

        public PosError(long line, long pos, string errortext)
        {
            this.hasPosition = true;
            this.line = line;
            this.pos = pos;
            this.errortext = errortext;
        }

        public bool getHasPosition()
        {
            return hasPosition;
        }

        public long getLine()
        {
            return line;
        }

        public long getPos()
        {
            return pos;
        }

        public string getErrortext()
        {
            return errortext;
        }

        public override string ToString()
        {
            System.Text.StringBuilder errbuf = new System.Text.StringBuilder();
            if (hasPosition)
            {
                errbuf.Append("linie:");
                errbuf.Append(line);
                errbuf.Append(" ");
                errbuf.Append("position:");
                errbuf.Append(pos);
                errbuf.Append(" ");
            }
            errbuf.Append(errortext);
            return errbuf.ToString();
        }
    }
}
