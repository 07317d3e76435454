/*
 * Keeps links from a product to the products cross-sold with it and reads them back as
 * ProductCrossSell objects. One add overload looks up two product IDs through ProductUtilities and
 * the other takes a ready-made ProductCrossSell. Each delete overload removes the first element
 * whose guid matches. Writers catch every exception and return a bool. Readers take no lock, and
 * parse errors escape from them to the caller. LoadAllCrossSellsForASingleProduct adds product
 * names, descriptions, URLs and image locations by joining against the product list and the
 * primary-image list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace PelraTor
{
    /// <summary>
    /// Static helpers over App_Data/productcrosssells.xml, whose root is &lt;crosssells&gt; holding
    /// &lt;crosssell guid productguid crossproductguid&gt; elements. Every call loads the file
    /// again and writers save the whole document, one writer at a time.
    /// </summary>
    public class ProductCrossSellUtilities
    {
        // Held by each write to productcrosssells.xml from its load to its save.
        private static readonly object FileLock = new object();

        /// <summary>
        /// Returns a newly parsed copy of the file; this class never writes changes made to it back
        /// to disk.
        /// </summary>
        public static XDocument GetCrossSellXmlDocument()
        {
            return XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcrosssells.xml"));
        }

        /// <summary>
        /// Both product IDs are turned into guids before the lock is taken, and the new link gets a
        /// freshly generated guid. Any exception returns false, whether it comes from the lookups,
        /// the load, a root not named crosssells or the save.
        /// </summary>
        public static bool AddCrossSell(int ProductID, int CrossSellProductID)
        {
            bool add = false;

            try
            {
                Guid ProductGuid = ProductUtilities.LoadSingleProduct(ProductID).ProductGuid;
                Guid CrossSellProductGuid = ProductUtilities.LoadSingleProduct(CrossSellProductID).ProductGuid;

                // Load, append and save sit under one hold of the lock. Otherwise two concurrent
                // adds could each load the old file, and the later save would drop the other's
                // element.
                lock (FileLock)
                {
                    XDocument xdoc =
                        XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcrosssells.xml"));
                    XElement xmlroot = xdoc.Element("crosssells");
                    // Existing pairs are not checked, so adding the same two products twice stores
                    // two elements. Guid values are written in lowercase hyphenated text, and the
                    // string lookups compare against that form.
                    xmlroot.Add(new XElement("crosssell",
                                        new XAttribute("guid", Guid.NewGuid()),
                                        new XAttribute("productguid", ProductGuid),
                                        new XAttribute("crossproductguid", CrossSellProductGuid)
                                        ));
                    xdoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/productcrosssells.xml"));
                }
                add = true;
            }
            catch (Exception ex)
            {
                add = false;
            }
            return add;
        }

        /// <summary>
        /// Stores the object's own three guids as given, with no new guid and no product lookup.
        /// CrossSellGuid becomes the guid attribute and ProductCrossSellGuid becomes
        /// crossproductguid. A null crosssell throws inside the try, so the method returns false.
        /// </summary>
        public static bool AddCrossSell(ProductCrossSell crosssell)
        {
            bool add = false;

            try
            {
                lock (FileLock)
                {
                    XDocument xdoc =
                        XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcrosssells.xml"));
                    XElement xmlroot = xdoc.Element("crosssells");
                    xmlroot.Add(new XElement("crosssell",
                                        new XAttribute("guid", crosssell.CrossSellGuid),
                                        new XAttribute("productguid", crosssell.ProductGuid),
                                        new XAttribute("crossproductguid", crosssell.ProductCrossSellGuid)
                                        ));
                    xdoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/productcrosssells.xml"));
                }
                add = true;
            }
            catch (Exception ex)
            {
                add = false;
            }
            return add;
        }

        /// <summary>
        /// The guid attribute is compared as exact text, so an uppercase or braced guid string
        /// matches nothing. Only the first match is removed. The file is saved and true is returned
        /// even when nothing matched, so true means the load and save completed, not that anything
        /// was deleted.
        /// </summary>
        public static bool DeleteCrossSell(string CrossSellGuid)
        {
            bool delete;

            delete = false;

            try
            {
                lock (FileLock)
                {
                    XDocument xdoc =
                        XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcrosssells.xml"));

                    XElement xmltodelete = (from e in xdoc.Descendants("crosssell")
                                            where (string)e.Attribute("guid") == CrossSellGuid
                                            select e).FirstOrDefault();

                    if (xmltodelete != null)
                    {
                        xmltodelete.Remove();
                    }

                    xdoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/productcrosssells.xml"));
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
        /// Compares parsed guids, so text case and format don't matter here. However, if a
        /// crosssell element before the match has a missing or unparseable guid, the (Guid) cast
        /// throws. The method then returns false and saves nothing.
        /// </summary>
        public static bool DeleteCrossSell(Guid CrossSellGuid)
        {
            bool delete;

            delete = false;

            try
            {
                lock (FileLock)
                {
                    XDocument xdoc =
                        XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcrosssells.xml"));

                    XElement xmltodelete = (from e in xdoc.Descendants("crosssell")
                                            where (Guid)e.Attribute("guid") == CrossSellGuid
                                            select e).FirstOrDefault();

                    if (xmltodelete != null)
                    {
                        xmltodelete.Remove();
                    }

                    xdoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/productcrosssells.xml"));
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
        /// Returns the first link, in document order, from ProductGuid to CrossSellProductGuid, or
        /// null if there is none. Only the three guids are filled in; the display fields keep their
        /// defaults.
        /// </summary>
        public static ProductCrossSell LoadSingleCrossSell(Guid CrossSellProductGuid, Guid ProductGuid)
        {
            XDocument xdoc =
                XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcrosssells.xml"));

            ProductCrossSell productcrosssell = (from c in xdoc.Descendants("crosssell")
                                                 where (Guid)c.Attribute("crossproductguid") == CrossSellProductGuid &&
                                                 (Guid)c.Attribute("productguid") == ProductGuid
                                                 select new ProductCrossSell()
                                {
                                    CrossSellGuid = (Guid)c.Attribute("guid"),
                                    ProductCrossSellGuid = (Guid)c.Attribute("crossproductguid"),
                                    ProductGuid = (Guid)c.Attribute("productguid")
                                }).FirstOrDefault();

            return productcrosssell;
        }

        /// <summary>
        /// Matches on exact attribute text, so an element missing either attribute simply fails to
        /// match. A matching element is still parsed with (Guid) casts.
        /// </summary>
        public static ProductCrossSell LoadSingleCrossSell(string CrossSellProductGuid, string ProductGuid)
        {
            XDocument xdoc =
                XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcrosssells.xml"));

            ProductCrossSell productcrosssell = (from c in xdoc.Descendants("crosssell")
                                                 where (string)c.Attribute("crossproductguid") == CrossSellProductGuid &&
                                                 (string)c.Attribute("productguid") == ProductGuid
                                                 select new ProductCrossSell()
                                                 {
                                                     CrossSellGuid = (Guid)c.Attribute("guid"),
                                                     ProductCrossSellGuid = (Guid)c.Attribute("crossproductguid"),
                                                     ProductGuid = (Guid)c.Attribute("productguid")
                                                 }).FirstOrDefault();
            return productcrosssell;
        }

        /// <summary>
        /// Exact text match: a value from CrossSellGuid.ToString() finds the element the add
        /// methods wrote, but the same guid in upper case returns null.
        /// </summary>
        public static ProductCrossSell LoadSingleCrossSell(string CrossSellGuid)
        {
            XDocument xdoc =
                XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcrosssells.xml"));

            ProductCrossSell productcrosssell = (from c in xdoc.Descendants("crosssell")
                                                 where (string)c.Attribute("guid") == CrossSellGuid
                                                 select new ProductCrossSell()
                                                 {
                                                     CrossSellGuid = (Guid)c.Attribute("guid"),
                                                     ProductCrossSellGuid = (Guid)c.Attribute("crossproductguid"),
                                                     ProductGuid = (Guid)c.Attribute("productguid")
                                                 }).FirstOrDefault();
            return productcrosssell;
        }

        /// <summary>
        /// Parses each guid up to the first match, so a malformed element earlier in the file
        /// throws even if a later element would match.
        /// </summary>
        public static ProductCrossSell LoadSingleCrossSell(Guid CrossSellGuid)
        {
            XDocument xdoc =
                XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcrosssells.xml"));

            ProductCrossSell productcrosssell = (from c in xdoc.Descendants("crosssell")
                                                 where (Guid)c.Attribute("guid") == CrossSellGuid
                                                 select new ProductCrossSell()
                                                 {
                                                     CrossSellGuid = (Guid)c.Attribute("guid"),
                                                     ProductCrossSellGuid = (Guid)c.Attribute("crossproductguid"),
                                                     ProductGuid = (Guid)c.Attribute("productguid")
                                                 }).FirstOrDefault();
            return productcrosssell;
        }

        /// <summary>
        /// The file, LoadAllProducts and LoadProductPrimaryImages are all read when this method
        /// runs. The joins and the filter run only when the result is enumerated, and they run
        /// again on each enumeration.
        /// </summary>
        public static IEnumerable<ProductCrossSell> LoadAllCrossSellsForASingleProduct(Guid ProductGuid)
        {
            XDocument xdoc =
                XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcrosssells.xml"));

            // Both joins are inner joins, and the productguid filter comes after them. If a link's
            // target product is missing from LoadAllProducts or has no primary image, the link is
            // dropped. For example, if product A links to B and C and C has no image, A gets one
            // row for B. A target with two primary images yields two rows. Because the filter
            // comes after the joins, a malformed crossproductguid on any product's link throws
            // during enumeration.
            IEnumerable<ProductCrossSell> productcrosssell = from c in xdoc.Descendants("crosssell")
                                                             join p in ProductUtilities.LoadAllProducts()
                                                             on (Guid)c.Attribute("crossproductguid") equals p.ProductGuid
                                                             select new { c, p }
                                                             into innerJoinResult
                                                                 join pi in ProductImageUtilities.LoadProductPrimaryImages()
                                                                 on innerJoinResult.p.ProductGuid equals pi.ProductGuid
                                                                 select new { innerJoinResult, pi } into results
                                                                 where (Guid)results.innerJoinResult.c.Attribute("productguid") == ProductGuid
                                                                 select new ProductCrossSell()
                                                             {
                                                                 // The name, short description, URL and image
                                                                 // describe the recommended product, not the product
                                                                 // identified by ProductGuid.
                                                                 CrossSellGuid = (Guid)results.innerJoinResult.c.Attribute("guid"),
                                                                 ProductCrossSellGuid = (Guid)results.innerJoinResult.c.Attribute("crossproductguid"),
                                                                 ProductGuid = (Guid)results.innerJoinResult.c.Attribute("productguid"),
                                                                 ProductName = results.innerJoinResult.p.ProductName,
                                                                 ProductImageLocation = results.pi.ProductImageLocation,
                                                                 ProductShortDescription = results.innerJoinResult.p.ProductShortDescription,
                                                                 ProductUrl = results.innerJoinResult.p.ProductUrl
                                                             };
            return productcrosssell;
        }

        /// <summary>
        /// Parsing happens during enumeration, so a malformed attribute throws then rather than
        /// when this method returns.
        /// </summary>
        public static IEnumerable<ProductCrossSell> LoadAllCrossSells()
        {
            XDocument xdoc =
                XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcrosssells.xml"));

            IEnumerable<ProductCrossSell> productcrosssell = from c in xdoc.Descendants("crosssell")
                                                             select new ProductCrossSell()
                                                             {
                                                                 CrossSellGuid = (Guid)c.Attribute("guid"),
                                                                 ProductGuid = (Guid)c.Attribute("productguid"),
                                                                 ProductCrossSellGuid = (Guid)c.Attribute("crossproductguid")
                                                             };
            return productcrosssell;
        }
    }
}
