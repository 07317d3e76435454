/*
 * Reads and edits page records kept as page elements in one XML file, ~/App_Data/pages.xml, whose
 * path is resolved through HttpContext.Current, so every call needs a live request context. Each
 * write method loads the whole file inside FileLock, changes one page element (found by its guid
 * attribute, or newly appended), saves the whole file back, and reports the outcome as a bool,
 * turning any exception into false. Readers load the file without the lock and return a single
 * element, a count, or one concatenated string. Stored text goes through PageUtilities helpers on
 * the way in, and page HTML is unwrapped again by LoadAllPage.
 */
using System;
using System.Linq;
using System.Net.Mail;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Linq;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Web.Configuration;
using System.Web.Security;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Data;

namespace Branodex
{
    /// <summary>
    /// All members are static and share no state besides FileLock, so the class is used without
    /// creating an instance.
    /// </summary>
    public class WebPageUtilities
    {
        // Held by each write to pages.xml from its load to its save.
        private static readonly object FileLock = new object();

        public static string LoadAllPage()
        {
            string html = "";

            try
            {
                var xmlDocument = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/pages.xml"));
                // The projection is lazy, so the file is only walked when the foreach runs. Any
                // page that lacks one of these attributes or child elements throws a
                // NullReferenceException at that point.
                var xmlPages = from page in xmlDocument.Descendants("page")
                               select new
                               {
                                   guid = page.Attribute("guid").Value,
                                   name = page.Attribute("name").Value,
                                   active = page.Attribute("active").Value,
                                   admin = page.Attribute("admin").Value,
                                   title = page.Element("title").Value,
                                   metadescription = page.Element("metadescription").Value,
                                   metakeywords = page.Element("metakeywords").Value,
                                   metaauthor = page.Element("metaauthor").Value,
                                   metasubject = page.Element("metasubject").Value,
                                   metarobots = page.Element("metarobots").Value,
                                   metagooglebot = page.Element("metagooglebot").Value,
                                   searchterms = page.Element("searchterms").Value,
                                   html = page.Element("html").Value,
                                   datecreated = page.Element("datecreated").Value,
                                   datemodified = page.Element("datemodified").Value
                               };

                foreach (var item in xmlPages)
                {
                    html += "/*" + item.name + "*/" + Environment.NewLine + PageUtilities.RemoveCDATAElements(item.html) + Environment.NewLine;
                }
            }
            catch (Exception e)
            {
                // The marker is appended after whatever pages were already joined before the
                // failure, so the caller can get partial output followed by this text rather than
                // an empty string.
                html += "page load error";

            }

            return html;
        }

        /// <summary>
        /// Exposes the parsed file without taking the lock and without catching load errors.
        /// </summary>
        public static XDocument GetPageXmlDocument()
        {
            return XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/pages.xml"));
        }

        /// <summary>
        /// Appends a new page under a freshly generated guid and returns only a bool, so the caller
        /// never learns that guid. Only active is lowercased here, while admin, sitemap and
        /// deletable are stored exactly as passed. No order attribute is written.
        /// </summary>
        public static bool AddPage(
            string PageActive,
            string PageName,
            string PageAdmin,
            string PageTitle,
            string PageMetaDescription,
            string PageMetaKeywords,
            string PageMetaAuthor,
            string PageMetaSubject,
            string PageMetaRobots,
            string PageMetaGooglebot,
            string PageSearchTerms,
            string PageHtml,
            string PageDateCreated,
            string PageDateModified,
            string PageSiteMapped,
            string PageDeletable
            )
        {
            bool result = false;
            try
            {
                lock (FileLock)
                {
                    var xmlDocument = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/pages.xml"));

                    // The root must be named pages, or Element returns null and the call fails
                    // with false. The new page goes last, which is also where LoadAllPage lists
                    // it.
                    xmlDocument
                    .Element("pages")
                    .Add(
                        new XElement("page",
                            new XAttribute("guid", Guid.NewGuid().ToString()),
                            new XAttribute("name", PageName),
                            new XAttribute("active", PageActive.ToLower()),
                            new XAttribute("admin", PageAdmin),
                            new XAttribute("sitemap", PageSiteMapped),
                            new XAttribute("deletable", PageDeletable),
                            new XElement("title", PageUtilities.ConvertTextForXml(PageTitle)),
                            new XElement("metadescription", PageUtilities.ConvertTextForXml(PageMetaDescription)),
                            new XElement("metakeywords", PageUtilities.ConvertTextForXml(PageMetaKeywords)),
                            new XElement("metaauthor", PageUtilities.ConvertTextForXml(PageMetaAuthor)),
                            new XElement("metasubject", PageUtilities.ConvertTextForXml(PageMetaSubject)),
                            new XElement("metarobots", PageUtilities.ConvertTextForXml(PageMetaRobots)),
                            new XElement("metagooglebot", PageUtilities.ConvertTextForXml(PageMetaGooglebot)),
                            new XElement("searchterms", PageUtilities.ConvertTextForXml(PageSearchTerms)),
                            new XElement("html", PageUtilities.AddCDATAElements(PageUtilities.SanitizeXmlString(PageHtml))),
                            new XElement("datecreated", PageUtilities.ConvertTextForXml(PageDateCreated)),
                            new XElement("datemodified", PageUtilities.ConvertTextForXml(PageDateModified))
                        )
                    );

                    // Save rewrites the entire file. The lock keeps two writers in this process
                    // from each saving a copy that lacks the other's change.
                    xmlDocument.Save(HttpContext.Current.Server.MapPath("~/App_Data/pages.xml"));
                }
                result = true;
            }
            catch (Exception e)
            {
                result = false;
            }

            return result;
        }


