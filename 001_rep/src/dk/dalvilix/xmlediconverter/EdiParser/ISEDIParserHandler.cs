using System;
using dk.dalvilix.Job;
using dk.dalvilix.xmlediconverter.Error;

namespace dk.dalvilix.xmlediconverter.EdiParser
{
    public interface ISEDIParserHandler
    {
        /**
        * This method is called at the start of the interpretation of an EDI message.
        * This method is always called once per message before any other methods.
        * 
        */
        void startEDI();


        /**
        * This method is always called once per message at the end of it's interpretation.
        * This method is always called after all other methods. 
        */
        void endEDI();


        /// <summary>
        /// Receives the reserved characters from the UNA segment, which set the separators used for
        /// the rest of the message.
        /// </summary>
        void una(string reservedchars);


        /**
        * This method is called at the start of a new EDI segment has been encountered.
        * @param name The name of the new segment (e.g. 'NAD', 'CNT', 'BGM').
        */
        void startSegment(String type);


        /**
        * This method is called at the end of an EDI segment.
        * @param name The name of the segment (e.g. 'NAD', 'CNT', 'BGM').
        */
        void endSegment(String type);


        /**
        * This method implements the ISaxEvents, startElement(name).
        * startElement() is currently not called.
        * USE startElement(), which calls startEDI() from SEDIParserHandlerAdapter.
        */
        void startElement();


        /**
        * This method implements the ISaxEvents, endElement(name).
        * endElement() is currently not called.
        * Use endElement(), which calls endEDI() from SEDIParserHandlerAdapter.
        */
        void endElement();


        /**
            This event is triggred everytime the parser finds a new subelement.
            */
        void subElement(string text);


        /**
            This event is triggered everytime the parser finds a char
            that is not defined as an edifact character in the unb (una) segment.
            */
        void skippedChars(String chars);


        /// <summary>
        /// Receives the raw bytes of a binary element without any text decoding.
        /// </summary>
        void binaryElement(byte[] bin);


        /// <summary>
        /// Parse errors arrive here together with their position, and parsing may then go on, so a
        /// handler can receive several of them.
        /// </summary>
        void error(PosError error);
    }
}
