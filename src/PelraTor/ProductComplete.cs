using System;

namespace PelraTor
{
    /// <summary>
    /// A product with the descriptions of its look-up IDs, its primary image and the guids of its
    /// categories, as the product views build it.
    /// </summary>
    public class ProductComplete : Product
    {
      public string ProductStatusDescription
      { get; set; }
      public string ProductTypeDescription
      { get; set; }
      public string ProductTaxTypeDescription
      { get; set; }
      public string ProductPriceTypeDescription
      { get; set; }
      public string ProductShipTypeDescription
      { get; set; }
      public string ProductShipEstimateDescription
      { get; set; }
      public string ProductPrimaryImageLocation
      { get; set; }
      public string CategoryIDs
      { get; set; }
    }
}
