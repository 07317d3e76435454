/*
 * Keeps a list of testimonials in one XML file under App_Data and offers reads and writes over it.
 * Every path is mapped through HttpContext.Current, so each method must run inside a web request.
 * Each writer loads the whole document under a shared static lock, appends a new testimonial or
 * finds one by its guid attribute, edits it in memory and saves the whole file before releasing
 * the lock. Readers load the file fresh without the lock and return a text listing, the whole
 * document or one element. Writers catch every exception and report the outcome as a bool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Xml.Linq;
using System.Data.Linq;
using System.Net.Mail;
using System.Security.Cryptography;

namespace Branodex
{
    /// <summary>
    /// Static helpers over App_Data/testimonials.xml. Like the video helpers, each write reloads
    /// the file, changes it and saves it whole, one request at a time.
    /// </summary>
    public class TestimonialUtilities
    {
        // Held by each write to testimonials.xml from its load to its save.
        private static readonly object FileLock = new object();

        public static string LoadAllTestimonials()
        {
            string Testimonials = "";
            try
            {
                XDocument testimonialsDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/testimonials.xml"));

                var All_Testimonials = from testimonial in testimonialsDoc.Descendants("testimonial")
                                       select new
                                       {
                                           guid = testimonial.Attribute("guid").Value,
                                           date = testimonial.Attribute("date").Value,
                                           location = testimonial.Element("location").Value,
                                           writer = testimonial.Element("writer").Value,
                                           email = testimonial.Element("email").Value,
                                           quote = testimonial.Element("quote").Value,
                                           heading = testimonial.Element("heading").Value,
                                           approved = testimonial.Element("approved").Value,
                                           avatar = testimonial.Element("avatar").Value
                                       };
                foreach (var r in All_Testimonials)
                {
                    Testimonials += "/*" + r.heading + "*/" + Environment.NewLine;
                    Testimonials += r.writer + Environment.NewLine;
                }
            }
            catch (Exception)
            {
                // Any failure, such as a missing file or element, appends this marker after
                // whatever entries were already built. A failure partway through therefore yields
                // the earlier entries followed by the marker.
                Testimonials += "load error";
            }
            return Testimonials;
        }
        /// <summary>
        /// Returns a freshly loaded copy without taking the lock; edits to it reach the file only
        /// if the caller saves it.
        /// </summary>
        public static XDocument GetTestimonialXmlDocument()
        {
            return XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/testimonials.xml"));
        }
        /// <summary>
        /// Appends a testimonial under the root testimonials element with a new guid and an order
        /// of 100. Every text value except the date has &lt; and &gt; replaced by the literal text
        /// &amp;lt; and &amp;gt;. For example, "a&lt;b&gt;" is stored so that .Value later returns
        /// "a&amp;lt;b&amp;gt;". A null argument throws, either on Replace or in the XAttribute
        /// constructor for the date, and the method returns false. A file without a root
        /// testimonials element also returns false.
        /// </summary>
        public static bool AddTestimonial(string TestimonialDate, string TestimonialLocation, string TestimonialWriter,
            string TestimonialEmail, string TestimonialQuote, string TestimonialHeading, string TestimonialApproved,
            string TestimonialAvatar)
        {
            bool IsSaved = false;
            try
            {
                // Loading inside the lock means concurrent adds in this process each start from
                // the other's saved result, so neither overwrites the other.
                lock (FileLock)
                {
                    XDocument testimonialsDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/testimonials.xml"));
                    testimonialsDoc.Element("testimonials").Add(
                        new XElement("testimonial",
                            new XAttribute("guid", Guid.NewGuid().ToString()),
                            new XAttribute("date", TestimonialDate),
                            new XElement("location", TestimonialLocation.Replace(">", "&gt;").Replace("<", "&lt;")),
                            new XElement("writer", TestimonialWriter.Replace(">", "&gt;").Replace("<", "&lt;")),
                            new XElement("email", TestimonialEmail.Replace(">", "&gt;").Replace("<", "&lt;")),
                            new XElement("quote", TestimonialQuote.Replace(">", "&gt;").Replace("<", "&lt;")),
                            new XElement("heading", TestimonialHeading.Replace(">", "&gt;").Replace("<", "&lt;")),
                            new XElement("approved", TestimonialApproved.Replace(">", "&gt;").Replace("<", "&lt;")),
                            new XElement("avatar", TestimonialAvatar.Replace(">", "&gt;").Replace("<", "&lt;")),
                            new XElement("order", "100")
                    ));
                    testimonialsDoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/testimonials.xml"));
                }
                // Reached only after the save returns, so true means the file was written.
                IsSaved = true;
            }
            catch (Exception)
            {
                IsSaved = false;
            }
            return IsSaved;
        }
        /// <summary>
        /// Overwrites the date and seven text fields of the first testimonial whose guid matches.
        /// SetElementValue creates any child element that is missing. The date has &lt; and &gt;
        /// removed outright, while the other fields get the same &amp;lt;/&amp;gt; text replacement
        /// as AddTestimonial. The order element is left unchanged. A null argument throws on
        /// Replace and returns false.
        /// </summary>
        public static bool UpdateTestimonial(string TestimonialGuid, string TestimonialDate, string TestimonialLocation, string TestimonialWriter,
            string TestimonialEmail, string TestimonialQuote, string TestimonialHeading, string TestimonialApproved,
            string TestimonialAvatar)
        {
            bool IsSaved = false;
            try
            {
                lock (FileLock)
                {
                    XDocument testimonialsDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/testimonials.xml"));
                    // The string cast yields null for an element without a guid attribute, so such
                    // elements never match a non-null guid and the lookup does not throw.
                    var testimonial = testimonialsDoc.Descendants("testimonial").Where(e => (string)e.Attribute("guid") == TestimonialGuid).FirstOrDefault();

                    if (testimonial != null)
                    {
                        testimonial.SetAttributeValue("date", TestimonialDate.Replace(">", "").Replace("<", ""));
			            testimonial.SetElementValue("location", TestimonialLocation.Replace(">", "&gt;").Replace("<", "&lt;"));
			            testimonial.SetElementValue("writer", TestimonialWriter.Replace(">", "&gt;").Replace("<", "&lt;"));
			            testimonial.SetElementValue("email", TestimonialEmail.Replace(">", "&gt;").Replace("<", "&lt;"));
			            testimonial.SetElementValue("quote", TestimonialQuote.Replace(">", "&gt;").Replace("<", "&lt;"));
			            testimonial.SetElementValue("heading", TestimonialHeading.Replace(">", "&gt;").Replace("<", "&lt;"));
			            testimonial.SetElementValue("approved", TestimonialApproved.Replace(">", "&gt;").Replace("<", "&lt;"));
			            testimonial.SetElementValue("avatar", TestimonialAvatar.Replace(">", "&gt;").Replace("<", "&lt;"));
                    }
                    // The save runs even when nothing matched, so an unknown guid rewrites the
                    // file unchanged and still returns true.
                    testimonialsDoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/testimonials.xml"));
                }
                IsSaved = true;
            }
            catch (Exception)
            {
                IsSaved = false;
            }
            return IsSaved;
        }
        /// <summary>
        /// Sets only the approved element and writes the value as given, without the &lt; and &gt;
        /// replacement that UpdateTestimonial applies. A null value removes the approved element.
        /// An unknown guid saves the file unchanged and returns true.
        /// </summary>
        public static bool UpdateTestimonialApproved(string TestimonialGuid, string TestimonialApproved)
        {
            bool IsSaved = false;
            try
            {
                lock (FileLock)
                {
                    XDocument testimonialsDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/testimonials.xml"));
                    var testimonial = testimonialsDoc.Descendants("testimonial").Where(e => (string)e.Attribute("guid") == TestimonialGuid).FirstOrDefault();

                    if (testimonial != null)
                    {
                        testimonial.SetElementValue("approved", TestimonialApproved);
                    }
                    testimonialsDoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/testimonials.xml"));
                }
                IsSaved = true;
            }
            catch (Exception)
            {
                IsSaved = false;
            }
            return IsSaved;
        }
        /// <summary>
        /// Stores the number as text in the order element, adding the element if the testimonial
        /// lacks one; for example, 5 is saved as &lt;order&gt;5&lt;/order&gt;. An unknown guid
        /// saves unchanged and returns true.
        /// </summary>
        public static bool UpdateTestimonialOrder(string TestimonialGuid, int TestimonialOrder){
            bool IsSaved = false;
            try{
                lock (FileLock)
                {
                    XDocument testimonialsDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/testimonials.xml"));
                    var testimonial = testimonialsDoc.Descendants("testimonial").Where(e => (string)e.Attribute("guid") == TestimonialGuid).FirstOrDefault();

                    if (testimonial != null){
                        testimonial.SetElementValue("order", TestimonialOrder.ToString());
                    }
                    testimonialsDoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/testimonials.xml"));
                }
                IsSaved = true;
            }
            catch (Exception){
                IsSaved = false;
            }
            return IsSaved;
        }
        /// <summary>
        /// Removes the first testimonial with the given guid. An unknown guid leaves the list
        /// intact but still saves and returns true, so true does not prove that anything was
        /// deleted.
        /// </summary>
        public static bool DeleteTestimonial(string TestimonialGuid)
        {
            bool IsDeleted = false;
            try
            {
                lock (FileLock)
                {
                    XDocument testimonialsDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/testimonials.xml"));
                    var testimonial = testimonialsDoc.Descendants("testimonial").Where(e => (string)e.Attribute("guid") == TestimonialGuid).FirstOrDefault();

                    if (testimonial != null)
                    {
                        testimonial.Remove();
                    }
                    testimonialsDoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/testimonials.xml"));
                }
                IsDeleted = true;
            }
            catch (Exception)
            {
                IsDeleted = false;
            }
            return IsDeleted;
        }
        /// <summary>
        /// Returns the matching element from a freshly loaded document, or null when no testimonial
        /// has that guid. Nothing is caught, so a missing or malformed file throws to the caller.
        /// Changes made to the returned element are not written back to the file.
        /// </summary>
        public static XElement LoadSingleTestimonial(string TestimonialGuid)
        {
            XDocument testimonialsDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/testimonials.xml"));
            return testimonialsDoc.Descendants("testimonial").Where(e => (string)e.Attribute("guid") == TestimonialGuid).FirstOrDefault();
        }
    }
}
