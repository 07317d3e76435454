using System;

namespace PelraTor
{
    /// <summary>
    /// One cross-sell link of productcrosssells.xml: CrossSellGuid is the link, ProductGuid the
    /// product it belongs to and ProductCrossSellGuid the product offered with it.
    /// </summary>
    public class ProductCrossSell
    {
      public Guid CrossSellGuid
      { get; set; }
      public Guid ProductGuid
      { get; set; }
      public Guid ProductCrossSellGuid
      { get; set; }
      public string ProductName
      { get; set; }
      public string ProductImageLocation
      { get; set; }
      public string ProductShortDescription
      { get; set; }
      public string ProductUrl
      { get; set; }
    }
}
