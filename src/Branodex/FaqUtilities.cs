/*
 * Manages FAQ entries in App_Data/faqs.xml, where each faq element has guid, order and active
 * attributes and question and answer children. Question text has its angle brackets replaced
 * before storing. Answers pass through PageUtilities.AddCDATAElements on write and
 * RemoveCDATAElements when the text block is built. New entries start at order 1000; later calls
 * find an entry by guid and change its text, active flag or order, and return false on any
 * exception or true once the file is saved.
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
    /// <summary>
    /// Static helpers over App_Data/faqs.xml. Every call loads the whole file and every write saves
    /// the whole file again, one write at a time.
    /// </summary>
    public class FaqUtilities
    {
        // Held by each write to faqs.xml from its load to its save.
        private static readonly object FileLock = new object();

        /// <summary>
        /// Builds one text block from every faq in document order, active or not, ignoring the
        /// order attribute; each entry gives its question inside comment markers and then its
        /// answer.
        /// </summary>
        public static string LoadAllFaqs()
        {
            string FaqString = "";
            try
            {
                XDocument FaqXmlDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/faqs.xml"));
                var FaqResult = from faq in FaqXmlDoc.Descendants("faq")
                                    select new {
                                        // guid, order and active are read but not used below. The
                                        // projection still runs lazily inside the foreach, so a
                                        // faq lacking any of them, or either child, throws there,
                                        // and the error text is added after the entries already
                                        // built.
                                        guid = faq.Attribute("guid").Value,
                                        order = faq.Attribute("order").Value,
                                        active = faq.Attribute("active").Value,
                                        question = faq.Element("question").Value,
                                        answer = faq.Element("answer").Value
                                    };

                foreach (var item in FaqResult)
                {
                    FaqString += "/*" + item.question + "*/" + Environment.NewLine + PageUtilities.RemoveCDATAElements(item.answer) + Environment.NewLine;
                }
            }
            catch (Exception)
            {
                // Appended to partial content, so a caller can receive some entries followed by
                // this marker.
                FaqString += "faq load error";
            }

            return FaqString;
        }

        public static XDocument GetFaqXmlDocument()
        {
            return XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/faqs.xml"));
        }
        
        /// <summary>
        /// Lowercasing turns "True" into "true", the exact text UpdateSetActiveState compares
        /// against. A null FaqActive or FaqQuestion throws, which returns false without saving.
        /// </summary>
        public static bool AddFaq(string FaqActive, string FaqQuestion, string FaqAnswer)
        {
            bool FaqAdded = false;
            try
            {
                lock (FileLock)
                {
                    XDocument FaqXmlDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/faqs.xml"));
                

                    // Every new entry gets order 1000 and keeps it until UpdateFaqOrder changes
                    // it. The replacements store the literal text &gt; and &lt;, and the XML
                    // writer escapes their ampersands again on save, so reading Value back gives
                    // &lt; rather than <.
                    FaqXmlDoc.Element("faqs").Add(
                        new XElement("faq",
                            new XAttribute("guid", Guid.NewGuid().ToString()),
                            new XAttribute("order", "1000"),
                            new XAttribute("active", FaqActive.ToLower()),
                            new XElement("question", FaqQuestion.Replace(">", "&gt;").Replace("<", "&lt;")),
                            new XElement("answer", PageUtilities.AddCDATAElements(FaqAnswer))
                            ));

                    FaqXmlDoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/faqs.xml"));
                }
                FaqAdded = true;

            }
            catch (Exception)
            {
                FaqAdded = false;
            }
            return FaqAdded;
        }

        /// <summary>
        /// Replaces the active flag, question and answer of the faq with that guid, with the same
        /// lowercasing, bracket replacement and CDATA wrapping as AddFaq; guid and order stay as
        /// they are.
        /// </summary>
        public static bool UpdateFaq(string FaqGuid, string FaqActive, string FaqQuestion, string FaqAnswer)
        {
            bool FaqUpdated = false;
            try
            {
                lock (FileLock)
                {
                    XDocument FaqXmlDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/faqs.xml"));
                    XElement FaqXmlElement = FaqXmlDoc.Descendants("faq").Where(e => (string)e.Attribute("guid") == FaqGuid).FirstOrDefault();
                    if (FaqXmlElement != null)
                    {
                        FaqXmlElement.SetAttributeValue("active", FaqActive.ToLower());
                        FaqXmlElement.SetElementValue("question", FaqQuestion.Replace(">", "&gt;").Replace("<", "&lt;"));
                        FaqXmlElement.SetElementValue("answer", PageUtilities.AddCDATAElements(FaqAnswer));
                    }
                    // Saved even when no faq matched, so an unknown guid still yields true.
                    FaqXmlDoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/faqs.xml"));
                }
                FaqUpdated = true;
            }
            catch (Exception)
            {
                FaqUpdated = false;
            }
            return FaqUpdated;
        }

        /// <summary>
        /// Stores the lowercased text as given, with no check that it is true or false.
        /// </summary>
        public static bool UpdateFaqActive(string FaqGuid, string FaqActive)
        {
            bool FaqUpdated = false;
            try
            {
                lock (FileLock)
                {
                    XDocument FaqXmlDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/faqs.xml"));
                    XElement FaqXmlElement = FaqXmlDoc.Descendants("faq").Where(e => (string)e.Attribute("guid") == FaqGuid).FirstOrDefault();
                    if (FaqXmlElement != null)
                    {
                        FaqXmlElement.SetAttributeValue("active", FaqActive.ToLower());
                    }
                    FaqXmlDoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/faqs.xml"));
                }
                FaqUpdated = true;
            }
            catch (Exception)
            {
                FaqUpdated = false;
            }
            return FaqUpdated;
        }

        /// <summary>
        /// Toggles the flag: only the exact text "true" becomes "false", and any other value, such
        /// as "True" or "no", becomes "true". A faq without an active attribute throws on .Value,
        /// so false is returned and nothing is saved.
        /// </summary>
        public static bool UpdateSetActiveState(string FaqGuid)
        {
            bool FaqUpdated = false;
            try
            {
                lock (FileLock)
                {
                    XDocument FaqXmlDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/faqs.xml"));
                    XElement FaqXmlElement = FaqXmlDoc.Descendants("faq").Where(e => (string)e.Attribute("guid") == FaqGuid).FirstOrDefault();
                    if (FaqXmlElement != null)
                    {
                        if (FaqXmlElement.Attribute("active").Value == "true")
                        {
                            FaqXmlElement.SetAttributeValue("active", "false");
                        }
                        else
                        {
                            FaqXmlElement.SetAttributeValue("active", "true");
                        }
                    }
                    FaqXmlDoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/faqs.xml"));
                }
                FaqUpdated = true;
            }
            catch (Exception)
            {
                FaqUpdated = false;
            }
            return FaqUpdated;
        }

        /// <summary>
        /// Stores the integer as text; for FaqOrder 3 the order attribute becomes "3".
        /// </summary>
        public static bool UpdateFaqOrder(string FaqGuid, int FaqOrder)
        {
            bool FaqUpdated = false;
            try
            {
                lock (FileLock)
                {
                    XDocument FaqXmlDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/faqs.xml"));
                    XElement FaqXmlElement = FaqXmlDoc.Descendants("faq").Where(e => (string)e.Attribute("guid") == FaqGuid).FirstOrDefault();
                    if (FaqXmlElement != null)
                    {
                        FaqXmlElement.SetAttributeValue("order", FaqOrder.ToString());
                    }
                    FaqXmlDoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/faqs.xml"));
                }
                FaqUpdated = true;
            }
            catch (Exception)
            {
                FaqUpdated = false;
            }
            return FaqUpdated;
        }

        /// <summary>
        /// Removes the first faq with that guid. The remaining entries keep their order values, so
        /// the removal leaves a gap in the numbering.
        /// </summary>
        public static bool DeleteFaq(string FaqGuid)
        {
            bool FaqUpdated = false;
            try
            {
                lock (FileLock)
                {
                    XDocument FaqXmlDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/faqs.xml"));
                    XElement FaqXmlElement = FaqXmlDoc.Descendants("faq").Where(e => (string)e.Attribute("guid") == FaqGuid).FirstOrDefault();
                    if (FaqXmlElement != null)
                    {
                        FaqXmlElement.Remove();
                    }
                    FaqXmlDoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/faqs.xml"));
                }
                FaqUpdated = true;
            }
            catch (Exception)
            {
                FaqUpdated = false;
            }
            return FaqUpdated;
        }

        /// <summary>
        /// Loads without the lock or a try and returns null when no faq has the guid. The answer
        /// comes back as stored, without RemoveCDATAElements applied.
        /// </summary>
        public static XElement LoadSingleFaq(string FaqGuid)
        {
            XElement FaqXmlElement =
                    XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/faqs.xml"))
                        .Descendants("faq").Where(e => (string)e.Attribute("guid") == FaqGuid).FirstOrDefault();

            return FaqXmlElement;
        }
    }
}
