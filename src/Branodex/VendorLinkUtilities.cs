/*
 * Stores vendor links as vendorlink elements under a vendorlinks root in one XML file under
 * App_Data, and reads, adds, edits, reorders and deletes them by their guid attribute. Each write
 * method takes the shared lock, loads the whole file, changes the tree in memory and saves it
 * back. It reports true on completion, and any exception becomes false. Reads load the file fresh
 * on each call, so they see the last completed save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Xml.Linq;

namespace Branodex
{
    /// <summary>
    /// All members are static, and the only state kept between calls is the lock; the file itself
    /// is the store.
    /// </summary>
    public class VendorLinkUtilities
    {
        // Held by each write to vendorlinks.xml from its load to its save.
        private static readonly object FileLock = new object();

        # region "Load All Items"
          
        public static String LoadAllVendorVendorLinks()
        {
            String VendorLinksString = "";

            try
            {
                // The path is mapped through the request's context, so this needs a live
                // HttpContext and fails outside a request.
                XDocument xDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/vendorlinks.xml"));

                // The query is lazy and reads every selected part with .Value, so an entry missing
                // its guid or any of these elements throws only inside the foreach, after earlier
                // entries were already appended.
                var vendorlinks = from vendorlink in xDoc.Descendants("vendorlink")
                                  select new
                                  {
                                      guid = vendorlink.Attribute("guid").Value,
                                      title = vendorlink.Element("title").Value,
                                      url = vendorlink.Element("url").Value,
                                      tooltip = vendorlink.Element("tooltip").Value,
                                      html = vendorlink.Element("html").Value,
                                      active = vendorlink.Element("active").Value
                                  };

                foreach (var vendorlink in vendorlinks)
                {
                    // Entries come out in document order, whatever their order or active values.
                    VendorLinksString += "/*" + vendorlink.title + "*/" + Environment.NewLine;
                    VendorLinksString += vendorlink.html + Environment.NewLine;
                }
            }
            catch (Exception ex)
            {
                // The marker is appended to whatever was already built, so callers get any partial
                // output followed by "vendorlink load error" instead of an exception. With no file
                // at all, the result is just the marker.
                VendorLinksString += "vendorlink load error";
            }

            return VendorLinksString;
        }

        public static XDocument GetVendorLinkXmlDocument()
        {
            // Returns a freshly loaded tree on each call, and load errors reach the caller.
            // Changes to the returned document are not written back unless the caller saves it.
            return XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/vendorlinks.xml"));
        }
        
        #endregion

        #region "Action Items"

        /// <summary>
        /// Appends a new entry with a fresh guid and order "0", so new links share order 0 until
        /// UpdateVendorLinkOrder changes it. The html is stored as given, while the other fields
        /// have "&lt;" and "&gt;" replaced. A null argument throws on Replace, and the method
        /// returns false without saving.
        /// </summary>
        public static bool AddVendorLink(string VendorLinkTitle, string VendorLinkUrl, string VendorLinkTooltip, string VendorLinkHtml, string VendorLinkActive, string VendorLinkRel, string VendorLinkTarget)
        {
            bool bolRes = false;

            try
            {
                // The lock spans load through save, so two requests in this process cannot load
                // the same version and have the later save drop the earlier change.
                lock (FileLock)
                {
                    XDocument xDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/vendorlinks.xml"));

                    // If the root element is not named vendorlinks, Element returns null, the Add
                    // throws and the method returns false with the file untouched.
                    xDoc.Element("vendorlinks").Add(new XElement("vendorlink",
                            new XAttribute("guid", Guid.NewGuid().ToString()),
                            new XElement("title", VendorLinkTitle.Replace(">", "&gt;").Replace("<", "&lt;")),
                            new XElement("url", VendorLinkUrl.Replace(">", "&gt;").Replace("<", "&lt;")),
                             new XElement("tooltip", VendorLinkTooltip.Replace(">", "&gt;").Replace("<", "&lt;")),
                             new XElement("html", VendorLinkHtml),
                             new XElement("order", "0"),
                             new XElement("active", VendorLinkActive.Replace(">", "&gt;").Replace("<", "&lt;")),
                             new XElement("target", VendorLinkTarget.Replace(">", "&gt;").Replace("<", "&lt;")),
                             new XElement("rel", VendorLinkRel.Replace(">", "&gt;").Replace("<", "&lt;"))
                        ));

                    // Each call loads, changes and saves the whole file, one request at a time.
                    xDoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/vendorlinks.xml"));
                }
                bolRes = true;
            }
            catch (Exception ex)
            {
                bolRes = false;
            }

            return bolRes;
        }

        /// <summary>
        /// Replaces all seven fields of the matching entry, escaping them as AddVendorLink does;
        /// the guid and order are kept.
        /// </summary>
        public static bool UpdateVendorLink(string VendorLinkGuid, string VendorLinkTitle, string VendorLinkUrl, string VendorLinkTooltip, string VendorLinkHtml, string VendorLinkActive, string VendorLinkRel, string VendorLinkTarget)
        {
            bool bolRes = false;

            try
            {
                lock (FileLock)
                {
                    XDocument xDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/vendorlinks.xml"));

                    // The string cast yields null for an entry with no guid attribute, so such an
                    // entry never matches a non-null guid. If guids repeat, only the first match
                    // in document order is changed.
                    XElement element = xDoc.Descendants("vendorlink")
                                      .Where(e => (String)e.Attribute("guid") == VendorLinkGuid)
                                      .FirstOrDefault();

                    if (element != null)
                    {
                        // The text is written with "<" and ">" already replaced by entities. LINQ to
                        // XML escapes "&" again on save, so the file holds "&amp;lt;" and reading the
                        // value back gives "&lt;", not "<".
                        element.SetElementValue("title", VendorLinkTitle.Replace(">", "&gt;").Replace("<", "&lt;"));
                        element.SetElementValue("url", VendorLinkUrl.Replace(">", "&gt;").Replace("<", "&lt;"));
                        element.SetElementValue("tooltip", VendorLinkTooltip.Replace(">", "&gt;").Replace("<", "&lt;"));
                        element.SetElementValue("html", VendorLinkHtml);
                        element.SetElementValue("active", VendorLinkActive.Replace(">", "&gt;").Replace("<", "&lt;"));
                        element.SetElementValue("rel", VendorLinkRel.Replace(">", "&gt;").Replace("<", "&lt;"));
                        element.SetElementValue("target", VendorLinkTarget.Replace(">", "&gt;").Replace("<", "&lt;"));
                    }

                    // The file is saved and true is returned even when no entry matched, so true
                    // does not mean an entry was changed.
                    xDoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/vendorlinks.xml"));
                }
                bolRes = true;
            }
            catch (Exception ex)
            {
                bolRes = false;
            }

            return bolRes;
        }

        /// <summary>
        /// Sets only the active element, writing the value as given, without the replacement the
        /// full update applies.
        /// </summary>
        public static bool UpdateVendorLinkActive(string VendorLinkGuid, string VendorLinkActive)
        {
            bool bolRes = false;

            try
            {
                lock (FileLock)
                {
                    XDocument xDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/vendorlinks.xml"));

                    XElement element = xDoc.Descendants("vendorlink")
                                      .Where(e => (String)e.Attribute("guid") == VendorLinkGuid)
                                      .FirstOrDefault();

                    if (element != null)
                    {
                        // SetElementValue creates the child if it is missing; a null value removes
                        // it instead.
                        element.SetElementValue("active", VendorLinkActive);
                    }

                    xDoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/vendorlinks.xml"));
                }
                bolRes = true;
            }
            catch (Exception ex)
            {
                bolRes = false;
            }

            return bolRes;
        }
        
        /// <summary>
        /// Stores the order as the integer's text, so 3 becomes "3". This class never sorts by it,
        /// so the number matters only where a reader orders entries.
        /// </summary>
        public static bool UpdateVendorLinkOrder(string VendorLinkGuid, int VendorLinkOrder)
        {
            bool bolRes = false;

            try
            {
                lock (FileLock)
                {
                    XDocument xDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/vendorlinks.xml"));

                    XElement element = xDoc.Descendants("vendorlink")
                                        .Where(e => (String)e.Attribute("guid") == VendorLinkGuid)
                                        .FirstOrDefault();

                    if (element != null)
                    {
                        element.SetElementValue("order", VendorLinkOrder.ToString());
                    }


                    xDoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/vendorlinks.xml"));
                }
                bolRes = true;
            }
            catch (Exception ex)
            {
                bolRes = false;
            }

            return bolRes;
        }

        /// <summary>
        /// Removes the first entry with a matching guid. An unknown guid still saves the file and
        /// returns true.
        /// </summary>
        public static bool DeleteVendorLink(string VendorLinkGuid)
        {
            bool bolRes = false;

            try
            {
                lock (FileLock)
                {
                    XDocument xDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/vendorlinks.xml"));

                    XElement element = xDoc.Descendants("vendorlink")
                                        .Where(e => (String)e.Attribute("guid") == VendorLinkGuid)
                                        .FirstOrDefault();

                    if (element != null)
                    {
                        element.Remove();
                    }

                    xDoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/vendorlinks.xml"));
                }
                bolRes = true;
            }
            catch (Exception ex)
            {
                bolRes = false;
            }

            return bolRes;
        }

        #endregion

        #region "Load Single Item"

        /// <summary>
        /// Returns the first entry with the given guid, or null when none matches. The element
        /// belongs to a freshly loaded document, so editing it does not change the file, and load
        /// errors reach the caller.
        /// </summary>
        public static XElement LoadSingleVendorLink(string VendorLinkGuid)
        {
            XDocument xDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/vendorlinks.xml"));

            return xDoc.Descendants("vendorlink").Where(e => (String)e.Attribute("guid") == VendorLinkGuid).FirstOrDefault();
        }

        #endregion
    }
}
