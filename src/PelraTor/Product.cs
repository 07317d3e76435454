/*
 * Holds one product as auto-properties with no logic: look-up IDs as ints, money and dimensions as
 * decimals, three dates, and many text fields for descriptions, search and page metadata. Unset
 * values keep their defaults, so a new instance has zero IDs and prices, false flags,
 * DateTime.MinValue dates and null strings.
 */
using System;

namespace PelraTor
{
    /// <summary>
    /// Plain data holder for one product record of products.xml; the IDs carry the values of the
    /// look-up lists (status, type, tax type, price type, ship type, ship estimate).
    /// </summary>
    public class Product
    {
      public Guid ProductGuid
      { get; set; }
      /// <summary>
      /// ProductID is an int kept beside ProductGuid. Nothing here says which one identifies the
      /// record, or keeps either unique.
      /// </summary>
      public int ProductID
      { get; set; }
      public int ProductStatusID
      { get; set; }
      public int ProductTypeID
      { get; set; }
      public int ProductOrder
      { get; set; }
      public int ProductTaxTypeID
      { get; set; }
      public int ProductPriceTypeID
      { get; set; }
      public int ProductShipTypeID
      { get; set; }
      public int ProductShipEstimateID
      { get; set; }
      /// <summary>
      /// ProductQuantityPriceMinumum, ProductIsQuantityPrice and ProductQuantityPrice belong
      /// together, but nothing here ties them: the flag, the threshold count and the price are each
      /// set on their own.
      /// </summary>
      public int ProductQuantityPriceMinumum
      { get; set; }
      public bool ProductAllowSale
      { get; set; }
      public bool ProductIsQuantityPrice
      { get; set; }
      public decimal ProductPrice
      { get; set; }
      public decimal ProductRetailPrice
      { get; set; }
      public decimal ProductShipPrice
      { get; set; }
      public decimal ProductQuantityPrice
      { get; set; }
      public decimal ProductWidth
      { get; set; }
      public decimal ProductHeight
      { get; set; }
      public decimal ProductLength
      { get; set; }
      public decimal ProductWeight
      { get; set; }
      public DateTime ProductAddedDate
      { get; set; }
      public DateTime ProductModifiedDate
      { get; set; }
      /// <summary>
      /// ProductDeletedDate is an ordinary value here. A product with it set is still a full
      /// object, and nothing in this type hides it.
      /// </summary>
      public DateTime ProductDeletedDate
      { get; set; }
      public string ProductSku
      { get; set; }
      public string ProductUrl
      { get; set; }
      public string ProductName
      { get; set; }
      public string ProductUpc
      { get; set; }
      public string ProductShortDescription
      { get; set; }
      public string ProductMediumDescription
      { get; set; }
      public string ProductLongDescription
      { get; set; }
      public string ProductFeatures
      { get; set; }
      public string ProductSpecifications
      { get; set; }
      public string ProductNotes
      { get; set; }
      public string ProductRebate
      { get; set; }
      public string ProductIncluded
      { get; set; }
      public string ProductNameVariations
      { get; set; }
      public string ProductSearchTerms
      { get; set; }
      public string ProductMetaTitle
      { get; set; }
      public string ProductMetaDescription
      { get; set; }
      public string ProductMetaKeywords
      { get; set; }
      public string ProductManualLocation
      { get; set; }
      public string ProductRebateLocation
      { get; set; }
    }
}
