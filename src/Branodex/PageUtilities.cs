using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace Branodex
{
    /// <summary>
    /// Text helpers that the utilities apply to values before they are stored in, or after they
    /// are read from, the XML files under App_Data. A null text gives "" unless said otherwise.
    /// </summary>
    public static class PageUtilities
    {
        private const string CDATAStart = "<![CDATA[";
        private const string CDATAEnd = "]]>";

        /// <summary>
        /// Drops every character that XML 1.0 does not allow, so that XDocument.Save cannot fail
        /// on it. Nothing is escaped: LINQ to XML escapes the text when it is saved.
        /// </summary>
        public static string SanitizeXmlString(string Text)
        {
            if (Text == null)
            {
                return "";
            }
            StringBuilder Sanitized = new StringBuilder(Text.Length);
            for (int i = 0; i < Text.Length; i++)
            {
                if (XmlConvert.IsXmlChar(Text[i]))
                {
                    Sanitized.Append(Text[i]);
                }
                else if (i + 1 < Text.Length && XmlConvert.IsXmlSurrogatePair(Text[i + 1], Text[i]))
                {
                    Sanitized.Append(Text[i]).Append(Text[i + 1]);
                    i++;
                }
            }
            return Sanitized.ToString();
        }

        /// <summary>
        /// Wraps the text in CDATA markers, returned as plain text, since the callers hand it to
        /// SetElementValue.
        /// </summary>
        public static string AddCDATAElements(string Text)
        {
            if (Text == null)
            {
                return "";
            }
            return CDATAStart + Text + CDATAEnd;
        }

        /// <summary>
        /// Strips a leading CDATA start marker and a trailing end marker; text without them comes
        /// back unchanged, and null stays null.
        /// </summary>
        public static string RemoveCDATAElements(string Text)
        {
            if (Text == null)
            {
                return null;
            }
            if (Text.StartsWith(CDATAStart, StringComparison.Ordinal))
            {
                Text = Text.Substring(CDATAStart.Length);
            }
            if (Text.EndsWith(CDATAEnd, StringComparison.Ordinal))
            {
                Text = Text.Substring(0, Text.Length - CDATAEnd.Length);
            }
            return Text;
        }

        /// <summary>
        /// Prepares a plain-text field for storing; does what SanitizeXmlString does.
        /// </summary>
        public static string ConvertTextForXml(string Text)
        {
            return SanitizeXmlString(Text);
        }

        /// <summary>
        /// Removes HTML tags from untrusted public input, such as a visitor's comment.
        /// </summary>
        public static string CheckForBadness(string Text)
        {
            if (Text == null)
            {
                return "";
            }
            return Regex.Replace(Text, "<[^>]*>", "");
        }
    }
}
