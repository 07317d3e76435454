/*
 * Builds one flattened ProductComplete record for the product with a given Guid. It inner-joins
 * the product list with its lookup tables for ship estimate, status code, type, tax type, price
 * type and ship type, and copies each ID together with its description. One variant also joins the
 * primary-image list to fill in the image location; the other skips that join and sets a fixed
 * placeholder path. Both pass the long text fields through RemoveCDATAElements, turn a null URL or
 * name into an empty string, and return null when no row survives the joins and the Guid filter.
 */
namespace PelraTor
{
    using System;
    using System.Linq;

    public partial class ProductUtilities
    {
        /// <summary>
        /// Returns null when no product has this Guid. It also returns null when the product has no
        /// matching row in any one of the six lookup tables or has no primary-image row, because
        /// every join here is an inner join and drops unmatched products.
        /// </summary>
        public static ProductComplete LoadSingleProductComplete(Guid ProductGuid)
        {
            // The Guid filter comes after all seven joins, and every lookup loader is called each
            // time this method runs. A product with two primary-image rows, or a lookup table that
            // repeats an ID, yields several joined rows for the same product. FirstOrDefault then
            // keeps only the first of them in sequence order, so the image chosen depends on the
            // order LoadProductPrimaryImages returns.
            return (from p in LoadAllProducts()
                    join se in ProductShipEstimateUtilities.LoadShipEstimates() on p.ProductShipEstimateID equals se.ProductShipEstimateID
                    join st in ProductStatusCodeUtilities.LoadStatusCodes() on p.ProductStatusID equals st.ProductStatusCodeID
                    join pt in ProductTypeUtilities.LoadProductTypes() on p.ProductTypeID equals pt.ProductTypeID
                    join ptt in ProductTaxTypeUtilities.LoadProductTaxTypes() on p.ProductTaxTypeID equals ptt.ProductTaxTypeID
                    join ppt in ProductPriceTypeUtilities.LoadPriceTypes() on p.ProductPriceTypeID equals ppt.ProductPriceTypeID
                    join pst in ProductShipTypeUtilities.LoadShipTypes() on p.ProductShipTypeID equals pst.ProductShipTypeID
                    join pi in ProductImageUtilities.LoadProductPrimaryImages() on p.ProductGuid equals pi.ProductGuid
                    where p.ProductGuid == ProductGuid
                    select new ProductComplete
                    {
                        // Only ProductUrl and ProductName are coalesced to empty strings. Other
                        // string fields such as ProductSku, ProductUpc, ProductNameVariations,
                        // ProductSearchTerms and the three meta fields are copied as loaded, null
                        // included. The eight description-style fields and the manual and rebate
                        // location fields are first passed through RemoveCDATAElements.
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
                        ProductShortDescription = ProductUtilities.RemoveCDATAElements(p.ProductShortDescription),
                        ProductMediumDescription = ProductUtilities.RemoveCDATAElements(p.ProductMediumDescription),
                        ProductLongDescription = ProductUtilities.RemoveCDATAElements(p.ProductLongDescription),
                        ProductFeatures = ProductUtilities.RemoveCDATAElements(p.ProductFeatures),
                        ProductSpecifications = ProductUtilities.RemoveCDATAElements(p.ProductSpecifications),
                        ProductNotes = ProductUtilities.RemoveCDATAElements(p.ProductNotes),
                        ProductRebate = ProductUtilities.RemoveCDATAElements(p.ProductRebate),
                        ProductIncluded = ProductUtilities.RemoveCDATAElements(p.ProductIncluded),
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
                        ProductManualLocation = ProductUtilities.RemoveCDATAElements(p.ProductManualLocation),
                        ProductRebateLocation = ProductUtilities.RemoveCDATAElements(p.ProductRebateLocation),
                        ProductAddedDate = p.ProductAddedDate,
                        ProductModifiedDate = p.ProductModifiedDate,
                        ProductDeletedDate = p.ProductDeletedDate,
                        ProductPrimaryImageLocation = pi.ProductImageLocation
                    }).FirstOrDefault();
        }

        /// <summary>
        /// Differs from LoadSingleProductComplete only in dropping the primary-image join, so a
        /// product with no image row is still returned here. Use it when a missing image must not
        /// hide the product. It still returns null when the Guid is unknown or when any of the six
        /// lookup joins finds no match for the product.
        /// </summary>
        public static ProductComplete LoadSingleProductCompleteWithoutImages(Guid ProductGuid)
        {
            // Uses the same six inner joins and the same Guid filter as the image variant. Without
            // the image join, duplicate rows for one product can come only from a lookup table
            // that repeats an ID, and FirstOrDefault again keeps the first such row.
            return (from p in LoadAllProducts()
                    join se in ProductShipEstimateUtilities.LoadShipEstimates() on p.ProductShipEstimateID equals se.ProductShipEstimateID
                    join st in ProductStatusCodeUtilities.LoadStatusCodes() on p.ProductStatusID equals st.ProductStatusCodeID
                    join pt in ProductTypeUtilities.LoadProductTypes() on p.ProductTypeID equals pt.ProductTypeID
                    join ptt in ProductTaxTypeUtilities.LoadProductTaxTypes() on p.ProductTaxTypeID equals ptt.ProductTaxTypeID
                    join ppt in ProductPriceTypeUtilities.LoadPriceTypes() on p.ProductPriceTypeID equals ppt.ProductPriceTypeID
                    join pst in ProductShipTypeUtilities.LoadShipTypes() on p.ProductShipTypeID equals pst.ProductShipTypeID
                    where p.ProductGuid == ProductGuid
                    select new ProductComplete
                    {
                        // The field mapping mirrors the image variant one for one. A new
                        // ProductComplete property must therefore be set in both methods, or it
                        // stays unset in whichever one is missed. The only difference is the last
                        // assignment, which always writes the fixed placeholder path instead of
                        // reading an image row, so callers cannot tell from this field alone
                        // whether the product really has an image.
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
                        ProductShortDescription = ProductUtilities.RemoveCDATAElements(p.ProductShortDescription),
                        ProductMediumDescription = ProductUtilities.RemoveCDATAElements(p.ProductMediumDescription),
                        ProductLongDescription = ProductUtilities.RemoveCDATAElements(p.ProductLongDescription),
                        ProductFeatures = ProductUtilities.RemoveCDATAElements(p.ProductFeatures),
                        ProductSpecifications = ProductUtilities.RemoveCDATAElements(p.ProductSpecifications),
                        ProductNotes = ProductUtilities.RemoveCDATAElements(p.ProductNotes),
                        ProductRebate = ProductUtilities.RemoveCDATAElements(p.ProductRebate),
                        ProductIncluded = ProductUtilities.RemoveCDATAElements(p.ProductIncluded),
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
                        ProductManualLocation = ProductUtilities.RemoveCDATAElements(p.ProductManualLocation),
                        ProductRebateLocation = ProductUtilities.RemoveCDATAElements(p.ProductRebateLocation),
                        ProductAddedDate = p.ProductAddedDate,
                        ProductModifiedDate = p.ProductModifiedDate,
                        ProductDeletedDate = p.ProductDeletedDate,
                        ProductPrimaryImageLocation = "/images/productimages/noimage.jpg"
                    }).FirstOrDefault();
        }
    }
}
