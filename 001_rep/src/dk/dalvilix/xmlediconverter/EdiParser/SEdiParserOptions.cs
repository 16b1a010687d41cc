/*
 * Holds four switches read by SEdiParser, all false by default: skip line breaks inside the UNA
 * header, skip line breaks after the escape character, accept segments without elements such as
 * ABC', and drop those accepted segments without any handler events.
 */
namespace dk.dalvilix.xmlediconverter.EdiParser
{
    /**
     * Options til Edi parseren
     */
    public class SEdiParserOptions
    {
        public bool IgnoreCRLFinUNA { get; set; }
        public bool IgnoreCRLFafterESC { get; set; }
        public bool AllowEmptySegments { get; set; }
        public bool IgnoreEmptySegments { get; set; }

        public SEdiParserOptions()
        : this(false, false, false, false)
        { }

        public SEdiParserOptions(bool IgnoreCRLFInUNA, bool IgnoreCRLFafterESC,
                 bool AllowEmptySegments, bool IgnoreEmptySegments)
        {
            this.IgnoreCRLFinUNA = IgnoreCRLFInUNA;
            this.IgnoreCRLFafterESC = IgnoreCRLFafterESC;
            this.AllowEmptySegments = AllowEmptySegments;
            this.IgnoreEmptySegments = IgnoreEmptySegments;
        }
    }
}
