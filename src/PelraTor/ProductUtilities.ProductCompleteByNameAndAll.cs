/*
 * Builds flattened ProductComplete records by inner-joining the product list with seven lookups
 * (ship estimates, status codes, product types, tax types, price types, ship types and primary
 * images), copying each product's own fields and taking one description field from each lookup.
 * Both methods use the same joins and projection. The first narrows the rows to one product name
 * and takes the first match. The second returns every joined row, passed through Distinct. Because
 * all joins are inner joins, a product with no matching lookup row or no primary image is left out
 * of both results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Data.Sql;
using System.Data.SqlClient;

namespace PelraTor
{
    public partial class ProductUtilities
    {
        /// <summary>
        /// Returns null when no product with exactly this name survives all seven joins, not only
        /// when the name is absent from the product list. If a product has several primary images,
        /// or a lookup repeats an ID, the joins yield several rows for it. FirstOrDefault then
        /// keeps whichever row comes first, so the chosen image location depends on the order of
        /// the source sequences.
        /// </summary>
        public static ProductComplete LoadSingleProductComplete(String ProductName)
        {

            // Each join matches on one key. A product whose key has no counterpart drops out here
            // rather than appearing with a blank description; for example, ProductTaxTypeID 3 with
            // no tax type 3 loaded removes that product entirely. The name filter follows the
            // joins, so every loader is called even though only one name is wanted. The comparison
            // is plain equality on the whole name, with no trimming or case folding in this code.
            ProductComplete compProd = (from p in LoadAllProducts()
                                        join se in ProductShipEstimateUtilities.LoadShipEstimates() on p.ProductShipEstimateID equals se.ProductShipEstimateID
                                        join st in ProductStatusCodeUtilities.LoadStatusCodes() on p.ProductStatusID equals st.ProductStatusCodeID
                                        join pt in ProductTypeUtilities.LoadProductTypes() on p.ProductTypeID equals pt.ProductTypeID
                                        join ptt in ProductTaxTypeUtilities.LoadProductTaxTypes() on p.ProductTaxTypeID equals ptt.ProductTaxTypeID
                                        join ppt in ProductPriceTypeUtilities.LoadPriceTypes() on p.ProductPriceTypeID equals ppt.ProductPriceTypeID
                                        join pst in ProductShipTypeUtilities.LoadShipTypes() on p.ProductShipTypeID equals pst.ProductShipTypeID
                                        join pi in ProductImageUtilities.LoadProductPrimaryImages() on p.ProductGuid equals pi.ProductGuid
                                        where p.ProductName == ProductName
                                        select new ProductComplete
                                        {
                                            #region Product Information
                                            // IDs are taken from the product row and the matching
                                            // descriptions from the joined lookups, so the ID and
                                            // its description always come from the same joined
                                            // pair. Null ProductUrl and ProductName become empty
                                            // strings. Other strings, such as ProductSku,
                                            // ProductNameVariations, ProductSearchTerms and the
                                            // meta fields, are copied as they are and can stay
                                            // null. Descriptions, features, specifications, notes,
                                            // rebate text and the two location fields pass through
                                            // RemoveCDATAElements.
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
                                            #endregion
                                            #region Product Image Information
                                            ProductPrimaryImageLocation = pi.ProductImageLocation
                                            #endregion
                                        }).FirstOrDefault();
            // Null here means no joined row matched the name, so callers must check the result
            // before reading any field.
            return compProd;
        }



        /// <summary>
        /// Runs the same joins and projection as LoadSingleProductComplete but without the name
        /// filter. Any change to the field mapping or to the set of joins has to be made in both
        /// methods, or the single and full results will disagree for the same product.
        /// </summary>
        public static IEnumerable<ProductComplete> LoadAllProductComplete()
        {
            // Distinct compares ProductComplete objects through that type's Equals and
            // GetHashCode. Whether duplicate rows collapse therefore depends on how that type
            // defines equality. Such duplicates arise when a product has two primary images or a
            // lookup list holds the same ID twice. Because each row builds a new object in the
            // select, it is the type's equality, not the data alone, that decides what is removed.
            IEnumerable<ProductComplete> compProds = (from p in LoadAllProducts()
                                                      join se in ProductShipEstimateUtilities.LoadShipEstimates() on p.ProductShipEstimateID equals se.ProductShipEstimateID
                                                      join st in ProductStatusCodeUtilities.LoadStatusCodes() on p.ProductStatusID equals st.ProductStatusCodeID
                                                      join pt in ProductTypeUtilities.LoadProductTypes() on p.ProductTypeID equals pt.ProductTypeID
                                                      join ptt in ProductTaxTypeUtilities.LoadProductTaxTypes() on p.ProductTaxTypeID equals ptt.ProductTaxTypeID
                                                      join ppt in ProductPriceTypeUtilities.LoadPriceTypes() on p.ProductPriceTypeID equals ppt.ProductPriceTypeID
                                                      join pst in ProductShipTypeUtilities.LoadShipTypes() on p.ProductShipTypeID equals pst.ProductShipTypeID
                                                      join pi in ProductImageUtilities.LoadProductPrimaryImages() on p.ProductGuid equals pi.ProductGuid
                                                      select new ProductComplete
                                                      {
                                                          #region Product Information
                                                          // Same mapping as in the single-product method.
                                                          // ProductPrimaryImageLocation comes from the image
                                                          // join, and the ship, tax, price, type and status
                                                          // descriptions come from their lookups. ProductUrl
                                                          // and ProductName are the only fields given an
                                                          // empty-string fallback for null.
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
                                                          #endregion
                                                          #region Product Image Information
                                                          ProductPrimaryImageLocation = pi.ProductImageLocation
                                                          #endregion
                                                      }).Distinct();

            // The returned sequence is deferred. The joins, projection and Distinct run only when
            // the caller enumerates it, and they run again on each further enumeration, including
            // every RemoveCDATAElements call. A caller that walks the result more than once can
            // materialize it first, for example with ToList, to do that work a single time.
            return compProds;
        }

    }
}
