/*
 * Helpers for writing EDIFACT text and preparing free text: the default separator characters and
 * the UNA header built from them, a check for segment-group names, escaping with the default
 * escape character, and klipftx, which splits text into lines of at most 70 characters with a
 * backslash where a line continues. Format and FormattedText pair text with a font type, modifier
 * and alignment. Format cannot be changed from outside, and each of its Set methods returns a new
 * Format with one setting changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using dk.dalvilix.xmlediconverter.Chars;

namespace dk.dalvilix.xmlediparser.Edi
{
    public class EdiUtils
    {
        /**
         * Default separator mellem segmements i et interchange
         */
        public const char def_segsep = '\'';

        /** default separator mellem elementer i et segment */
        public const char def_elmsep = '+';

        /** default separator mellem subelementer i et element */
        public const char def_subsep = ':';

        /** default esc character */
        public const char def_escchr = '?';

        /** default decimal separator */
        public const char def_decsep = '.';

        /** default reserved character */
        public const char def_rsvchr = ' ';

        /** default separators i en UNA stak */
        private static char[] def_una = { def_subsep, def_elmsep, def_decsep, def_escchr, def_rsvchr, def_segsep };

        /** default separators i en UNA segment (bind med UNA) */
        public static string def_unaseg = "UNA" + new string(def_una);

        /**
         * Beregner om et segment navn er en segment gruppe navn
         *
         * @param segname segment navn
         * @return segment navnet er et segmentgruppe navn
         */
        public static bool isseggrp(string segname)
        {
            // Needs exactly three characters starting with a capital S, so SG12 and s01 fail at
            // once.
            return (segname.Length == 3 && segname[0] == 'S' && CharUtils.isDigit(segname[1]) && CharUtils.isDigit(segname[2]));
        }

        /**
         * Escaper en streng med følgende karakterer med default ESC char '?'
         *
         * @param s
         * input string
         * @return escaped string
         */
        public static string def_ediesc(string s)
        {
            // Null gives "", so a missing value is written as an empty subelement.
            if (s == null)
            {
                return "";
            }
            StringBuilder b = new StringBuilder();
            for (int n = 0; n < s.Length; n++)
            {
                char c = s[n];
                // Only the four default service characters are escaped, not the separators of a
                // parsed UNA and not the reserved space. Example: a+b? gives a?+b??.
                switch (c)
                {
                    case '\'':
                    case '+':
                    case ':':
                    case '?':
                        b.Append('?');
                        break;
                }
                b.Append(c);
            }
            return b.ToString();
        }

        /// <summary>
        /// Letters a to z and A to Z, including æ, ø and å in both cases, plus digits and
        /// underscore. klipftx breaks lines only outside runs of these characters.
        /// </summary>
        private static bool iswordchar(char c)
        {
            return ((('a' <= c && c <= 'z') ||
                    c == 'æ' || c == 'ø' || c == 'å' ||
                    ('A' <= c && c <= 'Z') ||
                    c == 'Æ' || c == 'Ø' || c == 'Å' ||
                    c == '_' ||
                    ('0' <= c && c <= '9')));
        }

        /// <summary>
        /// Splits free text into lines of at most 70 characters, adding a backslash to each line
        /// that continues. CR and tab characters are removed first, and each newline starts a new
        /// line. An empty line becomes ".", and when more is true the last line also ends with a
        /// backslash. Empty input gives an empty list, and a, newline, newline, b gives a, ., b.
        /// </summary>
        public static List<string> klipftx(string xftx, bool more)
        {
            xftx = xftx.Replace("\r", "");
            xftx = xftx.Replace("\t", "");
            List<string> lines = new List<string>();
            int n = 0;
            bool hasmoretext = (n < xftx.Length);
            while (hasmoretext)
            {
                string l = "";
                bool islengthreached = (l.Length == 70);
                bool isendoflinereached = !hasmoretext || xftx[n] == '\n';
                // Stops at 70 characters, at a newline or at the end of the input; n then points
                // at the first character not taken.
                while (!islengthreached && !isendoflinereached)
                {
                    l += xftx[n];
                    n++;
                    hasmoretext = (n < xftx.Length);
                    islengthreached = (l.Length == 70);
                    isendoflinereached = !hasmoretext || xftx[n] == '\n';
                }
                if (l.Length == 0)
                {
                    l = ".";
                }
                else
                {
                    // A cut is needed when 70 characters were taken and the same source line goes
                    // on, or when the input ends at exactly 70 and more is set. A line of exactly
                    // 70 followed by a newline is kept whole, with no backslash.
                    bool ismorethanmore = (islengthreached && ((hasmoretext && !isendoflinereached) || (!hasmoretext && more)));
                    bool moreswitch = (ismorethanmore || (more && !hasmoretext));
                    if (ismorethanmore)
                    {
                        // Example: 66 letters, a space and 8 letters make a 75-character line. The
                        // first 70 characters end in three letters, so k walks back to the space
                        // at 66 and becomes 67. n moves back by 3 to 67, and the line becomes the
                        // 66 letters and the space, plus a backslash. The next line is the 8
                        // letters.
                        int k = l.Length - 1;
                        while (k > 0 && iswordchar(l[k]))
                        {
                            k--;
                        }
                        // Keeps the break character on this line, so when k is 69 (the last character
                        // is not a word character) the line stays as is. A line that is one word is
                        // cut at 70.
                        k = (k == 0 && iswordchar(l[0])) ? l.Length : k + 1;
                        n = n - l.Length + k;
                        l = l.Substring(0, k);
                    }
                    if (moreswitch)
                    {
                        l += "\\";
                    }
                }
                // Skips the '\n' so the next line does not start with it; at the end of the input
                // there is none, and n may point at a rewound word.
                if (n < xftx.Length && xftx[n] == '\n')
                {
                    n++;
                }
                hasmoretext = (n < xftx.Length);
                lines.Add(l);
            }
            return lines;
        }

        public enum FontType { Proportional, Fixed };

        public enum FontMod { Normal, Bold, Italic, Underline };

        public enum FontAlign { Left, Center, Right };

        /// <summary>
        /// The three settings have private setters, and null means unset. Empty leaves all three
        /// null, while Default sets proportional, normal and left.
        /// </summary>
        public class Format
        {
            public FontType? fontType { get; private set; }

            public FontMod? fontMod { get; private set; }

            public FontAlign? fontAlign { get; private set; }

            public static Format Empty = new Format();

            public static Format Default = new Format(FontType.Proportional, FontMod.Normal, FontAlign.Left);

            public Format()
            {
            }

            public Format(FontType? fontType, FontMod? fontMod, FontAlign? fontAlign) : this()
            {
                this.fontType = fontType;
                this.fontMod = fontMod;
                this.fontAlign = fontAlign;
            }

            public Format(Format orig) : this()
            {
                this.fontType = orig.fontType;
                this.fontMod = orig.fontMod;
                this.fontAlign = orig.fontAlign;
            }

            /// <summary>
            /// Starts from a copy of orig and overwrites only the settings that are given. A null
            /// argument keeps orig's value, so null cannot clear a setting here. The Format(orig,
            /// diff) constructor uses this to lay diff's set values over orig.
            /// </summary>
            public Format(Format orig, FontType? fontType, FontMod? fontMod, FontAlign? fontAlign) : this(orig)
            {
                if (fontType.HasValue)
                {
                    this.fontType = fontType;
                }
                if (fontMod.HasValue)
                {
                    this.fontMod = fontMod;
                }
                if (fontAlign.HasValue)
                {
                    this.fontAlign = fontAlign;
                }
            }

            public Format(Format orig, Format diff) : this(orig, diff.fontType, diff.fontMod, diff.fontAlign)
            {
            }

            /// <summary>
            /// Each Set method returns a new Format and leaves this one unchanged. Example:
            /// Default.SetBold().SetCenter() is proportional, bold and centered.
            /// </summary>
            public Format SetProportional()
            {
                return new Format(this, FontType.Proportional, null, null);
            }

            public Format SetFixed()
            {
                return new Format(this, FontType.Fixed, null, null);
            }

            public Format SetNormal()
            {
                return new Format(this, null, FontMod.Normal, null);
            }

            public Format SetBold()
            {
                return new Format(this, null, FontMod.Bold, null);
            }

            public Format SetItalic()
            {
                return new Format(this, null, FontMod.Italic, null);
            }

            public Format SetUnderline()
            {
                return new Format(this, null, FontMod.Underline, null);
            }

            public Format SetLeft()
            {
                return new Format(this, null, null, FontAlign.Left);
            }

            public Format SetCenter()
            {
                return new Format(this, null, null, FontAlign.Center);
            }

            public Format SetRight()
            {
                return new Format(this, null, null, FontAlign.Right);
            }

            /// <summary>
            /// Compares all three settings, with null equal only to null, so Empty differs from
            /// Default.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (!(obj is Format))
                {
                    return false;
                }
                Format o = (Format)obj;
                return (o.fontAlign == fontAlign &&
                        o.fontMod == fontMod &&
                        o.fontType == fontType);
            }

            public override int GetHashCode()
            {
                // Combines the same three settings as Equals, with multipliers 17 and 31 and null
                // counted as 0, so equal formats get equal hashes.
                return ((17 * 31 + (fontAlign.HasValue ? fontAlign.GetValueOrDefault().GetHashCode() : 0)) * 31 + (fontMod.HasValue ? fontMod.GetValueOrDefault().GetHashCode() : 0)) * 31 + (fontType.HasValue ? fontType.GetValueOrDefault().GetHashCode() : 0);
            }

            public override string ToString()
            {
                char[] a = new char[3];
                // A null setting falls back to the enum value 0, so an unset type prints as P and
                // an unset modifier or alignment prints as 0. Empty therefore prints P00, the same
                // as Default.
                switch (fontType ?? 0)
                {
                    case FontType.Proportional:
                        a[0] = 'P';
                        break;
                    case FontType.Fixed:
                        a[0] = 'F';
                        break;
                }
                switch (fontMod ?? 0)
                {
                    case FontMod.Normal:
                        a[1] = '0';
                        break;
                    case FontMod.Bold:
                        a[1] = 'F';
                        break;
                    case FontMod.Italic:
                        a[1] = 'K';
                        break;
                    case FontMod.Underline:
                        a[1] = 'U';
                        break;
                }
                switch (fontAlign ?? 0)
                {
                    case FontAlign.Left:
                        a[2] = '0';
                        break;
                    case FontAlign.Center:
                        a[2] = 'M';
                        break;
                    case FontAlign.Right:
                        a[2] = 'H';
                        break;
                }
                return new string(a);
            }
        }

        /// <summary>
        /// Pairs a Format with a piece of text; the char constructor turns one character into a
        /// one-character string.
        /// </summary>
        public class FormattedText
        {
            public Format format;

            public string text;

            public FormattedText(Format format, string text)
            {
                this.format = format;
                this.text = text;
            }

            public FormattedText(Format format, char c)
            {
                this.format = format;
                this.text = c + "";
            }

            /// <summary>
            /// The copy shares the same Format object and text string. Assigning a new format or
            /// text to the copy leaves the original as it was.
            /// </summary>
            internal FormattedText Copy()
            {
                return new FormattedText(format, text);
            }
        }
    }
}
