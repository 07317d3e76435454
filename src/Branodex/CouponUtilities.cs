/*
 * Keeps coupon records in the App_Data coupons.xml file and lets callers list, add, edit,
 * activate, reorder and delete them by their guid attribute. Each write method loads the whole
 * file, changes the in-memory XDocument and saves it back while holding FileLock, so two writes in
 * this process are applied one after the other rather than overwriting each other. The read
 * helpers load without the lock. The write methods turn any exception into a false result, while
 * GetCouponXmlDocument and LoadSingleCoupon let load errors reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Xml.Linq;

namespace Branodex
{
    public class CouponUtilities
    {
        // Held by each write to coupons.xml from its load to its save.
        private static readonly object FileLock = new object();

        #region Methods

        // ***************************************
        // LOAD ALL COUPONS
        // ***************************************
        public static string LoadAllCoupons()
        {
            // coupon data
            string sText = "";

            // load coupons
            try
            {
                // Open XML document               
                XDocument document = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/coupons.xml"));

                // Select coupons              

                var coupons = document.Descendants("coupon").Select(coupon => new
                {
                    Guid = coupon.Attribute("guid").Value,
                    Active = coupon.Attribute("active").Value,
                    Order = coupon.Attribute("order").Value,
                    Name = coupon.Element("name").Value,
                    BusinessId = coupon.Element("businessid").Value,
                    Title = coupon.Element("title").Value,
                    Description = coupon.Element("description").Value,
                    Image = coupon.Element("image").Value
                });

                // append coupons
                foreach (var coupon in coupons)
                {
                    sText += "/*" + coupon.Name + "*/" + Environment.NewLine + coupon.Description + Environment.NewLine;
                }
            }
            catch (Exception e)
            {
                // Text already built for earlier coupons is kept, so a failure on the third coupon
                // returns the first two followed by this marker; an unreadable file returns only
                // the marker.
                sText += "coupon load error";
            }

            // return pagetext
            return sText;
        }


        // ***************************************
        // GET XML DOCUMENT
        // ***************************************
        public static XDocument GetCouponXmlDocument()
        {
            // Each call parses a fresh copy without FileLock or a catch, so load and parse errors
            // reach the caller, and edits to the returned document are not saved by this class.
            return XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/coupons.xml"));
        }


        // ***************************************
        // ADD COUPON
        // ***************************************
        public static bool AddCoupon(string CouponName, string CouponTitle, Int32 CouponBusinessID, string CouponDescription, bool CouponActive, string CouponImage)
        {
            // Becomes true only after the save below returns. A null string argument, a file
            // without a coupons root, or a failed load or save throws inside the try and yields
            // false, and anything that throws before the save leaves the file unchanged.
            bool bSuccess = false;

            // load coupon.xml
            try
            {
                // Open XML document    
                lock (FileLock)
                {
                    // Load and save stay under one lock so that another write cannot save in
                    // between and then be lost when this document is written back. A new coupon
                    // gets a fresh guid, active as "true" or "false" (bool.ToString lowercased)
                    // and order 10000 until UpdateCouponOrder changes it. The angle brackets are
                    // replaced before LINQ to XML escapes "&" on save, so a name of "a<b" is
                    // written as "a&amp;lt;b" and read back through .Value as "a&lt;b".
                    XDocument document = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/coupons.xml"));

                    // Add new coupon to end of coupons
                    document.Element("coupons").Add(
                        new XElement("coupon",
                        new XAttribute("guid", Guid.NewGuid().ToString()),
                        new XAttribute("active", CouponActive.ToString().ToLower()),
                        new XAttribute("order", "10000"),
                         new XElement("businessid", CouponBusinessID.ToString()),
                        new XElement("name", CouponName.Replace(">", "&gt;").Replace("<", "&lt;")),
                        new XElement("title", CouponTitle.Replace(">", "&gt;").Replace("<", "&lt;")),
                        new XElement("description", CouponDescription.Replace(">", "&gt;").Replace("<", "&lt;")),
                        new XElement("image", CouponImage)
                        )
                    ); //last

                    // save xml file
                    document.Save(HttpContext.Current.Server.MapPath("~/App_Data/coupons.xml"));
                }

                // success
                bSuccess = true;
            }
            catch (Exception e)
            {
                // failure
                bSuccess = false;
            }

            // return 
            return bSuccess;
        }


        // ***************************************
        // UPDATE COUPON
        // ***************************************
        public static bool UpdateCoupon(string CouponGuid, string CouponName, string CouponTitle, Int32 CouponBusinessID, string CouponDescription, bool CouponActive, string CouponImage)
        {
            // True once the save completes, and also when no coupon has the guid, because the
            // unchanged document is still written back; a true result does not show that the
            // coupon existed.
            bool bSuccess = false;

            // load coupon.xml
            try
            {
                // Open XML document    
                lock (FileLock)
                {
                    // The first coupon whose guid attribute equals CouponGuid is edited. The
                    // (string) cast gives null when a coupon has no guid attribute, so such
                    // coupons never match a non-null CouponGuid, and a null CouponGuid matches the
                    // first of them.
                    XDocument document = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/coupons.xml"));

                    // Update Data
                    XElement CouponElement = document.Descendants("coupon").Where(e => (string)e.Attribute("guid") == CouponGuid).FirstOrDefault();
                    // Only the passed fields change and the order attribute keeps its value;
                    // SetElementValue adds any of these child elements the coupon lacks.
                    if (CouponElement != null)
                    {
                        // Stored lowercased as in AddCoupon, so the value is always "true" or
                        // "false".
                        CouponElement.SetAttributeValue("active", CouponActive.ToString().ToLower());
                        // The angle brackets are replaced before SanitizeXmlString runs, and LINQ to
                        // XML escapes the "&" again on save, so "<b>" is stored as
                        // "&amp;lt;b&amp;gt;".
                        CouponElement.SetElementValue("name", PageUtilities.SanitizeXmlString(CouponName.Replace(">", "&gt;").Replace("<", "&lt;")));
                        CouponElement.SetElementValue("businessid", CouponBusinessID.ToString());
                        CouponElement.SetElementValue("title", PageUtilities.SanitizeXmlString(CouponTitle.Replace(">", "&gt;").Replace("<", "&lt;")));
                        CouponElement.SetElementValue("description", PageUtilities.SanitizeXmlString(CouponDescription.Replace(">", "&gt;").Replace("<", "&lt;")));
                        // The image path is stored without the angle-bracket replacement used on
                        // the text fields. A null CouponImage makes SetElementValue remove the
                        // image element instead of setting it.
                        CouponElement.SetElementValue("image", CouponImage);
                    }

                    // save xml file
                    document.Save(HttpContext.Current.Server.MapPath("~/App_Data/coupons.xml"));
                }

                // success
                bSuccess = true;
            }
            catch (Exception e)
            {
                // failure
                bSuccess = false;
            }

            // return 
            return bSuccess;
        }


        // ***************************************
        // UPDATE COUPON ACTIVE
        // ***************************************
        public static bool UpdateCouponActive(string CouponGuid, bool CouponActive)
        {
            // The result follows the same rules as UpdateCoupon: true after the save, even when no
            // coupon matched.
            bool bSuccess = false;

            // load coupon.xml
            try
            {
                // Open XML document    
                lock (FileLock)
                {
                    XDocument document = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/coupons.xml"));

                    // Update Status
                    XElement CouponElement = document.Descendants("coupon").Where(e => (string)e.Attribute("guid") == CouponGuid).FirstOrDefault();
                    if (CouponElement != null)
                    {
                        CouponElement.SetAttributeValue("active", CouponActive.ToString().ToLower());
                    }

                    // save xml file
                    document.Save(HttpContext.Current.Server.MapPath("~/App_Data/coupons.xml"));
                }

                // success
                bSuccess = true;
            }
            catch (Exception e)
            {
                // failure
                bSuccess = false;
            }

            // return 
            return bSuccess;
        }


        // ***************************************
        // UPDATE COUPON ORDER
        // ***************************************
        public static bool UpdateCouponOrder(string CouponGuid, Int32 CouponOrder)
        {
            // Only the order attribute of the matched coupon changes; the result rules match the
            // other update methods.
            bool bSuccess = false;

            // load coupon.xml
            try
            {
                // Open XML document    
                lock (FileLock)
                {
                    XDocument document = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/coupons.xml"));


                    // Update Order
                    XElement CouponElement = document.Descendants("coupon").Where(e => (string)e.Attribute("guid") == CouponGuid).FirstOrDefault();
                    if (CouponElement != null)
                    {
                        // The order is written as plain integer text, so 5 becomes "5" and -1
                        // becomes "-1". No range or uniqueness check is made, so two coupons can
                        // share an order.
                        CouponElement.SetAttributeValue("order", CouponOrder.ToString());
                    }

                    // save xml file
                    document.Save(HttpContext.Current.Server.MapPath("~/App_Data/coupons.xml"));
                }

                // success
                bSuccess = true;
            }
            catch (Exception e)
            {
                // failure
                bSuccess = false;
            }

            // return 
            return bSuccess;
        }


        // ***************************************
        // DELETE COUPON
        // ***************************************
        public static bool DeleteCoupon(string CouponGuid)
        {
            // True after the save, including when the guid matched nothing and the file is
            // rewritten as it was.
            bool bSuccess = false;

            // load coupon.xml
            try
            {
                // Open XML document    
                lock (FileLock)
                {
                    XDocument document = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/coupons.xml"));

                    // Remove coupon
                    XElement CouponElement = document.Descendants("coupon").Where(e => (string)e.Attribute("guid") == CouponGuid).FirstOrDefault();
                    if (CouponElement != null)
                    {
                        // Remove detaches the element from its parent in the loaded document, and
                        // the removal reaches disk only through the save below.
                        CouponElement.Remove();
                    }

                    // save xml file
                    document.Save(HttpContext.Current.Server.MapPath("~/App_Data/coupons.xml"));
                }

                // success
                bSuccess = true;
            }
            catch (Exception e)
            {
                // failure
                bSuccess = false;
            }

            // return 
            return bSuccess;
        }


        // ***************************************
        // LOAD SINGLE COUPON
        // ***************************************
        public static XElement LoadSingleCoupon(string CouponGuid)
        {
            // Open XML document               
            XDocument document = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/coupons.xml"));

            // Find coupon
            XElement CouponElement = document.Descendants("coupon").Where(e => (string)e.Attribute("guid") == CouponGuid).FirstOrDefault();

            // return element
            return CouponElement;
        }

        #endregion Methods
    }
}
