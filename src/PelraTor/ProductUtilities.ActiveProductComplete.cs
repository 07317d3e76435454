/*
 * Builds a flattened view of sellable products by joining each product with its lookup tables,
 * primary image and category links, then narrows that view by search text or by category.
 * LoadActiveProductComplete is the base query, and the search and category methods both enumerate
 * it and copy each row into a new ProductComplete. Changes to its joins or status filter therefore
 * reach all three methods. Each method hands back a LINQ query, so most loading happens when the
 * caller enumerates, not when the method is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Branodex;

namespace PelraTor {
    public partial class ProductUtilities {
        /// <summary>
        /// Returns products whose status is not deleted, discontinued or inactive, ordered by
        /// ProductOrder, each with its lookup descriptions, primary image location and a
        /// comma-joined list of category guids filled in.
        /// </summary>
        public static IEnumerable<ProductComplete> LoadActiveProductComplete() {
            // These are inner joins, so a product with no matching ship estimate, status, type,
            // tax type, price type, ship type or primary image row is dropped entirely, and a
            // product with two matching primary image rows appears twice. The query is deferred:
            // every enumeration of the result reloads all products and all lookup tables.
            // CategoryIDs lists the guids of the product's categories (productincategories.xml),
            // comma separated, or "0" when it sits in none.
            IEnumerable<ProductInCategory> PicList = ProductInCategoryUtilities.LoadProductsInCategories().ToList();
            // The category links are materialized by ToList before the query is built, so they are
            // read once, when this method is called. Later enumerations reuse that snapshot even
            // though the other tables are reloaded. The status filter runs only after all the
            // joins, so inactive products still have to find matches in every lookup table.
            // Enumerable.Join buffers each inner table into a lookup and streams the products, and
            // OrderBy then sorts the joined rows by ProductOrder.
            IEnumerable<ProductComplete> p = from product in LoadAllProducts()
                                             join se in ProductShipEstimateUtilities.LoadShipEstimates() on product.ProductShipEstimateID equals se.ProductShipEstimateID
                                             join st in ProductStatusCodeUtilities.LoadStatusCodes() on product.ProductStatusID equals st.ProductStatusCodeID
                                             join pt in ProductTypeUtilities.LoadProductTypes() on product.ProductTypeID equals pt.ProductTypeID
                                             join ptt in ProductTaxTypeUtilities.LoadProductTaxTypes() on product.ProductTaxTypeID equals ptt.ProductTaxTypeID
                                             join ppt in ProductPriceTypeUtilities.LoadPriceTypes() on product.ProductPriceTypeID equals ppt.ProductPriceTypeID
                                             join pst in ProductShipTypeUtilities.LoadShipTypes() on product.ProductShipTypeID equals pst.ProductShipTypeID
                                             join pi in ProductImageUtilities.LoadProductPrimaryImages() on product.ProductGuid equals pi.ProductGuid
                                             where product.ProductStatusID != (int)ProductStatusCode.ProductStatusCodes.DELETED && product.ProductStatusID != (int)ProductStatusCode.ProductStatusCodes.DISCONTINUED && product.ProductStatusID != (int)ProductStatusCode.ProductStatusCodes.INACTIVE
                                             orderby product.ProductOrder
                                             select new ProductComplete() {
                // ProductUrl and ProductName are coalesced to empty strings, which lets the search
                // method call ToLower on ProductName without a null check. The long text fields
                // pass through RemoveCDATAElements. CategoryIDs is built by scanning the whole
                // link snapshot once per product. For example, a product linked to categories A
                // and B yields "A,B" in link order, and an unlinked product yields "0" through
                // DefaultIfEmpty.
                ProductGuid = product.ProductGuid,
                ProductID = product.ProductID,
                ProductStatusID = product.ProductStatusID,
                ProductStatusDescription = st.ProductStatusCodeDescription,
                ProductTypeID = product.ProductTypeID,
                ProductTypeDescription = pt.ProductTypeDescription,
                ProductOrder = product.ProductOrder,
                ProductAllowSale = product.ProductAllowSale,
                ProductSku = product.ProductSku,
                ProductUrl = product.ProductUrl ?? "",
                ProductName = product.ProductName ?? "",
                ProductUpc = product.ProductUpc,
                ProductTaxTypeID = product.ProductTaxTypeID,
                ProductTaxTypeDescription = ptt.ProductTaxTypeDescription,
                ProductPriceTypeID = product.ProductPriceTypeID,
                ProductPriceTypeDescription = ppt.ProductPriceTypeDescription,
                ProductPrice = product.ProductPrice,
                ProductRetailPrice = product.ProductRetailPrice,
                ProductShortDescription = RemoveCDATAElements(product.ProductShortDescription),
                ProductMediumDescription = RemoveCDATAElements(product.ProductMediumDescription),
                ProductLongDescription = RemoveCDATAElements(product.ProductLongDescription),
                ProductFeatures = RemoveCDATAElements(product.ProductFeatures),
                ProductSpecifications = RemoveCDATAElements(product.ProductSpecifications),
                ProductNotes = RemoveCDATAElements(product.ProductNotes),
                ProductRebate = RemoveCDATAElements(product.ProductRebate),
                ProductIncluded = RemoveCDATAElements(product.ProductIncluded),
                ProductNameVariations = product.ProductNameVariations,
                ProductShipPrice = product.ProductShipPrice,
                ProductShipTypeID = product.ProductShipTypeID,
                ProductShipTypeDescription = pst.ProductShipTypeDescription,
                ProductShipEstimateID = product.ProductShipEstimateID,
                ProductShipEstimateDescription = se.ProductShipEstimateDescription,
                ProductIsQuantityPrice = product.ProductIsQuantityPrice,
                ProductQuantityPriceMinumum = product.ProductQuantityPriceMinumum,
                ProductQuantityPrice = product.ProductQuantityPrice,
                ProductSearchTerms = product.ProductSearchTerms,
                ProductWidth = product.ProductWidth,
                ProductHeight = product.ProductHeight,
                ProductLength = product.ProductLength,
                ProductWeight = product.ProductWeight,
                ProductMetaTitle = product.ProductMetaTitle,
                ProductMetaDescription = product.ProductMetaDescription,
                ProductMetaKeywords = product.ProductMetaKeywords,
                ProductManualLocation = RemoveCDATAElements(product.ProductManualLocation),
                ProductRebateLocation = RemoveCDATAElements(product.ProductRebateLocation),
                ProductAddedDate = product.ProductAddedDate,
                ProductModifiedDate = product.ProductModifiedDate,
                ProductDeletedDate = product.ProductDeletedDate,
                ProductPrimaryImageLocation = pi.ProductImageLocation,
                CategoryIDs = string.Join(",", PicList.Where(pic => pic.ProductGuid == product.ProductGuid).Select(pic => pic.ProductCategoryGuid.ToString()).DefaultIfEmpty("0"))
            };
            // Nothing beyond the category snapshot has been loaded yet. Calling Count or ToList on
            // the result runs all the joins.
            return p;
        }

        /// <summary>
        /// Keeps the rows from LoadActiveProductComplete whose name, short, medium or long
        /// description, features or specifications contain the term, ignoring case. Every field is
        /// copied except CategoryIDs, which this projection does not set, so results carry the
        /// ProductComplete default for it.
        /// </summary>
        public static IEnumerable<ProductComplete> LoadActiveProductCompleteBySearchTerm(string SearchTerm) {
            // The term is lowered eagerly at call time, so a null term throws here rather than
            // during enumeration. Both sides use the culture-sensitive ToLower. For example,
            // "Lamp" becomes "lamp" and matches a name such as "Desk LAMP".
            SearchTerm = SearchTerm.ToLower();
            // The primary images are joined again on top of the base rows. A product with two
            // primary image rows already appears twice in the base view, and each of those rows
            // matches both images here, giving four results. The text fields tested here have
            // already passed through RemoveCDATAElements in the base query. OrderBy is stable, so
            // rows that share a ProductOrder keep their base order.
            IEnumerable<ProductComplete> p = from c in LoadActiveProductComplete()
                                             join pi in ProductImageUtilities.LoadProductPrimaryImages() on c.ProductGuid equals pi.ProductGuid
                                             where c.ProductName.ToLower().Contains(SearchTerm) || c.ProductShortDescription.ToLower().Contains(SearchTerm) || c.ProductMediumDescription.ToLower().Contains(SearchTerm) || c.ProductLongDescription.ToLower().Contains(SearchTerm) || c.ProductFeatures.ToLower().Contains(SearchTerm) || c.ProductSpecifications.ToLower().Contains(SearchTerm)
                                             orderby c.ProductOrder
                                             select new ProductComplete() {
                // The long text fields are passed through RemoveCDATAElements a second time. The
                // image location comes from this join's image row, not from the base row's value.
                ProductGuid = c.ProductGuid,
                ProductID = c.ProductID,
                ProductStatusID = c.ProductStatusID,
                ProductStatusDescription = c.ProductStatusDescription,
                ProductTypeID = c.ProductTypeID,
                ProductTypeDescription = c.ProductTypeDescription,
                ProductOrder = c.ProductOrder,
                ProductAllowSale = c.ProductAllowSale,
                ProductSku = c.ProductSku,
                ProductUrl = c.ProductUrl ?? "",
                ProductName = c.ProductName ?? "",
                ProductUpc = c.ProductUpc,
                ProductTaxTypeID = c.ProductTaxTypeID,
                ProductTaxTypeDescription = c.ProductTaxTypeDescription,
                ProductPriceTypeID = c.ProductPriceTypeID,
                ProductPriceTypeDescription = c.ProductPriceTypeDescription,
                ProductPrice = c.ProductPrice,
                ProductRetailPrice = c.ProductRetailPrice,
                ProductShortDescription = RemoveCDATAElements(c.ProductShortDescription),
                ProductMediumDescription = RemoveCDATAElements(c.ProductMediumDescription),
                ProductLongDescription = RemoveCDATAElements(c.ProductLongDescription),
                ProductFeatures = RemoveCDATAElements(c.ProductFeatures),
                ProductSpecifications = RemoveCDATAElements(c.ProductSpecifications),
                ProductNotes = RemoveCDATAElements(c.ProductNotes),
                ProductRebate = RemoveCDATAElements(c.ProductRebate),
                ProductIncluded = RemoveCDATAElements(c.ProductIncluded),
                ProductNameVariations = c.ProductNameVariations,
                ProductShipPrice = c.ProductShipPrice,
                ProductShipTypeID = c.ProductShipTypeID,
                ProductShipTypeDescription = c.ProductShipTypeDescription,
                ProductShipEstimateID = c.ProductShipEstimateID,
                ProductShipEstimateDescription = c.ProductShipEstimateDescription,
                ProductIsQuantityPrice = c.ProductIsQuantityPrice,
                ProductQuantityPriceMinumum = c.ProductQuantityPriceMinumum,
                ProductQuantityPrice = c.ProductQuantityPrice,
                ProductSearchTerms = c.ProductSearchTerms,
                ProductWidth = c.ProductWidth,
                ProductHeight = c.ProductHeight,
                ProductLength = c.ProductLength,
                ProductWeight = c.ProductWeight,
                ProductMetaTitle = c.ProductMetaTitle,
                ProductMetaDescription = c.ProductMetaDescription,
                ProductMetaKeywords = c.ProductMetaKeywords,
                ProductManualLocation = RemoveCDATAElements(c.ProductManualLocation),
                ProductRebateLocation = RemoveCDATAElements(c.ProductRebateLocation),
                ProductAddedDate = c.ProductAddedDate,
                ProductModifiedDate = c.ProductModifiedDate,
                ProductDeletedDate = c.ProductDeletedDate,
                ProductPrimaryImageLocation = pi.ProductImageLocation
            };
            // Like the base query, this is only a query definition. Each enumeration reloads the
            // products, the lookup tables and the primary images twice.
            return p;
        }

        /// <summary>
        /// Returns active products that sit in the category or one of its direct subcategories,
        /// keeping every field.
        /// </summary>
        public static IEnumerable<ProductComplete> LoadActiveProductCompleteByCategoryandSub(Guid CategoryGuid) {
            // LoadSubCategories is called when this method is called, not when the result is
            // enumerated.
            IEnumerable<ProductCategory> CatList = ProductCategoryUtilities.LoadSubCategories(CategoryGuid);
            // A product is kept when its CategoryIDs text contains the category's guid or the guid
            // of an entry in CatList. CatList is re-enumerated for every product, so if
            // LoadSubCategories returns a deferred query it may run once per product. Results keep
            // the ProductOrder order of LoadActiveProductComplete, since this query only filters it.
            IEnumerable<ProductComplete> p = from c in LoadActiveProductComplete().Where(c => c.CategoryIDs.Contains(CategoryGuid.ToString()) || CatList.Any(cat => c.CategoryIDs.Contains(cat.ProductCategoryGuid.ToString()))) select new ProductComplete() {
                // The guid test is a plain substring match against the CategoryIDs text. It works
                // because both sides come from Guid.ToString() in the same default format, while
                // the "0" placeholder is too short to contain a guid. The image location is copied
                // from the base row instead of being joined again, so rows are not duplicated
                // beyond the base view. CategoryIDs is not copied into the new objects.
                ProductGuid = c.ProductGuid,
                ProductID = c.ProductID,
                ProductStatusID = c.ProductStatusID,
                ProductStatusDescription = c.ProductStatusDescription,
                ProductTypeID = c.ProductTypeID,
                ProductTypeDescription = c.ProductTypeDescription,
                ProductOrder = c.ProductOrder,
                ProductAllowSale = c.ProductAllowSale,
                ProductSku = c.ProductSku,
                ProductUrl = c.ProductUrl ?? "",
                ProductName = c.ProductName ?? "",
                ProductUpc = c.ProductUpc,
                ProductTaxTypeID = c.ProductTaxTypeID,
                ProductTaxTypeDescription = c.ProductTaxTypeDescription,
                ProductPriceTypeID = c.ProductPriceTypeID,
                ProductPriceTypeDescription = c.ProductPriceTypeDescription,
                ProductPrice = c.ProductPrice,
                ProductRetailPrice = c.ProductRetailPrice,
                ProductShortDescription = RemoveCDATAElements(c.ProductShortDescription),
                ProductMediumDescription = RemoveCDATAElements(c.ProductMediumDescription),
                ProductLongDescription = RemoveCDATAElements(c.ProductLongDescription),
                ProductFeatures = RemoveCDATAElements(c.ProductFeatures),
                ProductSpecifications = RemoveCDATAElements(c.ProductSpecifications),
                ProductNotes = RemoveCDATAElements(c.ProductNotes),
                ProductRebate = RemoveCDATAElements(c.ProductRebate),
                ProductIncluded = RemoveCDATAElements(c.ProductIncluded),
                ProductNameVariations = c.ProductNameVariations,
                ProductShipPrice = c.ProductShipPrice,
                ProductShipTypeID = c.ProductShipTypeID,
                ProductShipTypeDescription = c.ProductShipTypeDescription,
                ProductShipEstimateID = c.ProductShipEstimateID,
                ProductShipEstimateDescription = c.ProductShipEstimateDescription,
                ProductIsQuantityPrice = c.ProductIsQuantityPrice,
                ProductQuantityPriceMinumum = c.ProductQuantityPriceMinumum,
                ProductQuantityPrice = c.ProductQuantityPrice,
                ProductSearchTerms = c.ProductSearchTerms,
                ProductWidth = c.ProductWidth,
                ProductHeight = c.ProductHeight,
                ProductLength = c.ProductLength,
                ProductWeight = c.ProductWeight,
                ProductMetaTitle = c.ProductMetaTitle,
                ProductMetaDescription = c.ProductMetaDescription,
                ProductMetaKeywords = c.ProductMetaKeywords,
                ProductManualLocation = RemoveCDATAElements(c.ProductManualLocation),
                ProductRebateLocation = RemoveCDATAElements(c.ProductRebateLocation),
                ProductAddedDate = c.ProductAddedDate,
                ProductModifiedDate = c.ProductModifiedDate,
                ProductDeletedDate = c.ProductDeletedDate,
                ProductPrimaryImageLocation = c.ProductPrimaryImageLocation
            };
            // This returns the filtered query unenumerated. Each enumeration rebuilds the base
            // view, and the base method's category snapshot is taken once, here at call time.
            return p;
        }
    }
}