        /// <summary>
        /// Overwrites every editable field of the page with the given guid, but leaves datecreated
        /// and deletable alone. If a required string argument is null, ToLower throws before Save
        /// is reached, so the file stays unchanged and the method returns false.
        /// </summary>
        public static bool UpdatePage(string PageGuid,
            string PageActive,
            string PageName,
            string PageAdmin,
            string PageTitle,
            string PageMetaDescription,
            string PageMetaKeywords,
            string PageMetaAuthor,
            string PageMetaSubject,
            string PageMetaRobots,
            string PageMetaGooglebot,
            string PageSearchTerms,
            string PageHtml,
            string PageDateModified,
            string PageSiteMapped
            )
        {
            bool result = false;
            try
            {
                lock (FileLock)
                {
                    var xmlDocument = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/pages.xml"));

                    // The guid match is an exact, case-sensitive string comparison. If several
                    // pages share a guid, only the first in document order is changed.
                    var element = xmlDocument.Descendants("page").Where(e => (string)e.Attribute("guid") == PageGuid).FirstOrDefault();

                    if (element != null)
                    {
                        element.SetAttributeValue("active", PageActive.ToLower());
                        element.SetAttributeValue("name", PageName);
                        element.SetAttributeValue("admin", PageAdmin.ToLower());
                        element.SetAttributeValue("sitemap", PageSiteMapped.ToLower());

                        // SetElementValue creates a child element that is missing, so older pages
                        // gain any of these elements on their first update.
                        element.SetElementValue("title", PageUtilities.ConvertTextForXml(PageTitle));
                        element.SetElementValue("metadescription", PageUtilities.ConvertTextForXml(PageMetaDescription));
                        element.SetElementValue("metakeywords", PageUtilities.ConvertTextForXml(PageMetaKeywords));
                        element.SetElementValue("metaauthor", PageUtilities.ConvertTextForXml(PageMetaAuthor));
                        element.SetElementValue("metasubject", PageUtilities.ConvertTextForXml(PageMetaSubject));
                        element.SetElementValue("metarobots", PageUtilities.ConvertTextForXml(PageMetaRobots));
                        element.SetElementValue("metagooglebot", PageUtilities.ConvertTextForXml(PageMetaGooglebot));
                        element.SetElementValue("searchterms", PageUtilities.ConvertTextForXml(PageSearchTerms));
                        element.SetElementValue("html", PageUtilities.AddCDATAElements(PageUtilities.SanitizeXmlString(PageHtml)));
                        element.SetElementValue("datemodified", PageUtilities.ConvertTextForXml(PageDateModified));
                    }

                    // The file is saved, and true returned, even when no page matched, in which
                    // case the content is written back unchanged.
                    xmlDocument.Save(HttpContext.Current.Server.MapPath("~/App_Data/pages.xml"));
                }
                result = true;
            }
            catch (Exception e)
            {
                result = false;
            }

            return result;
        }


        /// <summary>
        /// Sets only the active attribute, lowercased, on the first page with this guid. Like the
        /// other updates, it reports true when no page matches.
        /// </summary>
        public static bool UpdatePageActive(string PageGuid,
            string PageActive
            )
        {
            bool result = false;
            try
            {
                lock (FileLock)
                {
                    var xmlDocument = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/pages.xml"));

                    var element = xmlDocument.Descendants("page").Where(e => (string)e.Attribute("guid") == PageGuid).FirstOrDefault();

                    if (element != null)
                    {
                        element.SetAttributeValue("active", PageActive.ToLower());
                     }

                    xmlDocument.Save(HttpContext.Current.Server.MapPath("~/App_Data/pages.xml"));
                }
                result = true;
            }
            catch (Exception e)
            {
                result = false;
            }

            return result;
        }


