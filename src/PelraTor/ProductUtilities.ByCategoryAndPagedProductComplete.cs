/*
 * Builds fully populated product records for display and for paging. The category method filters
 * the active complete products to one category by going through the product-in-category links,
 * checking those links against the category list and attaching each product's primary image. The
 * paging method starts from the raw product rows and resolves each status, type, tax, price,
 * shipping and estimate ID to its description through a lookup join. It counts the whole result
 * and then returns one page of it. Both methods use inner joins and strip CDATA wrappers from the
 * long text fields with RemoveCDATAElements.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PelraTor
{
    public partial class ProductUtilities
    {
        #region Branodex Site Related Functions
        /// <summary>
        /// Lists all the complete active products for a category.
        /// </summary>
        public static IEnumerable<ProductComplete> LoadActiveProductCompleteByCategory(Guid CategoryGuid)
        {
            // Every join here is an inner join. A product is dropped if it has no link to a
            // category, if its link names a category missing from LoadAllCategories, or if it has
            // no primary image. A product that matches the same key more than once, for example
            // two primary images, appears once for each match. The category filter runs only after
            // all the joins, so the full product, link, category and image sets are joined before
            // any row is filtered out. The joined category row is not used in the projection; its
            // only effect is to remove links to unknown categories.
            var Results = from PC in
                    (
                    from P in
                        (
                            from P in ProductUtilities.LoadActiveProductComplete()
                            join PIC in ProductInCategoryUtilities.LoadProductsInCategories()
                            on P.ProductGuid
                            equals PIC.ProductGuid
                            select new { p = P, pic = PIC }
                        )
                    join PC in ProductCategoryUtilities.LoadAllCategories()
                    on P.pic.ProductCategoryGuid
                    equals PC.ProductCategoryGuid
                    select new { p = P.p, pic = P.pic, pc = PC }
                    )
                join PIM in ProductImageUtilities.LoadProductPrimaryImages()
                on PC.p.ProductGuid
                equals PIM.ProductGuid
                where
                    PC.pic.ProductCategoryGuid.Equals(CategoryGuid)
                select new ProductComplete
                {
                    // Status, type, tax, price, shipping and estimate descriptions are copied from
                    // the active complete product as they are; only the image location comes from
                    // the image join. A null URL or name becomes an empty string, while other
                    // nulls pass through. The description, feature, note, rebate and location text
                    // passes through RemoveCDATAElements.
                    ProductGuid = PC.p.ProductGuid,
                    ProductID = PC.p.ProductID,
                    ProductStatusID = PC.p.ProductStatusID,
                    ProductStatusDescription = PC.p.ProductStatusDescription,
                    ProductTypeID = PC.p.ProductTypeID,
                    ProductTypeDescription = PC.p.ProductTypeDescription,
                    ProductOrder = PC.p.ProductOrder,
                    ProductAllowSale = PC.p.ProductAllowSale,
                    ProductSku = PC.p.ProductSku,
                    ProductUrl = PC.p.ProductUrl ?? "",
                    ProductName = PC.p.ProductName ?? "",
                    ProductUpc = PC.p.ProductUpc,
                    ProductTaxTypeID = PC.p.ProductTaxTypeID,
                    ProductTaxTypeDescription = PC.p.ProductTaxTypeDescription,
                    ProductPriceTypeID = PC.p.ProductPriceTypeID,
                    ProductPriceTypeDescription = PC.p.ProductPriceTypeDescription,
                    ProductPrice = PC.p.ProductPrice,
                    ProductRetailPrice = PC.p.ProductRetailPrice,
                    ProductShortDescription = RemoveCDATAElements(PC.p.ProductShortDescription),
                    ProductMediumDescription = RemoveCDATAElements(PC.p.ProductMediumDescription),
                    ProductLongDescription = RemoveCDATAElements(PC.p.ProductLongDescription),
                    ProductFeatures = RemoveCDATAElements(PC.p.ProductFeatures),
                    ProductSpecifications = RemoveCDATAElements(PC.p.ProductSpecifications),
                    ProductNotes = RemoveCDATAElements(PC.p.ProductNotes),
                    ProductRebate = RemoveCDATAElements(PC.p.ProductRebate),
                    ProductIncluded = RemoveCDATAElements(PC.p.ProductIncluded),
                    ProductNameVariations = PC.p.ProductNameVariations,
                    ProductShipPrice = PC.p.ProductShipPrice,
                    ProductShipTypeID = PC.p.ProductShipTypeID,
                    ProductShipTypeDescription = PC.p.ProductShipTypeDescription,
                    ProductShipEstimateID = PC.p.ProductShipEstimateID,
                    ProductShipEstimateDescription = PC.p.ProductShipEstimateDescription,
                    ProductIsQuantityPrice = PC.p.ProductIsQuantityPrice,
                    ProductQuantityPriceMinumum = PC.p.ProductQuantityPriceMinumum,
                    ProductQuantityPrice = PC.p.ProductQuantityPrice,
                    ProductSearchTerms = PC.p.ProductSearchTerms,
                    ProductWidth = PC.p.ProductWidth,
                    ProductHeight = PC.p.ProductHeight,
                    ProductLength = PC.p.ProductLength,
                    ProductWeight = PC.p.ProductWeight,
                    ProductMetaTitle = PC.p.ProductMetaTitle,
                    ProductMetaDescription = PC.p.ProductMetaDescription,
                    ProductMetaKeywords = PC.p.ProductMetaKeywords,
                    ProductManualLocation = RemoveCDATAElements(PC.p.ProductManualLocation),
                    ProductRebateLocation = RemoveCDATAElements(PC.p.ProductRebateLocation),
                    ProductAddedDate = PC.p.ProductAddedDate,
                    ProductModifiedDate = PC.p.ProductModifiedDate,
                    ProductDeletedDate = PC.p.ProductDeletedDate,
                    ProductPrimaryImageLocation = PIM.ProductImageLocation
                };

            // The query is returned without being evaluated. Its joins and projection run when the
            // caller enumerates it, and they run again on each later enumeration.
            return Results;
        }
        #endregion

        #region Amazon Related
        /// <summary>
        /// Loads all the complete level products for a specidifc page requests.
        /// </summary>
        public static IEnumerable<ProductComplete> LoadAllProductComplete(int TakeAmount, int SkipAmount, out int TotalItems)
        {
            // Seven inner joins turn the product's foreign IDs into descriptions and add the
            // primary image. A product whose shipping estimate, status, type, tax type, price type
            // or shipping type ID has no matching lookup row is left out, and so is a product with
            // no primary image. Excluded products are missing from both the page and TotalItems.
            // Duplicate lookup keys or several primary images give one row per combination.
            var Results = from P in ProductUtilities.LoadAllProducts()
                          join SE in ProductShipEstimateUtilities.LoadShipEstimates()
                              on P.ProductShipEstimateID
                              equals SE.ProductShipEstimateID
                          join ST in ProductStatusCodeUtilities.LoadStatusCodes()
                              on P.ProductStatusID
                              equals ST.ProductStatusCodeID
                          join PT in ProductTypeUtilities.LoadProductTypes()
                              on P.ProductTypeID
                              equals PT.ProductTypeID
                          join PTT in ProductTaxTypeUtilities.LoadProductTaxTypes()
                              on P.ProductTaxTypeID
                              equals PTT.ProductTaxTypeID
                          join PPT in ProductPriceTypeUtilities.LoadPriceTypes()
                              on P.ProductPriceTypeID
                              equals PPT.ProductPriceTypeID
                          join PST in ProductShipTypeUtilities.LoadShipTypes()
                              on P.ProductShipTypeID
                              equals PST.ProductShipTypeID
                          join PI in ProductImageUtilities.LoadProductPrimaryImages()
                              on P.ProductGuid
                              equals PI.ProductGuid
                    select new ProductComplete
                    {
                        // Unlike the category method, the descriptions come from the joined lookup
                        // rows and not from the product. The same null-to-empty rule applies to
                        // URL and name, and the same CDATA stripping applies to the text fields.
                        ProductGuid = P.ProductGuid,
                        ProductID = P.ProductID,
                        ProductStatusID = P.ProductStatusID,
                        ProductStatusDescription = ST.ProductStatusCodeDescription,
                        ProductTypeID = P.ProductTypeID,
                        ProductTypeDescription = PT.ProductTypeDescription,
                        ProductOrder = P.ProductOrder,
                        ProductAllowSale = P.ProductAllowSale,
                        ProductSku = P.ProductSku,
                        ProductUrl = P.ProductUrl ?? "",
                        ProductName = P.ProductName ?? "",
                        ProductUpc = P.ProductUpc,
                        ProductTaxTypeID = P.ProductTaxTypeID,
                        ProductTaxTypeDescription = PTT.ProductTaxTypeDescription,
                        ProductPriceTypeID = P.ProductPriceTypeID,
                        ProductPriceTypeDescription = PPT.ProductPriceTypeDescription,
                        ProductPrice = P.ProductPrice,
                        ProductRetailPrice = P.ProductRetailPrice,
                        ProductShortDescription = RemoveCDATAElements(P.ProductShortDescription),
                        ProductMediumDescription = RemoveCDATAElements(P.ProductMediumDescription),
                        ProductLongDescription = RemoveCDATAElements(P.ProductLongDescription),
                        ProductFeatures = RemoveCDATAElements(P.ProductFeatures),
                        ProductSpecifications = RemoveCDATAElements(P.ProductSpecifications),
                        ProductNotes = RemoveCDATAElements(P.ProductNotes),
                        ProductRebate = RemoveCDATAElements(P.ProductRebate),
                        ProductIncluded = RemoveCDATAElements(P.ProductIncluded),
                        ProductNameVariations = P.ProductNameVariations,
                        ProductShipPrice = P.ProductShipPrice,
                        ProductShipTypeID = P.ProductShipTypeID,
                        ProductShipTypeDescription = PST.ProductShipTypeDescription,
                        ProductShipEstimateID = P.ProductShipEstimateID,
                        ProductShipEstimateDescription = SE.ProductShipEstimateDescription,
                        ProductIsQuantityPrice = P.ProductIsQuantityPrice,
                        ProductQuantityPriceMinumum = P.ProductQuantityPriceMinumum,
                        ProductQuantityPrice = P.ProductQuantityPrice,
                        ProductSearchTerms = P.ProductSearchTerms,
                        ProductWidth = P.ProductWidth,
                        ProductHeight = P.ProductHeight,
                        ProductLength = P.ProductLength,
                        ProductWeight = P.ProductWeight,
                        ProductMetaTitle = P.ProductMetaTitle,
                        ProductMetaDescription = P.ProductMetaDescription,
                        ProductMetaKeywords = P.ProductMetaKeywords,
                        ProductManualLocation = RemoveCDATAElements(P.ProductManualLocation),
                        ProductRebateLocation = RemoveCDATAElements(P.ProductRebateLocation),
                        ProductAddedDate = P.ProductAddedDate,
                        ProductModifiedDate = P.ProductModifiedDate,
                        ProductDeletedDate = P.ProductDeletedDate,
                        ProductPrimaryImageLocation = PI.ProductImageLocation
                    };

            // Count enumerates the whole joined query once to report how many items exist across
            // all pages. Skip and Take below then run the query again from the start, so the data
            // is joined twice per call.
            TotalItems = Results.Count();
            // With no OrderBy applied, pages follow whatever order the joined query produces. For
            // example, with 45 items, SkipAmount 20 and TakeAmount 10 give the 21st to 30th items.
            // A negative SkipAmount skips nothing.
            Results = Results.Skip(SkipAmount);
            // With 45 items and SkipAmount 40, only 5 items come back even though TakeAmount is
            // 10. A TakeAmount of zero or less returns an empty page, and TotalItems still holds
            // 45.
            return Results.Take(TakeAmount);
        }
        #endregion
    }
}
