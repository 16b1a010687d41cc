/*
 * Parses EDIFACT text from a TextReader in one pass and reports it as events to an
 * ISEDIParserHandler: startEDI, una, skippedChars, start and end events for segments and elements,
 * subElement, binaryElement and endEDI. The lexer lex reads one character at a time and leaves the
 * character in c and its kind in the field token. readsegstart, readnext and the parse loop all
 * decide from those shared fields, so the order of lex calls matters. A UNA header can change the
 * separators, but only as the first segment. Failed checks go through error, which reports a
 * PosError with the current line and character and then throws; parse catches every exception and
 * returns false.
 */
using dk.dalvilix.xmlediconverter.Error;
using System;
using System.Text;
using System.IO;
using System.Linq;

namespace dk.dalvilix.xmlediconverter.EdiParser
{
    public class SEdiParser : ISEdiParser
    {
        /// <summary>
        /// Never assigned, so it is 0 and differs from the token codes 1 to 6 below.
        /// </summary>
        int t_eof;
        static string ERRORTEXT_FEJL_I_FORBINDELSE_MED_AT_LAESE_BINAERT_DATA = "Fejl i forbindelse med at læse binært data: ";
        static string ERRORTEXT_FEJL_I_FORBINDELSE_MED_AT_LAESE = "Fejl i forbindelse med at læse: ";
        static string ERRORTEXT_ULOVLIGT_SEGMENTNAVN = "Ulovligt segmentnavn: ";
        static string ERRORTEXT_FEJL_I_UNA_SEGMENTET = "Fejl i UNA segmentet";
        static string ERRORTEXT_UVENTET_EOF_I_FORBINDELSE_MED_AT_LAESE_BINAERT_DATA = "Uventet eof i forbindelse med at læse binært data";
        static string ERRORTEXT_SEGMENT_ER_IKKE_RIGTIGT_AFSLUTTET = "Segment er ikke rigtigt afsluttet";
        static string ERRORTEXT_ELEMENT_ER_IKKE_RIGTIGT_AFSLUTTET = "Element er ikke rigtigt afsluttet";
        SEdiParserOptions options;
        ISEDIParserHandler resp;
        TextReader r = null;
        int lineno;
        int charno;
        static char nullchar = '\0';
        char c = '\0';
        int token;
        char segsep;
        char elmsep;
        char decsep;
        char escchr;
        char rsvchr;
        char subsep;

        /// <summary>
        /// Reports first, then throws, so the caller never goes on past a failed check; the
        /// exception ends in parse's catch.
        /// </summary>
        void error(string errortext)
        {
            resp.error(new PosError(lineno, charno, errortext));
            throw new Exception(errortext);
        }

        /// <summary>
        /// Separators are reset to the defaults on every parse, so a UNA read in an earlier parse
        /// does not carry over.
        /// </summary>
        void initparser(TextReader ir)
        {
            this.r = ir;

            lineno = 1;
            charno = 0;
            c = nullchar;

            token = t_eof;
            subsep = ':';
            elmsep = '+';
            decsep = '.';
            escchr = '?';
            rsvchr = ' ';
            segsep = '\'';
        }

        int t_segdelimiter = 1;
        int t_elmdelimiter = 2;
        int t_subdelimiter = 3;
        int t_whitespace = 4;
        int t_char = 5;
        int t_escchr = 6;

        /// <summary>
        /// Line counting in read still runs for every CR or LF that is skipped.
        /// </summary>
        int read(bool IgnoreCRLF)
        {
            int m = read();
            while (IgnoreCRLF && (m == '\r' || m == '\n'))
            {
                m = read();
            }
            return m;
        }

        /// <summary>
        /// charno counts characters on the current line. A newline sets it to 0 and increments
        /// lineno, so the next line's first character is at 1.
        /// </summary>
        int read()
        {
            int m = r.Read();
            charno = charno + 1;
            if (m == '\n')
            {
                charno = 0;
                lineno = lineno + 1;
            }
            return m;
        }

