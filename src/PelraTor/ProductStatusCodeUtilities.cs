/*
 * Stores product status codes in an XML file under App_Data and reads them back. Each code is a
 * statuscode element with guid, id, allowsale and name attributes and a description child. Writes
 * load, change and save the whole file under FileLock and report failure as false. Reads reload
 * the file on each call without the lock, and parse errors escape to the caller.
 * GetStatusCodeAllowSale decides whether a status allows sale, first from three fixed enum values
 * and otherwise from the stored flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Linq;

namespace PelraTor
{
    public class ProductStatusCodeUtilities
    {
        // Held by each write to productstatuses.xml from its load to its save.
        private static readonly object FileLock = new object();

        /// <summary>
        /// Returns a newly parsed copy; this class never saves changes made to it.
        /// </summary>
        public static XDocument GetStatusCodesXmlDocument()
        {
            return XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productstatuses.xml"));
        }

        /// <summary>
        /// Generates a new guid and ignores the object's ProductStatusCodeGuid. The id is not
        /// checked for uniqueness, so a repeated id makes the id lookups return the first element.
        /// Any exception returns false, including a root not named statuscodes.
        /// </summary>
        public static bool AddStatusCode(ProductStatusCode statuscode)
        {
            bool add = false;

            try
            {
                lock (FileLock)
                {
                    XDocument xdoc =
                        XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productstatuses.xml"));
                    XElement xmlroot = xdoc.Element("statuscodes");
                    xmlroot.Add(new XElement("statuscode",
                                        new XAttribute("guid", Guid.NewGuid().ToString()),
                                        new XAttribute("id", statuscode.ProductStatusCodeID),
                                        new XAttribute("allowsale", statuscode.ProductStatusAllowSale),
                                        new XAttribute("name", ProductUtilities.SanitizeXmlString(statuscode.ProductStatusCodeName)),
                                        new XElement("description", ProductUtilities.SanitizeXmlString(statuscode.ProductStatusCodeDescription))
                                        ));
                    xdoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/productstatuses.xml"));
                }
                add = true;
            }
            catch(Exception ex)
            {
                add = false;
            }
            return add;
        }

        /// <summary>
        /// Compares exact text in the lowercase hyphenated form that Guid.ToString() wrote. Only
        /// the first match is removed, and the file is saved with true returned even when nothing
        /// matched.
        /// </summary>
        public static bool DeleteStatusCode(string StatusCodeGuid)
        {
            bool delete;

            delete = false;

            try
            {
                lock (FileLock)
                {
                    XDocument xdoc =
                        XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productstatuses.xml"));

                    XElement xmltodelete = (from e in xdoc.Descendants("statuscode")
                                            where (string)e.Attribute("guid") == StatusCodeGuid
                                            select e).FirstOrDefault();

                    if (xmltodelete != null)
                    {
                        xmltodelete.Remove();
                    }

                    xdoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/productstatuses.xml"));
                }
                delete = true;
            }
            catch (Exception ex)
            {
                delete = false;
            }
            return delete;
        }

        /// <summary>
        /// Returns the stored element itself or null; edits to it are not saved.
        /// </summary>
        public static XElement LoadSingleStatusCode(Guid StatusCodeGuid)
        {
            XDocument xdoc =
                XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productstatuses.xml"));

            XElement productstatuscode = (from c in xdoc.Descendants("statuscode")
                                          where (Guid)c.Attribute("guid") == StatusCodeGuid
                                        select c).FirstOrDefault();
            return productstatuscode;
        }

        /// <summary>
        /// Throws if an element before the match has a missing or non-integer id.
        /// </summary>
        public static XElement LoadSingleStatusCode(int StatusCodeID)
        {
            XDocument xdoc =
                XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productstatuses.xml"));

            XElement productstatuscode = (from c in xdoc.Descendants("statuscode")
                                          where (int)c.Attribute("id") == StatusCodeID
                                        select c).FirstOrDefault();
            return productstatuscode;
        }

        /// <summary>
        /// Sorts by name text with the default, culture-sensitive comparer, and the sort runs
        /// during enumeration. If an element has no name attribute, .Value then throws
        /// NullReferenceException.
        /// </summary>
        public static IEnumerable<ProductStatusCode> LoadStatusCodes()
        {
            XDocument xdoc =
                XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productstatuses.xml"));

            IEnumerable<ProductStatusCode> productstatuscode = from c in xdoc.Descendants("statuscode").OrderBy(c => c.Attribute("name").Value)
                                                                        select new ProductStatusCode()
                                                                        {
                                                                            ProductStatusCodeGuid = (Guid)c.Attribute("guid"),
                                                                            ProductStatusCodeID = (int)c.Attribute("id"),
                                                                            ProductStatusCodeName = (string)c.Attribute("name"),
                                                                            ProductStatusCodeDescription = (string)c.Element("description"),
                                                                            ProductStatusAllowSale = (bool)c.Attribute("allowsale")
                                                                        };
            return productstatuscode;
        }

        /// <summary>
        /// COMINGSOON, INACTIVE and DISCONTINUED return false without reading the file, whatever
        /// their stored flag says. Any other id uses its element's allowsale, and an id with no
        /// matching element returns true.
        /// </summary>
        public static bool GetStatusCodeAllowSale(int StatusCodeID)
        {
            bool retValue = true;

            if(StatusCodeID == (int)ProductStatusCode.ProductStatusCodes.COMINGSOON ||
                StatusCodeID == (int)ProductStatusCode.ProductStatusCodes.INACTIVE ||
                StatusCodeID == (int)ProductStatusCode.ProductStatusCodes.DISCONTINUED)
            {
                retValue = false;
            }
            else
            {
                XDocument xdoc =
                    XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productstatuses.xml"));

                XElement productstatuscode = (from c in xdoc.Descendants("statuscode")
                                              where (int)c.Attribute("id") == StatusCodeID
                                              select c).FirstOrDefault();
                if (productstatuscode != null)
                {
                    // A matching element with no allowsale attribute throws here instead of
                    // defaulting to true.
                    retValue = (bool)productstatuscode.Attribute("allowsale");
                }
            }
            return retValue;
        }
    }
}
