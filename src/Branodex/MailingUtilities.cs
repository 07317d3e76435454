/*
 * Keeps mailing requests in one XML file under App_Data and offers listing, adding, editing,
 * read-flag changes, deletion and single lookup on it. Every method maps the same virtual path
 * through HttpContext.Current, so it needs a live web request. Each writer loads the whole
 * document, edits it in memory and saves it back while holding FileLock, so writers in this
 * process take turns. The three reading methods load the file without that lock. Entries are
 * identified by a guid attribute created on add, and writers report any exception only as a false
 * return.
 */
using System;
using System.Collections.Generic;

using System.Linq;
using System.Xml.Linq;

using System.Web;

namespace Branodex
{
    public class MailingUtilities
    {
        // Held by each write to mailingrequests.xml from its load to its save.
        private static readonly object FileLock = new object();

        public static string LoadAllMailingRequests()
        {
            string MailingRequestsList = "";

            try
            {

                XDocument mailingrequests = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/mailingrequests.xml"));
                // The query is lazy and its elements are read inside the foreach, so a request
                // lacking name or message stops the loop only after earlier requests were already
                // appended.
                var requests =
                    from request in mailingrequests.Descendants("mailingrequest")
                    select new
                    {
                        // This expects name and message elements on each mailingrequest. If any
                        // element lacks them, the error text is appended.
                        name = request.Element("name").Value,
                        message = request.Element("message").Value

                    };

                foreach (var request in requests)
                {
                    MailingRequestsList += "/*" + request.name + "*/" + Environment.NewLine + request.message + Environment.NewLine;
                }
            }
            catch (Exception)
            {
                MailingRequestsList += "style load error";
            }

            return MailingRequestsList;
        }

        /// <summary>
        /// Loads a fresh copy on each call without FileLock; load errors reach the caller, and
        /// edits to the returned document are not saved by this class.
        /// </summary>
        public static XDocument GetMailingRequestXmlDocument()
        {
            return XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/mailingrequests.xml"));
        }

        public static bool AddMailingRequest(string MailingName, string MailingEmail, string MailingPhone, string MailingReach, string MailingMessageDate, string MailingMessage, string MailingResponseDate, string MailingResponse)
        {
            bool result = false;

            try
            {
                lock (FileLock)
                {
                    XDocument mailingrequests = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/mailingrequests.xml"));
                    // The root element must be named mailingrequests, or Element returns null and
                    // the call returns false. The new guid is not returned to the caller, and read
                    // always starts as "false".
                    mailingrequests.Element("mailingrequests").Add(new XElement("mailingrequest",
                         new XAttribute("guid", Guid.NewGuid().ToString()),
                         new XElement("name", MailingName),
                         new XElement("email", MailingEmail),
                         new XElement("phone", MailingPhone),
                         new XElement("reach", MailingReach),
                         new XElement("read", "false"),
                         new XElement("message", new XAttribute("date", MailingMessageDate), MailingMessage),
                         new XElement("response", new XAttribute("date", MailingResponseDate), MailingResponse)));
                    mailingrequests.Save(HttpContext.Current.Server.MapPath("~/App_Data/mailingrequests.xml"));
                }
                result = true;
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }

        public static bool UpdateMailingRequest(string MailingGuid, string MailingName, string MailingEmail, string MailingPhone, string MailingReach, string MailingMessageDate, string MailingRead, string MailingMessage, string MailingResponseDate, string MailingResponse)
        {
            bool result = false;

            try
            {
                lock (FileLock)
                {
                    XDocument mailingrequests = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/mailingrequests.xml"));
                    // Takes the first mailingrequest whose guid attribute equals MailingGuid by
                    // exact, case-sensitive comparison; an entry without the attribute casts to
                    // null and never matches a non-null guid.
                    XElement OldMailingElement = mailingrequests.Descendants("mailingrequest").Where(e => (string)e.Attribute("guid") == MailingGuid).FirstOrDefault();

                    if (OldMailingElement != null)
                    {
                        // SetElementValue replaces an existing child's text but keeps its
                        // attributes, appends a missing child, and removes the child when given
                        // null. A null message or response therefore removes that element, the
                        // date line after it throws, and the call returns false.
                        OldMailingElement.SetElementValue("name", MailingName);
                        OldMailingElement.SetElementValue("email", MailingEmail);
                        OldMailingElement.SetElementValue("phone", MailingPhone);
                        OldMailingElement.SetElementValue("reach", MailingReach);
                        OldMailingElement.SetElementValue("message", MailingMessage);
                        OldMailingElement.SetElementValue("read", MailingRead);
                        OldMailingElement.Element("message").SetAttributeValue("date", MailingMessageDate);
                        OldMailingElement.SetElementValue("response", MailingResponse);
                        OldMailingElement.Element("response").SetAttributeValue("date", MailingResponseDate);
                    }

                    // The file is saved and true is returned even when no request has the guid.
                    mailingrequests.Save(HttpContext.Current.Server.MapPath("~/App_Data/mailingrequests.xml"));
                }
                result = true;
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Uses the same lookup and the same not-found result as UpdateMailingRequest, but changes
        /// only the read element.
        /// </summary>
        public static bool UpdateMailingRead(string MailingGuid, string MailingRead)
        {
            bool result = false;

            try
            {
                lock (FileLock)
                {
                    XDocument mailingrequests = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/mailingrequests.xml"));
                    XElement OldMailingElement = mailingrequests.Descendants("mailingrequest").Where(e => (string)e.Attribute("guid") == MailingGuid).FirstOrDefault();

                    if (OldMailingElement != null)
                    {
                        OldMailingElement.SetElementValue("read", MailingRead);
                    }

                    mailingrequests.Save(HttpContext.Current.Server.MapPath("~/App_Data/mailingrequests.xml"));
                }
                result = true;
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }

        public static bool DeleteMailingRequest(string MailingGuid)
        {
            bool result = false;

            try
            {
                lock (FileLock)
                {
                    XDocument mailingrequests = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/mailingrequests.xml"));
                    XElement MailingToDelete = mailingrequests.Descendants("mailingrequest").Where(e => (string)e.Attribute("guid") == MailingGuid).FirstOrDefault();

                    if (MailingToDelete != null)
                    {
                        // Only the first match is removed. True is also returned when nothing
                        // matched.
                        MailingToDelete.Remove();
                    }

                    mailingrequests.Save(HttpContext.Current.Server.MapPath("~/App_Data/mailingrequests.xml"));
                }
                result = true;
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Takes no lock and catches nothing, so load errors propagate; returns null when no
        /// request has the guid.
        /// </summary>
        public static XElement LoadSingleMailingRequest(string MailingGuid)
        {
            XDocument mailingrequests = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/mailingrequests.xml"));
            return mailingrequests.Descendants("mailingrequest")
                .Where(e => (string)e.Attribute("guid") == MailingGuid)
                .FirstOrDefault();
        }
    }
}
