using System;

namespace PelraTor
{
    /// <summary>
    /// Plain data holder for one product type of producttypes.xml.
    /// </summary>
    public class ProductType
    {
      public Guid ProductTypeGuid
      { get; set; }
      public int ProductTypeID
      { get; set; }
      public string ProductTypeName
      { get; set; }
      public string ProductTypeDescription
      { get; set; }
    }
}