        /// <summary>
        /// The escape character is tested before the separators, so ?+ gives t_escchr with c set to
        /// '+', a plain character. An escape at the very end of the input gives t_eof. The result
        /// is also left in the field token.
        /// </summary>
        int lex()
        {
            try
            {
                int m = read();
                c = (char)m;
                if (m == -1)
                {
                    token = t_eof;
                    c = nullchar;
                }
                else
                if (m == escchr)
                {
                    m = read(options.IgnoreCRLFafterESC);
                    if (m == -1)
                    {
                        token = t_eof;
                        c = nullchar;
                    }
                    else
                    {
                        token = t_escchr;
                        c = (char)m;
                    }

                }
                else if (c == subsep)
                {
                    token = t_subdelimiter;
                }
                else if (c == elmsep)
                {
                    token = t_elmdelimiter;
                }
                else if (c == segsep)
                {
                    token = t_segdelimiter;
                }
                else if (c == '\n' || c == '\r' || c == '\t' || c == ' ')
                {
                    token = t_whitespace;
                }
                else
                {
                    token = t_char;
                }
            }
            catch (IOException e)
            {
                error(ERRORTEXT_FEJL_I_FORBINDELSE_MED_AT_LAESE + e.Message);
            }
            return token;
        }

        void readuna()
        {
            try
            {
                // On entry c already holds the first character after "UNA", read by readsegstart,
                // and it becomes the subelement separator. The other five characters come straight
                // from read, so no escaping or token kinds apply inside the header.
                if (options.IgnoreCRLFinUNA)
                {
                    if (c == '\r' || c == '\n')
                    {
                        c = (char)read(options.IgnoreCRLFinUNA);
                    }
                }
                subsep = c;
                elmsep = (char)read(options.IgnoreCRLFinUNA);
                decsep = (char)read(options.IgnoreCRLFinUNA);
                escchr = (char)read(options.IgnoreCRLFinUNA);
                rsvchr = (char)read(options.IgnoreCRLFinUNA);
                segsep = (char)read(options.IgnoreCRLFinUNA);
            }
            catch (IOException)
            {
                error(ERRORTEXT_FEJL_I_UNA_SEGMENTET);
            }
            // Reported in header order: subelement, element, decimal, escape, reserved, segment.
            resp.una(subsep + "" + elmsep + "" + decsep + "" + escchr + "" + rsvchr + "" + segsep);
        }

        /// <summary>
        /// Collects one value up to the next delimiter or the end of input and leaves that
        /// delimiter in token; the local token mirrors the field because lex sets both. Spaces are
        /// kept, tabs and line breaks are dropped, and escaped characters are kept as themselves.
        /// Example: A ?+B, a tab, then + returns "A +B" with token t_elmdelimiter.
        /// </summary>
        string readnext()
        {
            StringBuilder b = new StringBuilder();
            int token = lex();
            while (token == t_char || token == t_escchr || token == t_whitespace)
            {
                if (token != t_whitespace || c == ' ')
                {
                    b.Append(c);
                }
                token = lex();
            }
            return b.ToString();
        }

        /// <summary>
        /// Example: CR LF NAD+ reports CR LF as skipped characters and returns NAD with token
        /// t_elmdelimiter. Fewer than three name characters before a delimiter return a shorter
        /// name, which parse rejects. At the end of input it returns "" with token t_eof.
        /// </summary>
        string readsegstart(bool unapossible)
        {
            string result = "";
            string spaces = "";
            int token = lex();
            // Flyt over eventelle blanktegn
            while (token == t_whitespace)
            {
                spaces += c;
                token = lex();
            }
            if (spaces.Length > 0)
            {
                resp.skippedChars(spaces);
            }
            // Line breaks between name characters are stepped over. When the loop ends, c and
            // token already hold the character that follows the name.
            for (int i = 0; i < 3 && (token == t_char || c == '\n' || c == '\r'); token = lex())
            {
                if (token == t_char)
                {
                    // Bygger segment navnet op
                    result += c;
                    i++;
                }
            }
            // Only the first segment may be UNA, compared ignoring case. After the header, the
            // real first segment name is read with UNA no longer allowed.
            if (unapossible && result.Equals("UNA", StringComparison.OrdinalIgnoreCase))
            {
                readuna();
                result = readsegstart(false);
            }
            //Flyt over resten af linien
            while (c == '\n' || c == '\r')
            {
                token = lex();
            }
            return result;
        }

        public SEdiParser(ISEDIParserHandler resp, SEdiParserOptions options)
        {
            setResponse(resp);
            setOptions(options);
        }

        /// <summary>
        /// Public so the handler can read the current position while it handles an event.
        /// </summary>
        public int getlineno()
        {
            return lineno;
        }

        public int getcharno()
        {
            return charno;
        }

