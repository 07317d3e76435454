/*
 * Keeps links between products and categories as productincategory elements in an XML file under
 * App_Data, each with guid, productcategoryguid and productguid attributes. Every write loads the
 * whole file, edits the in-memory document and saves it back while holding FileLock, so writers in
 * the same process cannot overwrite each other's changes. Reads load the file without the lock.
 * Write methods report failure by returning false rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Web;
using PelraTor;

namespace PelraTor
{
	public class ProductInCategoryUtilities
	{
		// Held by each write to productincategories.xml from its load to its save.
		private static readonly object FileLock = new object();

		/// <summary>
		/// The path is resolved through the current request, so this and every other method here
		/// needs a live HttpContext.
		/// </summary>
		public static XDocument GetProductInCategoryXmlDocument()
		{
			return XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productincategories.xml"));
		}
		
		/// <param name="productincategory"></param>
		public static bool AddProductInCategory(ProductInCategory productincategory)
		{
			bool success = false;
			try
			{
				lock (FileLock)
				{
					// Loading inside the lock means the new link is added to the last completed
					// save, not to a stale copy.
					var doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productincategories.xml"));
	                // A fresh guid is generated, so any ProductInCategoryGuid already set on the
	                // argument is not stored. A missing productsincategories root makes this
	                // throw, and the method then returns false.
	                doc.Element("productsincategories").Add(new XElement("productincategory",
						new XAttribute("guid", Guid.NewGuid().ToString()),
						new XAttribute("productcategoryguid", productincategory.ProductCategoryGuid),
						new XAttribute("productguid", productincategory.ProductGuid)
						));
					doc.Save(HttpContext.Current.Server.MapPath("~/App_Data/productincategories.xml"));
				}
				success = true;
			}
			catch (Exception)
			{
				success = false;
			}
			return success;
		}

		public static bool DeleteProductInCategory(Guid ProductInCategoryGuid)
		{
			bool success = false;
			try
			{
				lock (FileLock)
				{
					var doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productincategories.xml"));
	                // Only the first element with this guid is removed. An element without a guid
	                // attribute makes the Guid cast throw, which turns the whole delete into
	                // false.
	                var xelem = doc.Descendants("productincategory").Where(e => (Guid)e.Attribute("guid") == ProductInCategoryGuid).FirstOrDefault();
					if (xelem != null)
					{
						xelem.Remove();
					}
					// The file is saved even when nothing matched, and the method still returns
					// true in that case.
					doc.Save(HttpContext.Current.Server.MapPath("~/App_Data/productincategories.xml"));
				}

				success = true;
			}
			catch (Exception)
			{
				success = false;
			}

			return success;
		}

		/// <summary>
		/// Gets the Product in category as XElement for processing
		/// </summary>
		/// <param name="ProductInCategoryGuid"></param>
        public static XElement LoadSingleProductInCategory(Guid ProductInCategoryGuid)
		{
            var xdoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productincategories.xml"));
            // Returns null when no element has this guid.
            var result = xdoc.Descendants("productincategory").Where(e => (Guid)e.Attribute("guid") == ProductInCategoryGuid).FirstOrDefault();
            return result;
		}

        /// <summary>
        /// Load all associated products in categories by GUID
        /// </summary>
        /// <param name="ProductGuid"></param>
        public static IEnumerable<ProductInCategory> LoadProductsInCategoriesByProductGuid(Guid ProductGuid)
        {
            var xdoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productincategories.xml"));

            // The file is read now, but the filtering and the building of ProductInCategory
            // objects are deferred and rerun on each enumeration of the result.
            var result = xdoc.Descendants("productincategory").Where(pic => (Guid)pic.Attribute("productguid") == ProductGuid).Select(pic => new ProductInCategory()
                {
                    ProductInCategoryGuid = (Guid)pic.Attribute("guid"),
                    ProductCategoryGuid = (Guid)pic.Attribute("productcategoryguid"),
                    ProductGuid = (Guid)pic.Attribute("productguid")
                });

            return result;
        }

        /// <summary>
        /// Load all associated products in categories
        /// </summary>
        public static IEnumerable<ProductInCategory> LoadProductsInCategories()
        {
            var xdoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productincategories.xml"));

            var result = xdoc.Descendants("productincategory").Select(pic => new ProductInCategory()
            {
                ProductInCategoryGuid = (Guid)pic.Attribute("guid"),
                ProductCategoryGuid = (Guid)pic.Attribute("productcategoryguid"),
                ProductGuid = (Guid)pic.Attribute("productguid")
            });

            return result;
        }

		/// <summary>
		/// Removes association of a Product from all categories
		/// </summary>
		/// <param name="ProductGuid"></param>
		public static bool RemoveProductFromAllCategories(Guid ProductGuid)
		{
			bool success = false;
			try
			{
				lock (FileLock)
				{
	                var doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productincategories.xml"));
	                // This call loads a second, separate copy of the file, so removing elements
	                // from doc below does not disturb the sequence being enumerated.
	                var result = ProductInCategoryUtilities.LoadProductsInCategoriesByProductGuid(ProductGuid);

	                foreach (var pic in result)
	                {
	                    // Each link found in the copy is matched back to doc by its guid. For
	                    // example, a product in three categories gives three removals followed by
	                    // one save.
	                    XElement xelem = doc.Descendants("productincategory").Where(e => (Guid) e.Attribute("guid") == pic.ProductInCategoryGuid).FirstOrDefault();
	                    if (xelem != null)
	                    {
	                        xelem.Remove();
	                    }
	                }
					doc.Save(HttpContext.Current.Server.MapPath("~/App_Data/productincategories.xml"));
				}

				// This is reached only after the save. Any exception skips it and leaves success
				// false.
				success = true;
			}
			catch
			{

			}

			return success;
		}
	}
}
