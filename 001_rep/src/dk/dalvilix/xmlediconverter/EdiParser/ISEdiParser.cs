/*
 * Parser contract: set a handler, parse a TextReader to a bool, and query line and char counters.
 */
using System.IO;

namespace dk.dalvilix.xmlediconverter.EdiParser
{
    internal interface ISEdiParser
    {
        int getlineno();

        int getcharno();

        void setResponse(ISEDIParserHandler resp);

        bool parse(TextReader r);
    }
}
