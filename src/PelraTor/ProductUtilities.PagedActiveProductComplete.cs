/*
 * Three paged loaders build ProductComplete records for products that are not deleted,
 * discontinued or inactive. The first builds them directly: it joins the raw product list with the
 * ship estimate, status, type, tax type, price type and ship type lookups and with the primary
 * images, then orders by ProductOrder. The other two start from the parameterless
 * LoadActiveProductComplete overload and narrow it by a search term or by a category and its
 * subcategories. Each copies the fields into new ProductComplete objects. Each then sets
 * TotalItems to the number of matches before paging and returns the Skip/Take slice of the same
 * query.
 */
namespace PelraTor
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Web;
	using System.Xml.Linq;

	public partial class ProductUtilities
	{
		/// <summary>
		/// The out value TotalItems is the size of the whole filtered result, not of the returned
		/// page. The caller receives both the page and the total from one call.
		/// </summary>
		public static IEnumerable<ProductComplete> LoadActiveProductComplete(int TakeAmount, int SkipAmount, out int TotalItems)
		{
			XDocument doc = XDocument.Load(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/products.xml"));

			// Every join is an inner join. A product with no matching row in any one of the seven
			// lookups or images is left out entirely. A product whose key matches two rows in one
			// source appears once per match, so two primary images for one product give two
			// records. Only the three listed status codes are excluded, so any other status passes
			// the filter.
			var products = from p in LoadAllProducts()
						   join se in ProductShipEstimateUtilities.LoadShipEstimates() on p.ProductShipEstimateID equals se.ProductShipEstimateID
						   join st in ProductStatusCodeUtilities.LoadStatusCodes() on p.ProductStatusID equals st.ProductStatusCodeID
						   join pt in ProductTypeUtilities.LoadProductTypes() on p.ProductTypeID equals pt.ProductTypeID
						   join ptt in ProductTaxTypeUtilities.LoadProductTaxTypes() on p.ProductTaxTypeID equals ptt.ProductTaxTypeID
						   join ppt in ProductPriceTypeUtilities.LoadPriceTypes() on p.ProductPriceTypeID equals ppt.ProductPriceTypeID
						   join pst in ProductShipTypeUtilities.LoadShipTypes() on p.ProductShipTypeID equals pst.ProductShipTypeID
						   join pi in ProductImageUtilities.LoadProductPrimaryImages() on p.ProductGuid equals pi.ProductGuid
						   where p.ProductStatusID != (int)ProductStatusCode.ProductStatusCodes.DELETED && p.ProductStatusID != (int)ProductStatusCode.ProductStatusCodes.DISCONTINUED && p.ProductStatusID != (int)ProductStatusCode.ProductStatusCodes.INACTIVE
						   orderby p.ProductOrder
						   select new ProductComplete
						   {
							   // Null ProductUrl and ProductName become empty strings. The other
							   // reference fields are copied as they are, apart from the text
							   // fields passed through RemoveCDATAElements.
							   ProductGuid = p.ProductGuid,
							   ProductID = p.ProductID,
							   ProductStatusID = p.ProductStatusID,
							   ProductStatusDescription = st.ProductStatusCodeDescription,
							   ProductTypeID = p.ProductTypeID,
							   ProductTypeDescription = pt.ProductTypeDescription,
							   ProductOrder = p.ProductOrder,
							   ProductAllowSale = p.ProductAllowSale,
							   ProductSku = p.ProductSku,
							   ProductUrl = p.ProductUrl ?? "",
							   ProductName = p.ProductName ?? "",
							   ProductUpc = p.ProductUpc,
							   ProductTaxTypeID = p.ProductTaxTypeID,
							   ProductTaxTypeDescription = ptt.ProductTaxTypeDescription,
							   ProductPriceTypeID = p.ProductPriceTypeID,
							   ProductPriceTypeDescription = ppt.ProductPriceTypeDescription,
							   ProductPrice = p.ProductPrice,
							   ProductRetailPrice = p.ProductRetailPrice,
							   ProductShortDescription = RemoveCDATAElements(p.ProductShortDescription),
							   ProductMediumDescription = RemoveCDATAElements(p.ProductMediumDescription),
							   ProductLongDescription = RemoveCDATAElements(p.ProductLongDescription),
							   ProductFeatures = RemoveCDATAElements(p.ProductFeatures),
							   ProductSpecifications = RemoveCDATAElements(p.ProductSpecifications),
							   ProductNotes = RemoveCDATAElements(p.ProductNotes),
							   ProductRebate = RemoveCDATAElements(p.ProductRebate),
							   ProductIncluded = RemoveCDATAElements(p.ProductIncluded),
							   ProductNameVariations = p.ProductNameVariations,
							   ProductShipPrice = p.ProductShipPrice,
							   ProductShipTypeID = p.ProductShipTypeID,
							   ProductShipTypeDescription = pst.ProductShipTypeDescription,
							   ProductShipEstimateID = p.ProductShipEstimateID,
							   ProductShipEstimateDescription = se.ProductShipEstimateDescription,
							   ProductIsQuantityPrice = p.ProductIsQuantityPrice,
							   ProductQuantityPriceMinumum = p.ProductQuantityPriceMinumum,
							   ProductQuantityPrice = p.ProductQuantityPrice,
							   ProductSearchTerms = p.ProductSearchTerms,
							   ProductWidth = p.ProductWidth,
							   ProductHeight = p.ProductHeight,
							   ProductLength = p.ProductLength,
							   ProductWeight = p.ProductWeight,
							   ProductMetaTitle = p.ProductMetaTitle,
							   ProductMetaDescription = p.ProductMetaDescription,
							   ProductMetaKeywords = p.ProductMetaKeywords,
							   ProductManualLocation = RemoveCDATAElements(p.ProductManualLocation),
							   ProductRebateLocation = RemoveCDATAElements(p.ProductRebateLocation),
							   ProductAddedDate = p.ProductAddedDate,
							   ProductModifiedDate = p.ProductModifiedDate,
							   ProductDeletedDate = p.ProductDeletedDate,
							   ProductPrimaryImageLocation = pi.ProductImageLocation
						   };

			// Count walks the entire joined and filtered query. The returned Skip/Take is LINQ
			// deferred execution over that same query, so the joins and projections run again when
			// the caller enumerates the page. For example, 45 matching products give TotalItems 45
			// whichever page is requested.
			TotalItems = products.Count();
			// Skip is applied before Take. With SkipAmount 20 and TakeAmount 10, items 21 to 30 in
			// ProductOrder order are returned. With 45 matches and SkipAmount 40, only 5 are
			// returned. A negative SkipAmount acts as zero, and a TakeAmount of zero or less
			// yields an empty page.
			return products.Skip(SkipAmount).Take(TakeAmount);
		}

		/// <summary>
		/// Matching is a case-insensitive substring test across six text fields. A product matches
		/// if any one of them contains the term.
		/// </summary>
		public static IEnumerable<ProductComplete> LoadActiveProductCompleteBySearchTerm(string SearchTerm, int TakeAmount, int SkipAmount, out int TotalItems)
		{
			// A null SearchTerm throws here. The term and each field are lowercased with the same
			// culture-sensitive ToLower, so "ABC" matches a SKU of "xabc-1". An empty term is
			// contained in every string and so matches every product that reaches the filter.
			SearchTerm = SearchTerm.ToLower();
			
			// The six searched fields must be non-null, since ToLower is called on each; a null
			// field throws during enumeration. The filter runs on the values as the parameterless
			// overload returns them, before the RemoveCDATAElements calls in the projection. The
			// extra join with primary images is an inner join, so a product needs at least one
			// image row to match. It yields one record per matching image row.
			var products = from p in LoadActiveProductComplete()
						   join pi in ProductImageUtilities.LoadProductPrimaryImages() on p.ProductGuid equals pi.ProductGuid
						   where p.ProductName.ToLower().Contains(SearchTerm)
						   || p.ProductSku.ToLower().Contains(SearchTerm)
						   || p.ProductUpc.ToLower().Contains(SearchTerm)
						   || p.ProductSearchTerms.ToLower().Contains(SearchTerm)
						   || p.ProductShortDescription.ToLower().Contains(SearchTerm)
						   || p.ProductIncluded.ToLower().Contains(SearchTerm)

						   orderby p.ProductOrder

						   select new ProductComplete
						   {
							   // ProductPrimaryImageLocation comes from the image joined here, not
							   // from the value already on p. The category loader below takes it
							   // from p instead.
							   ProductGuid = p.ProductGuid,
							   ProductID = p.ProductID,
							   ProductStatusID = p.ProductStatusID,
							   ProductStatusDescription = p.ProductStatusDescription,
							   ProductTypeID = p.ProductTypeID,
							   ProductTypeDescription = p.ProductTypeDescription,
							   ProductOrder = p.ProductOrder,
							   ProductAllowSale = p.ProductAllowSale,
							   ProductSku = p.ProductSku,
							   ProductUrl = p.ProductUrl ?? "",
							   ProductName = p.ProductName ?? "",
							   ProductUpc = p.ProductUpc,
							   ProductTaxTypeID = p.ProductTaxTypeID,
							   ProductTaxTypeDescription = p.ProductTaxTypeDescription,
							   ProductPriceTypeID = p.ProductPriceTypeID,
							   ProductPriceTypeDescription = p.ProductPriceTypeDescription,
							   ProductPrice = p.ProductPrice,
							   ProductRetailPrice = p.ProductRetailPrice,
							   ProductShortDescription = RemoveCDATAElements(p.ProductShortDescription),
							   ProductMediumDescription = RemoveCDATAElements(p.ProductMediumDescription),
							   ProductLongDescription = RemoveCDATAElements(p.ProductLongDescription),
							   ProductFeatures = RemoveCDATAElements(p.ProductFeatures),
							   ProductSpecifications = RemoveCDATAElements(p.ProductSpecifications),
							   ProductNotes = RemoveCDATAElements(p.ProductNotes),
							   ProductRebate = RemoveCDATAElements(p.ProductRebate),
							   ProductIncluded = RemoveCDATAElements(p.ProductIncluded),
							   ProductNameVariations = p.ProductNameVariations,
							   ProductShipPrice = p.ProductShipPrice,
							   ProductShipTypeID = p.ProductShipTypeID,
							   ProductShipTypeDescription = p.ProductShipTypeDescription,
							   ProductShipEstimateID = p.ProductShipEstimateID,
							   ProductShipEstimateDescription = p.ProductShipEstimateDescription,
							   ProductIsQuantityPrice = p.ProductIsQuantityPrice,
							   ProductQuantityPriceMinumum = p.ProductQuantityPriceMinumum,
							   ProductQuantityPrice = p.ProductQuantityPrice,
							   ProductSearchTerms = p.ProductSearchTerms,
							   ProductWidth = p.ProductWidth,
							   ProductHeight = p.ProductHeight,
							   ProductLength = p.ProductLength,
							   ProductWeight = p.ProductWeight,
							   ProductMetaTitle = p.ProductMetaTitle,
							   ProductMetaDescription = p.ProductMetaDescription,
							   ProductMetaKeywords = p.ProductMetaKeywords,
							   ProductManualLocation = RemoveCDATAElements(p.ProductManualLocation),
							   ProductRebateLocation = RemoveCDATAElements(p.ProductRebateLocation),
							   ProductAddedDate = p.ProductAddedDate,
							   ProductModifiedDate = p.ProductModifiedDate,
							   ProductDeletedDate = p.ProductDeletedDate,
							   ProductPrimaryImageLocation = pi.ProductImageLocation
						   };

			// The total counts every matching record, image duplicates included, before paging.
			// This keeps it consistent with the Skip/Take slice taken from the same query.
			TotalItems = products.Count();
			// The page follows ProductOrder because of the orderby above. Changing that ordering
			// changes which items fall on each page for a given SkipAmount.
			return products.Skip(SkipAmount).Take(TakeAmount);
		}

		/// <summary>
		/// Unlike the search loader, this one has no join. It only filters, so each record from the
		/// parameterless overload appears at most once, even when it matches the category and
		/// several subcategories.
		/// </summary>
		public static IEnumerable<ProductComplete> LoadActiveProductCompleteByCategoryandSub(Guid CategoryGuid, int TakeAmount, int SkipAmount, out int TotalItems)
		{
			//Pass over into this resource it's guid and any sub categories
			
			var subs = ProductCategoryUtilities.LoadSubCategories(CategoryGuid);

			// The category test is a substring match on the CategoryIDs text for the category and
			// each of its subcategories, so it depends on how the GUID is formatted in that text.
			// ToString() gives the lowercase hyphenated form, so uppercase or differently formatted
			// GUIDs in CategoryIDs will not match. A CategoryIDs value of exactly "0" counts as
			// uncategorised and matches only when CategoryGuid is Guid.Empty.
			var products = from p in LoadActiveProductComplete()
						   where p.CategoryIDs.Contains(CategoryGuid.ToString()) || subs.Any(s => p.CategoryIDs.Contains(s.ProductCategoryGuid.ToString())) || (p.CategoryIDs == "0" && CategoryGuid == Guid.Empty)
						   select new ProductComplete
						   {
							   // There is no orderby in this query. Records keep the order the
							   // parameterless LoadActiveProductComplete returns, so page
							   // boundaries depend on that order. The image location is copied
							   // from p rather than looked up again.
							   ProductGuid = p.ProductGuid,
							   ProductID = p.ProductID,
							   ProductStatusID = p.ProductStatusID,
							   ProductStatusDescription = p.ProductStatusDescription,
							   ProductTypeID = p.ProductTypeID,
							   ProductTypeDescription = p.ProductTypeDescription,
							   ProductOrder = p.ProductOrder,
							   ProductAllowSale = p.ProductAllowSale,
							   ProductSku = p.ProductSku,
							   ProductUrl = p.ProductUrl ?? "",
							   ProductName = p.ProductName ?? "",
							   ProductUpc = p.ProductUpc,
							   ProductTaxTypeID = p.ProductTaxTypeID,
							   ProductTaxTypeDescription = p.ProductTaxTypeDescription,
							   ProductPriceTypeID = p.ProductPriceTypeID,
							   ProductPriceTypeDescription = p.ProductPriceTypeDescription,
							   ProductPrice = p.ProductPrice,
							   ProductRetailPrice = p.ProductRetailPrice,
							   ProductShortDescription = RemoveCDATAElements(p.ProductShortDescription),
							   ProductMediumDescription = RemoveCDATAElements(p.ProductMediumDescription),
							   ProductLongDescription = RemoveCDATAElements(p.ProductLongDescription),
							   ProductFeatures = RemoveCDATAElements(p.ProductFeatures),
							   ProductSpecifications = RemoveCDATAElements(p.ProductSpecifications),
							   ProductNotes = RemoveCDATAElements(p.ProductNotes),
							   ProductRebate = RemoveCDATAElements(p.ProductRebate),
							   ProductIncluded = RemoveCDATAElements(p.ProductIncluded),
							   ProductNameVariations = p.ProductNameVariations,
							   ProductShipPrice = p.ProductShipPrice,
							   ProductShipTypeID = p.ProductShipTypeID,
							   ProductShipTypeDescription = p.ProductShipTypeDescription,
							   ProductShipEstimateID = p.ProductShipEstimateID,
							   ProductShipEstimateDescription = p.ProductShipEstimateDescription,
							   ProductIsQuantityPrice = p.ProductIsQuantityPrice,
							   ProductQuantityPriceMinumum = p.ProductQuantityPriceMinumum,
							   ProductQuantityPrice = p.ProductQuantityPrice,
							   ProductSearchTerms = p.ProductSearchTerms,
							   ProductWidth = p.ProductWidth,
							   ProductHeight = p.ProductHeight,
							   ProductLength = p.ProductLength,
							   ProductWeight = p.ProductWeight,
							   ProductMetaTitle = p.ProductMetaTitle,
							   ProductMetaDescription = p.ProductMetaDescription,
							   ProductMetaKeywords = p.ProductMetaKeywords,
							   ProductManualLocation = RemoveCDATAElements(p.ProductManualLocation),
							   ProductRebateLocation = RemoveCDATAElements(p.ProductRebateLocation),
							   ProductAddedDate = p.ProductAddedDate,
							   ProductModifiedDate = p.ProductModifiedDate,
							   ProductDeletedDate = p.ProductDeletedDate,
							   ProductPrimaryImageLocation = p.ProductPrimaryImageLocation
						   };

			// TotalItems is the count of matches across the category and all its subcategories
			// before paging. The whole query, including the per-product scan of subs, is evaluated
			// to produce it.
			TotalItems = products.Count();
			// The same Skip/Take rules as the other loaders apply here. The page is deferred, so
			// the category filter runs again when the caller enumerates the result.
			return products.Skip(SkipAmount).Take(TakeAmount);
		}
	}
}