        /// <summary>
        /// Flips active between "true" and "false". Only the exact string "true" counts as on, so
        /// "True" or any other value becomes "true". A matched page that has no active attribute
        /// throws, and the method returns false.
        /// </summary>
        public static bool UpdateSetActiveState(string PageGuid
           )
        {
            bool result = false;
            try
            {
                lock (FileLock)
                {
                    var xmlDocument = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/pages.xml"));

                    var element = xmlDocument.Descendants("page").Where(e => (string)e.Attribute("guid") == PageGuid).FirstOrDefault();

                    if (element != null)
                    {

                        if (element.Attribute("active").Value == "true")
                        {
                            element.SetAttributeValue("active", "false");
                        }
                        else
                        {
                            element.SetAttributeValue("active", "true");
                        }
                    
                    }

                    xmlDocument.Save(HttpContext.Current.Server.MapPath("~/App_Data/pages.xml"));
                }
                result = true;
            }
            catch (Exception e)
            {
                result = false;
            }

            return result;
        }



        /// <summary>
        /// Stores the order as its decimal string, adding the attribute if the page lacks it.
        /// Example: 3 is written as order="3".
        /// </summary>
        public static bool UpdatePageOrder(string PageGuid,
            int PageOrder
           )
        {
            bool result = false;
            try
            {
                lock (FileLock)
                {
                    var xmlDocument = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/pages.xml"));

                    var element = xmlDocument.Descendants("page").Where(e => (string)e.Attribute("guid") == PageGuid).FirstOrDefault();

                    if (element != null)
                    {
                        element.SetAttributeValue("order", PageOrder.ToString());
                    }

                    xmlDocument.Save(HttpContext.Current.Server.MapPath("~/App_Data/pages.xml"));
                }
                result = true;
            }
            catch (Exception e)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Removes only the first page whose guid matches. An unknown guid still returns true.
        /// </summary>
        public static bool DeletePage(string PageGuid
        )
        {
            bool result = false;
            try
            {
                lock (FileLock)
                {
                    var xmlDocument = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/pages.xml"));

                    var element = xmlDocument.Descendants("page").Where(e => (string)e.Attribute("guid") == PageGuid).FirstOrDefault();

                    if (element != null)
                    {
                        element.Remove();
                    }

                    xmlDocument.Save(HttpContext.Current.Server.MapPath("~/App_Data/pages.xml"));
                }
                result = true;
            }
            catch (Exception e)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Compares against Guid.ToString(), the lowercase hyphenated form that AddPage writes, so
        /// a guid stored in another format or case will not match. Returns null when nothing
        /// matches, and load errors propagate because there is no try block.
        /// </summary>
        public static XElement LoadSinglePage(Guid PageGuid)
        {
            var xmlDocument = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/pages.xml"));

            return xmlDocument.Descendants("page").Where(e => (string)e.Attribute("guid") == PageGuid.ToString()).FirstOrDefault();
        }



        /// <summary>
        /// Returns the first page whose name matches and null when none does. A null PageName
        /// throws when it is trimmed, and file errors reach the caller.
        /// </summary>
        public static XElement LoadSinglePage(string PageName)
        {
            var xmlDocument = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/pages.xml"));

            // The argument is trimmed, and both names are compared lowercased. Pages without a
            // name attribute are skipped.
            return xmlDocument.Descendants("page").Where(n => n.Attribute("name") != null && n.Attribute("name").Value.ToLower() == PageName.Trim().ToLower() ).FirstOrDefault();
        }

        /// <summary>
        /// Counts page elements at any depth in the file, not only direct children of the root.
        /// </summary>
        public static int GetElementCount()
        {
            var xmlDocument = GetPageXmlDocument();
            return xmlDocument.Descendants("page").Count();
        }

        /// <summary>
        /// A case-insensitive name check built on LoadSinglePage(string). It inherits that method's
        /// trimming, so " Home " finds a page named "home".
        /// </summary>
        public static bool DoesPageExist(string PageName)
        {
            bool result = false;

            var element = LoadSinglePage(PageName);

            if (element != null)
            {
                result = true;
            }
            
            return result;
        }

    }
}