        public void setResponse(ISEDIParserHandler iresp)
        {
            this.resp = iresp;
        }

        public void setOptions(SEdiParserOptions ioptions)
        {
            this.options = ioptions;
        }

        public bool parse(TextReader r)
        {
            try
            {
                initparser(r);
                resp.startEDI();

                // Læg mærke til at token er en lolaled instance variabel
                // som bliver brugt i mange forskellige metoder.
                string segnavn = readsegstart(true);
                // A segment goes on only when its name has three characters and is followed by the
                // element separator, or by the segment terminator when AllowEmptySegments is set.
                // Anything else leaves the loop for the end check below.
                while (segnavn.Length == 3 && (token == t_elmdelimiter || (options.AllowEmptySegments && token == t_segdelimiter)))
                {
                    // With IgnoreEmptySegments, an empty segment such as ABC' produces no events
                    // at all.
                    if (!options.IgnoreEmptySegments || token != t_segdelimiter)
                    {
                        resp.startSegment(segnavn);
                        bool isUNO = "UNO".Equals(segnavn, StringComparison.OrdinalIgnoreCase);
                        int binlength = 0;
                        int elmno = 0;
                        while (token == t_elmdelimiter)
                        {
                            // During startElement the handler sees charno one past the '+' just
                            // read, which is the position of the element's first character.
                            charno++;
                            elmno++;
                            int subelmno = 0;
                            resp.startElement();
                            charno--;
                            do
                            {
                                // Læse af subelement token i forbindelse med det optionelle binære data i UNO og DOC segementet
                                string subelmvalue = readnext();
                                // Only the end of input can end a value here, so this catches
                                // input that stops in the middle of an element.
                                if (token != t_subdelimiter && token != t_elmdelimiter && token != t_segdelimiter)
                                {
                                    error(ERRORTEXT_ELEMENT_ER_IKKE_RIGTIGT_AFSLUTTET);
                                }
                                subelmno++;
                                // In UNO, the first subelement of the fourth element gives the
                                // length of the raw data that follows the segment. A value that is
                                // not an integer makes Int32.Parse throw, which parse turns into
                                // false.
                                if (isUNO && elmno == 4 && subelmno == 1)
                                {
                                    binlength = Int32.Parse(subelmvalue);
                                }
                                resp.subElement(subelmvalue);
                            } while (token == t_subdelimiter);
                            if (token != t_elmdelimiter && token != t_segdelimiter)
                            {
                                error(ERRORTEXT_ELEMENT_ER_IKKE_RIGTIGT_AFSLUTTET);
                            }
                            resp.endElement();
                        }
                        if (token != t_segdelimiter)
                        {
                            error(ERRORTEXT_SEGMENT_ER_IKKE_RIGTIGT_AFSLUTTET);
                        }
                        resp.endSegment(segnavn);
                        // The raw data follows the terminator and is read after endSegment, so the
                        // handler gets binaryElement after the segment's own events.
                        if (binlength > 0)
                        {
                            resp.binaryElement(binbytes(binlength));
                        }
                    }
                    segnavn = readsegstart(false);
                }
                // Success needs the end of input with no partial name. Example: a trailing XY
                // gives a name of length 2 and the error Ulovligt segmentnavn: XY.
                if (token != t_eof || segnavn.Length != 0)
                {
                    error(ERRORTEXT_ULOVLIGT_SEGMENTNAVN + segnavn);
                }
                resp.endEDI();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Reads exactly count characters through read, bypassing the lexer, so separators and
        /// escapes inside the data stay as they are; each char code is cast to byte. It fails if
        /// the input ends first.
        /// </summary>
        private byte[] binbytes(int count)
        {
            MemoryStream baos = new MemoryStream();
            try
            {
                int v = 0;
                int b = 0;
                while (b < count && ((v = read()) != -1))
                {
                    baos.WriteByte((byte)v);
                    b++;
                }
                // v is -1 only if the input ended before count characters; after a full read it
                // holds the last character.
                if (v == -1)
                {
                    error(ERRORTEXT_UVENTET_EOF_I_FORBINDELSE_MED_AT_LAESE_BINAERT_DATA);
                }
            }
            catch (IOException e)
            {
                error(ERRORTEXT_FEJL_I_FORBINDELSE_MED_AT_LAESE_BINAERT_DATA + e.Message);
            }
            return baos.ToArray();
        }

    }
}
