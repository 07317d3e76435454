/*
 * Keeps the product catalogue in the single XML file App_Data/products.xml, with one product
 * element per record. Each record has guid, productid and allowsale attributes and one child
 * element per field. Every write loads the whole file, changes the tree in memory and saves it
 * back while holding FileLock; reads load their own fresh copy without the lock. Strings go
 * through SanitizeXmlString on the way in. The description-style fields are wrapped with
 * AddCDATAElements on write and unwrapped in ProductFromXElement, which every Product-returning
 * read uses. Records are found by guid or by productid, and the first match in file order wins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Xml.Linq;

namespace PelraTor
{
    public partial class ProductUtilities
    {
        // Held by each write to products.xml from its load to its save.
        private static readonly object FileLock = new object();

        #region Text Helpers
        /// <summary>
        /// These four wrappers forward to the Branodex page and blog helpers and return their
        /// result unchanged, so the methods below can call them by short name; AddHtml is private
        /// and only AddProduct uses it.
        /// </summary>
        public static string SanitizeXmlString(string Text) { return Branodex.PageUtilities.SanitizeXmlString(Text); }
        public static string AddCDATAElements(string Text) { return Branodex.PageUtilities.AddCDATAElements(Text); }
        public static string RemoveCDATAElements(string Text) { return Branodex.PageUtilities.RemoveCDATAElements(Text); }
        private static string AddHtml(string Description) { return Branodex.BlogUtilities.AddHtml(Description); }
        #endregion

        #region Load Products
        /// <summary>
        /// Resolves the virtual path through HttpContext.Current, so it only works inside a web
        /// request; outside one HttpContext.Current is null and the call throws. It does not take
        /// FileLock, and the caller gets its own in-memory copy, so edits to it reach the file only
        /// if the caller saves them.
        /// </summary>
        public static XDocument GetProductXmlDocument()
        {
            return XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/products.xml"));
        }
        #endregion


        #region Add Product
        /// <summary>
        /// Appends one new product record at the end of the root element and returns true once the
        /// file is saved. Nothing here checks whether the guid or productid is already in the file;
        /// if two records share one, the lookups below return the earlier record. Any exception,
        /// from a missing file to a failed save, is caught and turned into false.
        /// </summary>
        public static bool AddProduct(Product product)
        {
            bool ReturnValue = false;
            try
            {
                lock (FileLock)
                {
                    XDocument products = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/products.xml"));
                    // Element only looks at direct children of the document, so the root must be
                    // named products; if it is not, xmlroot is null, Add throws and the method
                    // returns false.
                    XElement xmlroot = products.Element("products");
                    // LINQ to XML writes typed values in XML form whatever the culture: a price of
                    // 19.99m becomes "19.99", a bool "true" or "false" and a DateTime an ISO 8601
                    // string, which is the form the casts in ProductFromXElement read back. The ??
                    // "" guards mean a null text field reaches the helpers as an empty string
                    // rather than null.
                    xmlroot.Add(
                            new XElement("product",
                                new XAttribute("guid", product.ProductGuid),
                                new XAttribute("productid", product.ProductID),
                                new XAttribute("allowsale", product.ProductAllowSale),
                                new XElement("statusid", product.ProductStatusID),
                                new XElement("typeid", product.ProductTypeID),
                                new XElement("order", product.ProductOrder),
                                new XElement("url", SanitizeXmlString(product.ProductUrl)),
                                new XElement("sku", SanitizeXmlString(product.ProductSku)),
                                new XElement("name", SanitizeXmlString(product.ProductName)),
                                new XElement("upc", product.ProductUpc),
                                new XElement("taxtypeid", product.ProductTaxTypeID),
                                new XElement("pricetypeid", product.ProductPriceTypeID),
                                new XElement("price", product.ProductPrice),
                                new XElement("retailprice", product.ProductRetailPrice),
                                new XElement("shortdescription", AddCDATAElements(SanitizeXmlString(product.ProductShortDescription ?? ""))),
                                new XElement("mediumdescription", AddCDATAElements(SanitizeXmlString(product.ProductMediumDescription ?? ""))),
                                new XElement("longdescription", AddCDATAElements(SanitizeXmlString(AddHtml(product.ProductLongDescription ?? "")))),
                                new XElement("features", AddCDATAElements(SanitizeXmlString(AddHtml(product.ProductFeatures ?? "")))),
                                new XElement("specs", AddCDATAElements(SanitizeXmlString(AddHtml(product.ProductSpecifications ?? "")))),
                                new XElement("notes", AddCDATAElements(SanitizeXmlString(product.ProductNotes ?? ""))),
                                new XElement("rebate", AddCDATAElements(SanitizeXmlString(product.ProductRebate ?? ""))),
                                new XElement("included", AddCDATAElements(SanitizeXmlString(product.ProductIncluded ?? ""))),
                                new XElement("namevariations", SanitizeXmlString(product.ProductNameVariations ?? "")),
                                new XElement("shipprice", product.ProductShipPrice),
                                new XElement("shiptypeid", product.ProductShipTypeID),
                                new XElement("shipestimateid", product.ProductShipEstimateID),
                                new XElement("isquantityprice", product.ProductIsQuantityPrice),
                                new XElement("quantitypricemin", product.ProductQuantityPriceMinumum),
                                new XElement("quantityprice", product.ProductQuantityPrice),
                                new XElement("searchterms", SanitizeXmlString(product.ProductSearchTerms ?? "")),
                                new XElement("width", product.ProductWidth),
                                new XElement("height", product.ProductHeight),
                                new XElement("length", product.ProductLength),
                                new XElement("weight", product.ProductWeight),
                                new XElement("metatitle", SanitizeXmlString(product.ProductMetaTitle ?? "")),
                                new XElement("metadescription", SanitizeXmlString(product.ProductMetaDescription ?? "")),
                                new XElement("metakeywords", SanitizeXmlString(product.ProductMetaKeywords ?? "")),
                                new XElement("manuallocation", SanitizeXmlString(product.ProductManualLocation ?? "")),
                                new XElement("rebatelocation", SanitizeXmlString(product.ProductRebateLocation ?? "")),
                                new XElement("addeddate", product.ProductAddedDate),
                                new XElement("modifieddate", product.ProductModifiedDate),
                                new XElement("deleteddate", product.ProductDeletedDate)
                            )
                        );
                    // The whole document is read, changed in memory and written back, one request
                    // at a time, so no save overwrites another's change.
                    products.Save(HttpContext.Current.Server.MapPath("~/App_Data/products.xml"));
                }
                ReturnValue = true;
            }
            catch (Exception ex)
            {
                ReturnValue = false;
            }
            return ReturnValue;
        }
        #endregion
        #region Update Product
        /// <summary>
        /// Overwrites the stored fields of the record whose guid attribute matches
        /// product.ProductGuid and returns true only after the save succeeds. It returns false when
        /// no record matches or when setting a value or saving throws. The load and lookup sit
        /// outside the try, so a missing or malformed file throws to the caller instead of giving
        /// false.
        /// </summary>
        public static bool UpdateFullProduct(Product product)
        {
            bool ReturnValue = false;
            lock (FileLock)
            {
                XDocument products = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/products.xml"));
                // The guid is compared as text. An XAttribute built from a Guid, as in AddProduct,
                // holds its lowercase hyphenated form, which equals ProductGuid.ToString(), so
                // records written by AddProduct match. A record without a guid attribute casts to
                // null and is skipped instead of throwing.
                XElement selectproduct =
                        (
                            from xe in products.Descendants("product")
                            where (string)xe.Attribute("guid") == product.ProductGuid.ToString()
                            select xe
                        ).FirstOrDefault();
                // With no match ReturnValue stays false and the file is untouched, because Save is
                // only reached inside this branch.
                if (selectproduct != null)
                {
                    // Of the attributes only allowsale is rewritten; guid and productid keep their
                    // stored values, so after an update the record is still found by both keys.
                    try
                    {
                        // SetElementValue creates an element that is missing and removes one when the
                        // value is null. Every string goes through SanitizeXmlString, which gives ""
                        // for null, so a null string property stores an empty element.
                        selectproduct.SetAttributeValue("allowsale", product.ProductAllowSale);
                        selectproduct.SetElementValue("statusid", product.ProductStatusID);
                        selectproduct.SetElementValue("typeid", product.ProductTypeID);
                        selectproduct.SetElementValue("order", product.ProductOrder);
                        selectproduct.SetElementValue("sku", SanitizeXmlString(product.ProductSku));
                        selectproduct.SetElementValue("url", SanitizeXmlString(product.ProductUrl));
                        selectproduct.SetElementValue("name", SanitizeXmlString(product.ProductName));
                        selectproduct.SetElementValue("upc", SanitizeXmlString(product.ProductUpc));
                        selectproduct.SetElementValue("taxtypeid", product.ProductTaxTypeID);
                        selectproduct.SetElementValue("pricetypeid", product.ProductPriceTypeID);
                        // SetElementValue on an existing element replaces its content in place, so
                        // these fields keep their position in the record; a field that was missing
                        // is added at the end of it.
                        selectproduct.SetElementValue("price", product.ProductPrice);
                        selectproduct.SetElementValue("retailprice", product.ProductRetailPrice);
                        // The long description, features and specs are not passed through AddHtml
                        // here, so an update stores them differently from an add.
                        selectproduct.SetElementValue("shortdescription", AddCDATAElements(SanitizeXmlString(product.ProductShortDescription)));
                        selectproduct.SetElementValue("mediumdescription", AddCDATAElements(SanitizeXmlString(product.ProductMediumDescription)));
                        selectproduct.SetElementValue("longdescription", AddCDATAElements(SanitizeXmlString(product.ProductLongDescription)));
                        selectproduct.SetElementValue("features", AddCDATAElements(SanitizeXmlString(product.ProductFeatures)));
                        selectproduct.SetElementValue("specs", AddCDATAElements(SanitizeXmlString(product.ProductSpecifications)));
                        selectproduct.SetElementValue("notes", AddCDATAElements(SanitizeXmlString(product.ProductNotes)));
                        selectproduct.SetElementValue("rebate", AddCDATAElements(SanitizeXmlString(product.ProductRebate)));
                        selectproduct.SetElementValue("included", AddCDATAElements(SanitizeXmlString(product.ProductIncluded)));
                        selectproduct.SetElementValue("namevariations", SanitizeXmlString(product.ProductNameVariations));
                        selectproduct.SetElementValue("shipprice", product.ProductShipPrice);
                        selectproduct.SetElementValue("shiptypeid", product.ProductShipTypeID);
                        selectproduct.SetElementValue("shipestimateid", product.ProductShipEstimateID);
                        selectproduct.SetElementValue("isquantityprice", product.ProductIsQuantityPrice);
                        selectproduct.SetElementValue("quantitypricemin", product.ProductQuantityPriceMinumum);
                        selectproduct.SetElementValue("quantityprice", product.ProductQuantityPrice);
                        selectproduct.SetElementValue("searchterms", SanitizeXmlString(product.ProductSearchTerms));
                        selectproduct.SetElementValue("width", product.ProductWidth);
                        selectproduct.SetElementValue("height", product.ProductHeight);
                        selectproduct.SetElementValue("length", product.ProductLength);
                        selectproduct.SetElementValue("weight", product.ProductWeight);
                        selectproduct.SetElementValue("metatitle", SanitizeXmlString(product.ProductMetaTitle));
                        selectproduct.SetElementValue("metadescription", SanitizeXmlString(product.ProductMetaDescription));
                        selectproduct.SetElementValue("metakeywords", SanitizeXmlString(product.ProductMetaKeywords));
                        selectproduct.SetElementValue("manuallocation", SanitizeXmlString(product.ProductManualLocation));
                        selectproduct.SetElementValue("rebatelocation", SanitizeXmlString(product.ProductRebateLocation));
                        selectproduct.SetElementValue("addeddate", product.ProductAddedDate);
                        selectproduct.SetElementValue("modifieddate", product.ProductModifiedDate);
                        selectproduct.SetElementValue("deleteddate", product.ProductDeletedDate);
                        // Save runs inside both the lock and the try, so a failed write returns
                        // false and the next writer still waits until this one is done.
                        products.Save(HttpContext.Current.Server.MapPath("~/App_Data/products.xml"));
                        ReturnValue = true;
                    }
                    catch (Exception ex)
                    {
                        ReturnValue = false;
                    }
                }
            }
            return ReturnValue;
        }
        /// <summary>
        /// Changes only the statusid element of the record whose guid matches, using the same text
        /// comparison as UpdateFullProduct. It returns true after saving, and false when no record
        /// matches or setting and saving throws.
        /// </summary>
        public static bool UpdateProductStatus(Guid ProductGuid, Int32 ProductStatusID)
        {
            bool ReturnValue = false;
            lock (FileLock)
            {
                XDocument products = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/products.xml"));
                XElement selectproduct =
                        (
                            from xe in products.Descendants("product")
                            where (string)xe.Attribute("guid") == ProductGuid.ToString()
                            select xe
                        ).FirstOrDefault();
                if (selectproduct != null)
                {
                    try
                    {
                        // SetElementValue adds a statusid element if the record has none, so a
                        // record stored without a status gains one here.
                        selectproduct.SetElementValue("statusid", ProductStatusID);
                        products.Save(HttpContext.Current.Server.MapPath("~/App_Data/products.xml"));
                        ReturnValue = true;
                    }
                    catch (Exception ex)
                    {
                        ReturnValue = false;
                    }
                }
            }
            return ReturnValue;
        }
        /// <summary>
        /// Works like the Guid overload but finds the record by its productid attribute. The
        /// (Int32) cast throws when a product element before the match has no productid attribute
        /// or a non-numeric one, and that exception comes from outside the try, so it reaches the
        /// caller. Elements after the first match are never checked, because FirstOrDefault stops
        /// there.
        /// </summary>
        public static bool UpdateProductStatus(Int32 ProductID, Int32 ProductStatusID)
        {
            bool ReturnValue = false;
            lock (FileLock)
            {
                XDocument products = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/products.xml"));
                XElement selectproduct =
                        (
                            from xe in products.Descendants("product")
                            where (Int32)xe.Attribute("productid") == ProductID
                            select xe
                        ).FirstOrDefault();
                if (selectproduct != null)
                {
                    try
                    {
                        selectproduct.SetElementValue("statusid", ProductStatusID);
                        products.Save(HttpContext.Current.Server.MapPath("~/App_Data/products.xml"));
                        ReturnValue = true;
                    }
                    catch (Exception ex)
                    {
                        ReturnValue = false;
                    }
                }
            }
            return ReturnValue;
        }
        #endregion
        #region Load Single Product
        /// <summary>
        /// Returns the first product element with a matching guid, or null when none matches. The
        /// element belongs to a document loaded for this call only, so changing it changes nothing
        /// on disk. The guid attribute is parsed rather than compared as text, so any accepted Guid
        /// format matches, but a product element with no guid attribute before the match makes the
        /// cast throw.
        /// </summary>
        public static XElement LoadSingleProductXElement(Guid ProductGuid)
        {
            XDocument xdDocument = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/products.xml"));
            var single =
            (
                from xe in xdDocument.Descendants("product")
                where (Guid)xe.Attribute("guid") == ProductGuid
                select xe
            ).FirstOrDefault();
            return single;
        }
        /// <summary>
        /// Finds the record by productid with the same (Int32) cast as UpdateProductStatus, so a
        /// missing or non-numeric productid on an earlier element throws; the returned element
        /// again belongs to a copy loaded for this call.
        /// </summary>
        public static XElement LoadSingleProductXElement(Int32 ProductID)
        {
            XDocument xdDocument = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/products.xml"));
            var single =
            (
                from xe in xdDocument.Descendants("product")
                where (Int32)xe.Attribute("productid") == ProductID
                select xe
            ).FirstOrDefault();
            return single;
        }
        /// <summary>
        /// The query is lazy and FirstOrDefault stops at the first match, so ProductFromXElement
        /// runs for at most one element and a malformed non-matching record only matters if its
        /// guid attribute cannot be read. Returns null when nothing matches.
        /// </summary>
        public static Product LoadSingleProduct(Guid ProductGuid)
        {
            XDocument xdDocument = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/products.xml"));
            Product product =
            (
                from xe in xdDocument.Descendants("product")
                where (Guid)xe.Attribute("guid") == ProductGuid
                select ProductFromXElement(xe)
            ).FirstOrDefault();
            return product;
        }
        /// <summary>
        /// Builds a Product from the first record whose productid attribute matches, or returns
        /// null when no product matches.
        /// </summary>
        public static Product LoadSingleProduct(Int32 ProductID)
        {
            XDocument xdDocument = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/products.xml"));
            // Where filters lazily, so Select maps only the first matching element and the other
            // records are never converted.
            return xdDocument.Descendants("product").Where(xe => (Int32)xe.Attribute("productid") == ProductID).Select(ProductFromXElement).FirstOrDefault();
        }
        /// <summary>
        /// Every product of products.xml, in file order.
        /// </summary>
        public static IEnumerable<Product> LoadAllProducts()
        {
            XDocument xdDocument = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/products.xml"));
            // ToList pushes every record through ProductFromXElement at once, so one record with a
            // missing or malformed number, bool or date element makes this whole call throw,
            // rather than a later loop over the result.
            return xdDocument.Descendants("product").Select(ProductFromXElement).ToList();
        }
        /// <summary>
        /// Maps one product element to a Product and reads back the layout AddProduct builds. A
        /// missing node behaves differently by type: a string cast gives null, while the int,
        /// decimal, bool, Guid and DateTime casts throw, as they also do on text not in XML form.
        /// For example a price element holding "19.99" reads back as 19.99m, while one holding
        /// "19,99" throws.
        /// </summary>
        private static Product ProductFromXElement(XElement xe)
        {
            // Only the eight fields wrapped by AddCDATAElements on write are passed through
            // RemoveCDATAElements; every other string is returned as stored.
            return new Product
                {
                    ProductGuid = (Guid)xe.Attribute("guid"),
                    ProductID = (Int32)xe.Attribute("productid"),
                    ProductStatusID = (int)xe.Element("statusid"),
                    ProductTypeID = (int)xe.Element("typeid"),
                    ProductOrder = (int)xe.Element("order"),
                    ProductSku = (string)xe.Element("sku"),
                    ProductUrl = (string)xe.Element("url"),
                    ProductName = (string)xe.Element("name"),
                    ProductAllowSale = (bool)xe.Attribute("allowsale"),
                    ProductUpc = (string)xe.Element("upc"),
                    ProductTaxTypeID = (int)xe.Element("taxtypeid"),
                    ProductPriceTypeID = (int)xe.Element("pricetypeid"),
                    ProductPrice = (decimal)xe.Element("price"),
                    ProductRetailPrice = (decimal)xe.Element("retailprice"),
                    ProductShortDescription = RemoveCDATAElements((string)xe.Element("shortdescription")),
                    ProductMediumDescription = RemoveCDATAElements((string)xe.Element("mediumdescription")),
                    ProductLongDescription = RemoveCDATAElements((string)xe.Element("longdescription")),
                    ProductFeatures = RemoveCDATAElements((string)xe.Element("features")),
                    ProductSpecifications = RemoveCDATAElements((string)xe.Element("specs")),
                    ProductNotes = RemoveCDATAElements((string)xe.Element("notes")),
                    ProductRebate = RemoveCDATAElements((string)xe.Element("rebate")),
                    ProductIncluded = RemoveCDATAElements((string)xe.Element("included")),
                    ProductNameVariations = (string)xe.Element("namevariations"),
                    ProductShipPrice = (decimal)xe.Element("shipprice"),
                    ProductShipTypeID = (int)xe.Element("shiptypeid"),
                    ProductShipEstimateID = (int)xe.Element("shipestimateid"),
                    ProductIsQuantityPrice = (bool)xe.Element("isquantityprice"),
                    ProductQuantityPriceMinumum = (int)xe.Element("quantitypricemin"),
                    ProductQuantityPrice = (decimal)xe.Element("quantityprice"),
                    ProductSearchTerms = (string)xe.Element("searchterms"),
                    ProductWidth = (decimal)xe.Element("width"),
                    ProductHeight = (decimal)xe.Element("height"),
                    ProductLength = (decimal)xe.Element("length"),
                    ProductWeight = (decimal)xe.Element("weight"),
                    ProductMetaTitle = (string)xe.Element("metatitle"),
                    ProductMetaDescription = (string)xe.Element("metadescription"),
                    ProductMetaKeywords = (string)xe.Element("metakeywords"),
                    ProductManualLocation = (string)xe.Element("manuallocation"),
                    ProductRebateLocation = (string)xe.Element("rebatelocation"),
                    ProductAddedDate = (DateTime)xe.Element("addeddate"),
                    ProductModifiedDate = (DateTime)xe.Element("modifieddate"),
                    ProductDeletedDate = (DateTime)xe.Element("deleteddate")
                };
        }
        #endregion
    }
}
