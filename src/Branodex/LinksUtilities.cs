/*
 * Reads and edits the list of links kept in App_Data/links.xml, where each link element under the
 * links root has a guid attribute and child elements for its fields. Every method loads the file
 * afresh through the current request's server path. The writers each take FileLock, change the
 * loaded document and save it back whole, and report failure as false instead of throwing. The
 * readers take no lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Branodex {
    public class LinksUtilities {
        // Held by each write to links.xml from its load to its save.
        private static readonly object FileLock = new object();

        public static string LoadAllLinks() {

            string result = "";

            try {

                XDocument xdoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/links.xml"));

                // The query runs lazily in the foreach, so a link missing the guid attribute or
                // any of the five child elements throws there, after earlier links were already
                // appended.
                var links = from link in xdoc.Descendants("link")
                            select new {
                                guid = link.Attribute("guid").Value,
                                title = link.Element("title").Value,
                                url = link.Element("url").Value,
                                tooltip = link.Element("tooltip").Value,
                                html = link.Element("html").Value,
                                active = link.Element("active").Value
                            };

                foreach (var link in links) {
                    result += "/*" + link.title + "*/" + Environment.NewLine;
                    result += link.html + Environment.NewLine;
                }

            } catch (Exception ex) {
                // Appended, not assigned: with three links where the third lacks tooltip, the
                // result holds the first two blocks followed by this text.
                result += "link load error";
            }

            return result;
        }

        /// <summary>
        /// Loads outside FileLock; edits to the returned document reach the file only if the caller
        /// saves it.
        /// </summary>
        public static XDocument GetLinkXmlDocument() {
            return XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/links.xml"));
        }

        /// <summary>
        /// Appends a link with a fresh GUID and order 0. Returns false if load or save fails, the
        /// links root is missing, or any argument but LinkHtml is null.
        /// </summary>
        public static bool AddLink(String LinkTitle, String LinkUrl, String LinkTooltip, String LinkHtml, String LinkActive, String LinkRel, String LinkTarget) {
            bool ret = false;
  
            try {

                // Holding the lock from load to save stops two requests in this process from
                // loading the same copy, where the later save would drop the other's link.
                lock (FileLock) {
                    XDocument xdoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/links.xml"));

                    // Every field but html gets angle brackets turned into entity text, which
                    // stays in the stored value: a title "a<b" reads back as "a&lt;b".
                    xdoc.Element("links").Add(new XElement("link",
                        new XAttribute("guid", Guid.NewGuid().ToString()),
                        new XElement("title", LinkTitle.Replace(">", "&gt;").Replace("<", "&lt;")),
                        new XElement("url", LinkUrl.Replace(">", "&gt;").Replace("<", "&lt;")),
                        new XElement("tooltip", LinkTooltip.Replace(">", "&gt;").Replace("<", "&lt;")),
                        new XElement("html", LinkHtml),
                        new XElement("order", "0"),
                        new XElement("active", LinkActive.Replace(">", "&gt;").Replace("<", "&lt;")),
                        new XElement("target", LinkTarget.Replace(">", "&gt;").Replace("<", "&lt;")),
                        new XElement("rel", LinkRel.Replace(">", "&gt;").Replace("<", "&lt;"))
                        ));
                
                    xdoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/links.xml"));
                }

                ret = true;

            } catch (Exception ex) {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Rewrites the fields of the first link whose guid matches and leaves order alone.
        /// SetElementValue adds a missing child, so a link without rel or target gains them. An
        /// unknown guid saves the file unchanged and returns true.
        /// </summary>
        public static bool UpdateLink(String LinkGuid, String LinkTitle, String LinkUrl, String LinkTooltip, String LinkHtml, String LinkActive, String LinkRel, String LinkTarget) {
            bool ret = false;

            try { 
                lock (FileLock) {
                    XDocument xdoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/links.xml"));

                    // The string cast gives null for a link without a guid attribute, so such
                    // links are skipped instead of throwing.
                    XElement link = xdoc.Descendants("link").Where(e => ((string)e.Attribute("guid")) == LinkGuid).FirstOrDefault();

                    if (link != null) {
                        link.SetElementValue("title", LinkTitle.Replace(">", "&gt;").Replace("<", "&lt;"));
                        link.SetElementValue("url", LinkUrl.Replace(">", "&gt;").Replace("<", "&lt;"));
                        link.SetElementValue("tooltip", LinkTooltip.Replace(">", "&gt;").Replace("<", "&lt;"));
                        // A null LinkHtml removes the html element, after which LoadAllLinks
                        // throws on this link.
                        link.SetElementValue("html", LinkHtml);
                        link.SetElementValue("active", LinkActive.Replace(">", "&gt;").Replace("<", "&lt;"));
                        link.SetElementValue("rel", LinkRel.Replace(">", "&gt;").Replace("<", "&lt;"));
                        link.SetElementValue("target", LinkTarget.Replace(">", "&gt;").Replace("<", "&lt;"));
                    }

                    xdoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/links.xml"));
                }
                ret = true;

            } catch (Exception ex) {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Stores active as given, without the bracket replacement that AddLink and UpdateLink
        /// apply.
        /// </summary>
        public static bool UpdateLinkActive(String LinkGuid, String LinkActive) {
            bool ret = false;

            try {
                lock (FileLock) {
                    XDocument xdoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/links.xml"));

                    XElement link = xdoc.Descendants("link").Where(e => ((string)e.Attribute("guid")) == LinkGuid).FirstOrDefault();

                    if (link != null) {
                        link.SetElementValue("active", LinkActive);
                    }

                    xdoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/links.xml"));
                }
                ret = true;

            } catch (Exception ex) {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Stores the number as text, e.g. 3 becomes "3"; LoadAllLinks ignores it and keeps file
        /// order.
        /// </summary>
        public static bool UpdateLinkOrder(String LinkGuid, int LinkOrder) {
            bool ret = false;

            try {
                lock (FileLock) {
                    XDocument xdoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/links.xml"));

                    XElement link = xdoc.Descendants("link").Where(e => ((string)e.Attribute("guid")) == LinkGuid).FirstOrDefault();

                    if (link != null) {
                        link.SetElementValue("order", LinkOrder.ToString());
                    }

                    xdoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/links.xml"));
                }
                ret = true;

            } catch (Exception ex) {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Removes only the first link with this guid and returns true whether or not one was
        /// found.
        /// </summary>
        public static bool DeleteLink(String LinkGuid) {
            bool ret = false;

            try {
                lock (FileLock) {
                    XDocument xdoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/links.xml"));

                    XElement link = xdoc.Descendants("link").Where(e => ((string)e.Attribute("guid")) == LinkGuid).FirstOrDefault();

                    if (link != null) {
                        link.Remove();
                    }

                    xdoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/links.xml"));
                }
                ret = true;

            } catch (Exception ex) {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Has no lock or try, so load errors reach the caller. Returns null when nothing matches.
        /// </summary>
        public static XElement LoadSingleLink(String LinkGuid) {
            XDocument xdoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/links.xml"));

            return xdoc.Descendants("link").Where(e => ((string)e.Attribute("guid")) == LinkGuid).FirstOrDefault();
        }
    }
}
