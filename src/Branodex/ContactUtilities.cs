/*
 * Keeps contact requests in App_Data/contactrequests.xml, under a root contactrequests element
 * that holds one contactrequest per message, each keyed by a generated guid attribute. Every
 * method reloads the file through the current HttpContext, so each needs a live request. Writers
 * hold FileLock from load through edit to save; the readers do not take it. Write methods catch
 * every exception and report it only as false, and a failure before Save leaves the file as it
 * was.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.XPath;
using System.Xml.Linq;

namespace Branodex
{
    public class ContactUtilities
    {
        // Held by each write to contactrequests.xml from its load to its save.
        private static readonly object FileLock = new object();

        /// <summary>
        /// Reads the name and message children of each contactrequest.
        /// </summary>
        public static string LoadAllContactRequests()
        {
            string ContactString = "";
            try
            {
                XDocument ContactXmlDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/contactrequests.xml"));
                // The query is lazy, so each Element(...).Value runs inside the foreach below; a
                // contactrequest missing name or message throws there, after the earlier records
                // were already appended.
                var ContactResult = from contactrequest in ContactXmlDoc.Descendants("contactrequest")
                                    select new {
                                        name = contactrequest.Element("name").Value,
                                        message = contactrequest.Element("message").Value
                                    };

                foreach (var item in ContactResult)
                {
                    ContactString += "/*" + item.name + "*/" + Environment.NewLine + item.message + Environment.NewLine;
                }
            }
            catch (Exception)
            {
                // Any failure, a missing file included, appends this text after whatever records
                // were already built instead of replacing them.
                ContactString += "style load error";
            }

            return ContactString;
        }

        /// <summary>
        /// Returns the whole document freshly loaded, without the lock; edits to it reach disk only
        /// if the caller saves it.
        /// </summary>
        public static XDocument GetContactRequestXmlDocument()
        {
            return XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/contactrequests.xml"));
        }
                
        /// <summary>
        /// Appends a new contactrequest at the end of the root with a fresh guid and read set to
        /// false, storing both date strings as date attributes on message and response. If the root
        /// is not named contactrequests, Element returns null and Add throws, so false comes back
        /// with nothing saved; a null date throws in the XAttribute constructor with the same
        /// result.
        /// </summary>
        public static bool AddContactRequest(string ContactName, string ContactEmail, string ContactPhone, string ContactReach, string ContactMessageDate, string ContactMessage, string ContactResponseDate, string ContactResponse)
        {
            bool ContactRequestAdded = false;
            try
            {
                lock (FileLock)
                {
                    XDocument ContactXmlDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/contactrequests.xml"));
                    XElement ContactXElement = ContactXmlDoc.Element("contactrequests");


                    ContactXElement.Add(
                        new XElement("contactrequest",
                            new XAttribute("guid", Guid.NewGuid().ToString()),
                            new XElement("name", ContactName),
                            new XElement("email", ContactEmail),
                            new XElement("phone", ContactPhone),
                            new XElement("reach", ContactReach),
                            new XElement("read", "false"),
                            new XElement("message", new XAttribute("date", ContactMessageDate), ContactMessage),
                            new XElement("response", new XAttribute("date", ContactResponseDate), ContactResponse)
                            ));

                    ContactXmlDoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/contactrequests.xml"));
                }
                // Set only after Save has returned and the lock has been released.
                ContactRequestAdded = true;

            }
            catch (Exception)
            {
                ContactRequestAdded = false;
            }
            return ContactRequestAdded;
        }

        /// <summary>
        /// Overwrites every field of the record whose guid matches. Message and response keep their
        /// other attributes, because SetElementValue changes only an element's content.
        /// </summary>
        public static bool UpdateContactRequest(string ContactGuid, string ContactName, string ContactEmail, string ContactPhone, string ContactReach, string ContactMessageDate, string ContactRead, string ContactMessage, string ContactResponseDate, string ContactResponse)
        {
            bool ContactRequestUpdated = false;
            try
            {
                lock (FileLock)
                {
                    XDocument ContactXmlDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/contactrequests.xml"));
                    // The string cast yields null for a record without a guid attribute, so such
                    // records match only a null ContactGuid; FirstOrDefault takes the first match
                    // in document order.
                    XElement ContactXmlElement = ContactXmlDoc.Descendants("contactrequest").Where(e => (string)e.Attribute("guid") == ContactGuid).FirstOrDefault();
                    if (ContactXmlElement != null)
                    {
                        ContactXmlElement.SetElementValue("name", ContactName);
                        ContactXmlElement.SetElementValue("email", ContactEmail);
                        ContactXmlElement.SetElementValue("phone", ContactPhone);
                        ContactXmlElement.SetElementValue("reach", ContactReach);
                        // SetElementValue with a null value removes the element, so a null
                        // ContactMessage leaves Element("message") null below; the attribute call
                        // then throws and nothing is saved.
                        ContactXmlElement.SetElementValue("message", ContactMessage);
                        ContactXmlElement.SetElementValue("read", ContactRead);
                        ContactXmlElement.Element("message").SetAttributeValue("date", ContactMessageDate);
                        ContactXmlElement.SetElementValue("response", ContactResponse);
                        ContactXmlElement.Element("response").SetAttributeValue("date", ContactResponseDate);
                    }
                    // Save runs even when no record matched, so an unknown guid still returns
                    // true.
                    ContactXmlDoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/contactrequests.xml"));
                }
                ContactRequestUpdated = true;
            }
            catch (Exception)
            {
                ContactRequestUpdated = false;
            }
            return ContactRequestUpdated;
        }

        /// <summary>
        /// Changes only the read element, which SetElementValue adds at the end of the record if it
        /// is absent.
        /// </summary>
        public static bool UpdateContactRead(string ContactGuid, string ContactRead)
        {
            bool ContactUpdated = false;
            try
            {
                lock (FileLock)
                {
                    XDocument ContactXmlDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/contactrequests.xml"));
                    XElement ContactXmlElement = ContactXmlDoc.Descendants("contactrequest").Where(e => (string)e.Attribute("guid") == ContactGuid).FirstOrDefault();
                    if (ContactXmlElement != null)
                    {
                        ContactXmlElement.SetElementValue("read", ContactRead);
                    }
                    ContactXmlDoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/contactrequests.xml"));
                }
                ContactUpdated = true;
            }
            catch (Exception)
            {
                ContactUpdated = false;
            }
            return ContactUpdated;
        }

        /// <summary>
        /// Removes the first record with that guid; an unknown guid rewrites the file unchanged and
        /// still returns true.
        /// </summary>
        public static bool DeleteContactRequest(string ContactGuid)
        {
            bool ContactUpdated = false;
            try
            {
                lock (FileLock)
                {
                    XDocument ContactXmlDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/contactrequests.xml"));
                    XElement ContactXmlElement = ContactXmlDoc.Descendants("contactrequest").Where(e => (string)e.Attribute("guid") == ContactGuid).FirstOrDefault();
                    if (ContactXmlElement != null)
                    {
                        ContactXmlElement.Remove();
                    }
                    ContactXmlDoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/contactrequests.xml"));
                }
                ContactUpdated = true;
            }
            catch (Exception)
            {
                ContactUpdated = false;
            }
            return ContactUpdated;
        }

        /// <summary>
        /// Returns the matching element or null. With no try here, a load or parse error reaches
        /// the caller.
        /// </summary>
        public static XElement LoadSingleContactRequest(string ContactGuid)
        {
            return XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/contactrequests.xml"))
                        .Descendants("contactrequest").Where(e => (string)e.Attribute("guid") == ContactGuid).FirstOrDefault();
        }
        

    }
}
