/*
 * Keeps named CSS snippets as style elements in App_Data/styles.xml and joins them into one
 * stylesheet string. Every method reloads the file from disk through the current request's path
 * mapping, so each one needs a live HttpContext. Add, update and delete each hold FileLock from
 * load to save, so writers in this process don't overwrite each other's changes; the reads take no
 * lock. Update, delete and single lookup find a style by the guid attribute that AddStyle assigns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Xml.Linq;

namespace Branodex
{
    public class StyleManager
    {
        // Held by each write to styles.xml from its load to its save.
        private static readonly object FileLock = new object();

        /// <summary>
        /// All members are static, so no instance is ever created.
        /// </summary>
        private StyleManager()
        {

        }
        public static string LoadAllStyles()
        {
            string RetVal = "";
            try
            {
                XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/styles.xml"));
                var styles = from style in doc.Descendants("style")
                     select new { name = style.Attribute("name").Value, styledata = style.Element("styledata").Value };
                foreach (var c in styles)
                {
                    RetVal += "/*" + c.name + "*/" + Environment.NewLine + c.styledata + Environment.NewLine;
                }
                if (SettingsUtilities.GetSettingValue("compresscss").ToLower() == "true")
                {
                    // Newlines turn into spaces, then three passes each halve runs of spaces, so a
                    // run of eight spaces shrinks to four, two, then one.
                    RetVal = RetVal.Replace(Environment.NewLine, " ").Replace("\r", " ").Replace("\n", " ").Replace("  ", " ").Replace("  ", " ").Replace("  ", " ");
                }

            }
            catch (Exception)
            {
                // A missing file or a style lacking its name attribute or styledata element lands
                // here; the query runs lazily inside the loop, so any text already built stays and
                // the marker is appended after it.
                RetVal += "style load error";
            }

            return RetVal;
        }
        /// <summary>
        /// No lock and no catch, so load errors reach the caller.
        /// </summary>
        public static XDocument GetStyleXmlDocument()
        {
            return XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/styles.xml"));
        }
        public static bool AddStyle(string StyleData, string StyleName)
        {
            bool RetVal = false;

            try
            {
                lock (FileLock)
                {
                    XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/styles.xml"));
                    // The root must be a styles element; the new guid is not returned to the
                    // caller.
                    doc.Element("styles").Add(new XElement("style",
                        new XAttribute("guid", Guid.NewGuid().ToString()),
                        new XAttribute("name", StyleName),
                        new XElement("styledata", StyleData)));
                    doc.Save(HttpContext.Current.Server.MapPath("~/App_Data/styles.xml"));
                }
                RetVal = true;
            }
            catch (Exception)
            {
                RetVal = false;
            }

            return RetVal;
        }
        public static bool UpdateStyle(string StyleGuid, string StyleData, string StyleName)
        {
            bool RetVal = false;
            try
            {
                lock (FileLock)
                {
                    XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/styles.xml"));
                    // Only the first style with this guid is used.
                    XElement style = doc.Descendants("style").Where(e => (string)e.Attribute("guid") == StyleGuid).FirstOrDefault();
                    if (style != null)
                    {
                        // SetElementValue creates the styledata child if it is missing.
                        style.SetElementValue("styledata", StyleData);
                        style.SetAttributeValue("name", StyleName);
                    }
                    // An unknown guid still saves the unchanged document and returns true.
                    doc.Save(HttpContext.Current.Server.MapPath("~/App_Data/styles.xml"));
                }
                RetVal = true;
            }
            catch (Exception)
            {
                RetVal = false;
            }

            return RetVal;
        }
        public static bool DeleteStyle(string StyleGuid)
        {
            bool RetVal = false;
            try
            {
                lock (FileLock)
                {
                    XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/styles.xml"));
                    XElement style = doc.Descendants("style").Where(e => (string)e.Attribute("guid") == StyleGuid).FirstOrDefault();
                    if (style != null)
                    {
                        style.Remove();
                    }
                    doc.Save(HttpContext.Current.Server.MapPath("~/App_Data/styles.xml"));
                }
                RetVal = true;
            }
            catch (Exception)
            {
                RetVal = false;
            }

            return RetVal;

        }
        /// <summary>
        /// Returns null when no style has the guid; load errors propagate.
        /// </summary>
        public static XElement LoadSingleStyle(string StyleGuid)
        {
            XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/styles.xml"));
            return doc.Descendants("style").Where(e => (string)e.Attribute("guid") == StyleGuid).FirstOrDefault();
        }
    }
}
