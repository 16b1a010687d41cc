/*
 * Named character constants, a CR-LF line-break string that the formatted-text reader appends for
 * each Break element, and a digit test built on the '0' and '9' constants.
 */
namespace dk.dalvilix.xmlediconverter.Chars
{
    class CharUtils
    {
        public const char cr   = (char)0x0D;
        public const char lf   = (char)0x0A;
        public const char tab  = (char)0x09;
        public const char spc  = (char)0x20;
        public const char dot  = (char)0x2E;
        public const char colon = (char)0x3A;
        public const char qmark = (char)0x3F;
        public const char apos = (char)0x27;
        public const char plus = (char)0x2B;
        public const char amp  = (char)0x26;
        public const char lt = (char)0x3C;
        public const char gt = (char)0x3E;
        public const char quot = (char)0x22;


        public const char zero = '0';
        public const char nine = '9';

        public static string crlf = "\r\n";

        /// <summary>
        /// This compares code points, so only ASCII '0' through '9' pass; other Unicode digits that
        /// char.IsDigit accepts return false here.
        /// </summary>
        public static bool isDigit(  char ch)
        {
            return ch >= zero && ch <= nine;
        }
    }
}
