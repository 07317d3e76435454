/*
 * Keeps product reviews as review elements under a reviews root in App_Data/productreviews.xml and
 * turns them into ProductReview objects and back. AddReview and UpdateReview write name and text
 * through PageUtilities sanitizing, and text also gets CDATA markers that readers strip with
 * ProductUtilities.RemoveCDATAElements. Writers hold FileLock over their load-change-save cycle;
 * readers load without it. AddReview and the delete methods swallow any exception and return
 * false, while the other writers let exceptions reach the caller. Lookups go by the review's guid
 * attribute, and list readers sort ascending by the order attribute.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Xml.Linq;
using Branodex;
using System.Security.Cryptography;

namespace PelraTor
{
	/// <summary>
	/// Every operation reloads productreviews.xml from App_Data and writes the whole file back, so
	/// each call sees the latest saved state; writes go one at a time. All members need a live
	/// HttpContext to resolve the path.
	/// </summary>
	public class ProductReviewUtilities
	{
        // Held by each write to productreviews.xml from its load to its save.
        private static readonly object FileLock = new object();

        /// <summary>
        /// Loads the file outside FileLock and hands back the live document; changes to it touch
        /// disk only if the caller saves it.
        /// </summary>
        public static XDocument GetReviewXmlDocument()
        {
            return XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productreviews.xml"));
        }

        /// <summary>
        /// Appends one review and returns true once saved. A missing reviews root, a null review or
        /// a failed save all end up as false. Attributes take XmlConvert text, so active is stored
        /// as lowercase "true" or "false".
        /// </summary>
        public static bool AddReview(ProductReview review)
        {
            bool result = false;

            try
            {
                lock (FileLock)
                {
                    XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productreviews.xml"));
                    var element = doc.Element("reviews");
                    // New reviews go at the end of the root, so their file position has no effect
                    // on the order attribute the readers sort by.
                    element.Add(new XElement("review", new XAttribute("guid", review.ProductReviewGuid),
                                                       new XAttribute("productguid", review.ProductGuid),
                                                       new XAttribute("active", review.ProductReviewActive),
                                                       new XAttribute("order", review.ProductReviewOrder),
                                                       new XElement("rating", review.ProductReviewRating),
                                                       new XElement("name", PageUtilities.SanitizeXmlString(review.ProductReviewName)),
                                                       new XElement("email", review.ProductReviewEmail),
                                                       new XElement("text", PageUtilities.AddCDATAElements(PageUtilities.SanitizeXmlString(review.ProductReviewText))),
                                                       new XElement("date", review.ProductReviewDate)));

                    doc.Save(HttpContext.Current.Server.MapPath("~/App_Data/productreviews.xml"));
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
        /// Removes the review with the given guid and returns true even if none matched, since the
        /// file is saved either way. A review element without a guid attribute makes the cast
        /// throw, which is reported as false.
        /// </summary>
        public static bool DeleteReview(Guid ReviewGuid)
        {
            bool result = false;

            try
            {
                lock (FileLock)
                {
                    XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productreviews.xml"));
                    var element = doc.Descendants("review").Where(e => (Guid)e.Attribute("guid") == ReviewGuid).FirstOrDefault();
                    if (element != null)
                    {
                        element.Remove();
                    }

                    doc.Save(HttpContext.Current.Server.MapPath("~/App_Data/productreviews.xml"));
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
        /// Removes every review of one product. LoadAllProductReviews reads a second copy of the
        /// file to get the guids, and those guids are looked up and removed in the first copy.
        /// Because FileLock is held, no other writer can change the file between the two loads.
        /// </summary>
        public static bool DeleteProductReviews(Guid ProductGuid)
        {
            bool result = false;

            try
            {
                lock (FileLock)
                {
                    XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productreviews.xml"));
                    IEnumerable<ProductReview> reviews = LoadAllProductReviews(ProductGuid);
                    // The lazy query from LoadAllProductReviews runs here, so a malformed review
                    // throws at this point and the method returns false without saving.
                    foreach (var review in reviews)
                    {
                        var element = doc.Descendants("review").Where(e => (Guid)e.Attribute("guid") == review.ProductReviewGuid).FirstOrDefault();
                        if (element != null)
                        {
                            element.Remove();
                        }
                    }
                    doc.Save(HttpContext.Current.Server.MapPath("~/App_Data/productreviews.xml"));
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
        /// Matches the raw attribute text, so the guid string must be written exactly as stored:
        /// lowercase with hyphens when it came from AddReview. Any other casing or format finds
        /// nothing.
        /// </summary>
        public static ProductReview LoadSingleReview(string ReviewGuid)
        {
            XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productreviews.xml"));
            XElement Review = doc.Descendants("review").Where(e => (string)e.Attribute("guid") == ReviewGuid).FirstOrDefault();

            if (Review != null)
            {
                return FillProductReview(Review);
            }
            else
                return new ProductReview();
        }

        /// <summary>
        /// Compares parsed Guid values, so letter casing does not matter. Every review element must
        /// have a guid attribute, or the cast throws.
        /// </summary>
        public static ProductReview LoadSingleReview(Guid ReviewGuid)
        {
            XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productreviews.xml"));
            XElement Review = doc.Descendants("review").Where(e => (Guid)e.Attribute("guid") == ReviewGuid).FirstOrDefault();

            if (Review != null)
            {
                return FillProductReview(Review);
            }
            else
                return new ProductReview();
        }

        /// <summary>
        /// Maps one review element to a ProductReview. The attribute casts and the rating cast
        /// throw when those parts are missing, while a missing name, email or text simply becomes
        /// null.
        /// </summary>
        private static ProductReview FillProductReview(XElement Review)
        {
            ProductReview review = new ProductReview();
            review.ProductReviewGuid = (Guid)Review.Attribute("guid");
            review.ProductGuid = (Guid)Review.Attribute("productguid");
            review.ProductReviewActive = (bool)Review.Attribute("active");
            review.ProductReviewOrder = (int)Review.Attribute("order");
            review.ProductReviewRating = (int)Review.Element("rating");
            review.ProductReviewName = (string)Review.Element("name");
            review.ProductReviewEmail = (string)Review.Element("email");
            review.ProductReviewText = ProductUtilities.RemoveCDATAElements((string)Review.Element("text"));
            DateTime date;
            // A date that is missing or cannot be parsed falls back to a fixed constant date
            // instead of failing, the same rule GetDate applies.
            if (!DateTime.TryParse((string)Review.Element("date"), out date))
                date = new DateTime(1977, 7, 15);
            review.ProductReviewDate = date;
            return review;
        }

        /// <summary>
        /// Only the document is loaded eagerly; the projection runs lazily on each enumeration.
        /// Every enumeration works from this one snapshot, and a review missing order, guid,
        /// productguid, active or rating throws only when reached.
        /// </summary>
        public static IEnumerable<ProductReview> LoadAllProductReviews()
        {
            XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productreviews.xml"));

            var reviews = from c in doc.Descendants("review")
                          orderby (int)c.Attribute("order")
                          select new ProductReview
                          {
                              ProductReviewGuid = (Guid)c.Attribute("guid"),
                              ProductGuid = (Guid)c.Attribute("productguid"),
                              ProductReviewActive = (bool)c.Attribute("active"),
                              ProductReviewOrder = (int)c.Attribute("order"),
                              ProductReviewRating = (int)c.Element("rating"),
                              ProductReviewName = (string)c.Element("name"),
                              ProductReviewEmail = (string)c.Element("email"),
                              ProductReviewText = ProductUtilities.RemoveCDATAElements((string)c.Element("text")),
                              ProductReviewDate = GetDate((string)c.Element("date"))
                          };

            return reviews;

        }

        public static IEnumerable<ProductReview> LoadAllProductReviews(Guid ProductGuid)
        {
            XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productreviews.xml"));

            // Reviews without a productguid attribute are skipped here instead of throwing in the
            // projection.
            var reviews = from c in doc.Descendants("review").Where(c => c.Attribute("productguid") != null && (Guid)c.Attribute("productguid") == ProductGuid)
                          orderby (int)c.Attribute("order")
                          select new ProductReview
                          {
                              ProductReviewGuid = (Guid)c.Attribute("guid"),
                              ProductGuid = (Guid)c.Attribute("productguid"),
                              ProductReviewActive = (bool)c.Attribute("active"),
                              ProductReviewOrder = (int)c.Attribute("order"),
                              ProductReviewRating = (int)c.Element("rating"),
                              ProductReviewName = (string)c.Element("name"),
                              ProductReviewEmail = (string)c.Element("email"),
                              ProductReviewText = ProductUtilities.RemoveCDATAElements((string)c.Element("text")),
                              ProductReviewDate = GetDate((string)c.Element("date"))
                          };

            return reviews;

        }

        public static IEnumerable<ProductReview> LoadAllActiveProductReviews()
        {
            XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productreviews.xml"));

            // Reviews without an active attribute are skipped. The bool cast accepts stored "True"
            // as well as "true", so both spellings count as active.
            var reviews = from c in doc.Descendants("review").Where(c => c.Attribute("active") != null && (bool)c.Attribute("active") == true)
                          orderby (int)c.Attribute("order")
                          select new ProductReview
                          {
                              ProductReviewGuid = (Guid)c.Attribute("guid"),
                              ProductGuid = (Guid)c.Attribute("productguid"),
                              ProductReviewActive = (bool)c.Attribute("active"),
                              ProductReviewOrder = (int)c.Attribute("order"),
                              ProductReviewRating = (int)c.Element("rating"),
                              ProductReviewName = (string)c.Element("name"),
                              ProductReviewEmail = (string)c.Element("email"),
                              ProductReviewText = ProductUtilities.RemoveCDATAElements((string)c.Element("text")),
                              ProductReviewDate = GetDate((string)c.Element("date"))
                          };

            return reviews;
        }

        public static IEnumerable<ProductReview> LoadAllActiveProductReviews(Guid ProductGuid)
        {
            XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productreviews.xml"));

            // Both checks hold: active must be true and productguid must equal the argument.
            // Elements missing either attribute are filtered out first.
            var reviews = from c in doc.Descendants("review").Where(c => c.Attribute("active") != null && (bool)c.Attribute("active") == true && c.Attribute("productguid") != null && (Guid)c.Attribute("productguid") == ProductGuid)
                          orderby (int)c.Attribute("order")
                          select new ProductReview
                          {
                              ProductReviewGuid = (Guid)c.Attribute("guid"),
                              ProductGuid = (Guid)c.Attribute("productguid"),
                              ProductReviewActive = (bool)c.Attribute("active"),
                              ProductReviewOrder = (int)c.Attribute("order"),
                              ProductReviewRating = (int)c.Element("rating"),
                              ProductReviewName = (string)c.Element("name"),
                              ProductReviewEmail = (string)c.Element("email"),
                              ProductReviewText = ProductUtilities.RemoveCDATAElements((string)c.Element("text")),
                              ProductReviewDate = GetDate((string)c.Element("date"))
                          };

            return reviews;
        }

        /// <summary>
        /// Flips the active flag of one review. The file is saved only when the review exists; an
        /// unknown guid does nothing.
        /// </summary>
        public static void SwitchReviewStatus(Guid ReviewGuid)
        {
            lock (FileLock)
            {
                XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productreviews.xml"));
                XElement element = doc.Descendants("review").Where(e => (Guid)e.Attribute("guid") == ReviewGuid).FirstOrDefault();

                if (element != null)
                {
                    bool active = (bool)element.Attribute("active");
                    if (active)
                    {
                        // bool.ToString writes "False" and "True" with a capital letter, unlike
                        // the lowercase text AddReview writes. The readers' casts accept both
                        // forms.
                        element.SetAttributeValue("active", false.ToString());
                    }
                    else
                    {
                        element.SetAttributeValue("active", true.ToString());
                    }

                    doc.Save(HttpContext.Current.Server.MapPath("~/App_Data/productreviews.xml"));
                }
            }
        }

        /// <summary>
        /// Used by the list readers, so a bad date never aborts a whole query. For example, null or
        /// "not a date" makes TryParse fail and returns the fixed fallback date.
        /// </summary>
        public static DateTime GetDate(string Date)
        {
            DateTime date;
            if (!DateTime.TryParse(Date, out date))
                date = new DateTime(1977, 7, 15);
            return date;
        }


        /// <summary>
        /// Writes a new sort position for one review. Nothing is renumbered, so two reviews can end
        /// up with the same order value, and their relative order then depends on the stable sort.
        /// </summary>
        public static void UpdateReviewOrder(Guid ReviewGuid, int order)
        {
            lock (FileLock)
            {
                XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productreviews.xml"));
                XElement Review = doc.Descendants("review").Where(e => (Guid)e.Attribute("guid") == ReviewGuid).FirstOrDefault();

                if (Review != null)
                {
                    Review.SetAttributeValue("order", order);
                    doc.Save(HttpContext.Current.Server.MapPath("~/App_Data/productreviews.xml"));
                }
            }
        }

        /// <summary>
        /// Like the Guid overload, but the lookup uses exact string matching, as in the string
        /// LoadSingleReview.
        /// </summary>
        public static void UpdateReviewOrder(string ReviewGuid, int order)
        {
            lock (FileLock)
            {
                XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productreviews.xml"));
                XElement Review = doc.Descendants("review").Where(e => (string)e.Attribute("guid") == ReviewGuid).FirstOrDefault();

                if (Review != null)
                {
                    Review.SetAttributeValue("order", order);
                    doc.Save(HttpContext.Current.Server.MapPath("~/App_Data/productreviews.xml"));
                }
            }
        }

        /// <summary>
        /// Overwrites every stored field of an existing review, found by its guid. An unknown guid
        /// saves nothing and reports nothing.
        /// </summary>
        public static void UpdateReview(ProductReview Review)
        {
            lock (FileLock)
            {
                XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productreviews.xml"));
                XElement element = doc.Descendants("review").Where(el => (Guid)el.Attribute("guid") == Review.ProductReviewGuid).FirstOrDefault();

                if (element != null)
                {
                    // SetAttributeValue and SetElementValue add missing parts and replace existing
                    // ones, so older reviews that lack a field come out complete.
                    element.SetAttributeValue("productguid", Review.ProductGuid);
                    element.SetAttributeValue("active", Review.ProductReviewActive);
                    element.SetAttributeValue("order", Review.ProductReviewOrder);
                    element.SetElementValue("rating", Review.ProductReviewRating);
                    element.SetElementValue("name", PageUtilities.SanitizeXmlString(Review.ProductReviewName));
                    // A null email makes SetElementValue remove the email element, which later
                    // reads back as null.
                    element.SetElementValue("email", Review.ProductReviewEmail);
                    element.SetElementValue("text", PageUtilities.AddCDATAElements(PageUtilities.SanitizeXmlString(Review.ProductReviewText)));
                    // The DateTime is stored in XmlConvert round-trip form, which GetDate and
                    // FillProductReview can parse back.
                    element.SetElementValue("date", Review.ProductReviewDate);
                    doc.Save(HttpContext.Current.Server.MapPath("~/App_Data/productreviews.xml"));
                }
            }
        }

	}
}
