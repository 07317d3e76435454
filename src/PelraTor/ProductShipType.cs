using System;
using System.Web;

namespace PelraTor
{
    /// <summary>
    /// Plain data holder for one shipping method; ProductShipTypeID can carry a ProductShipTypes
    /// value cast to int.
    /// </summary>
    public class ProductShipType
    {
      /// <summary>
      /// Explicit values from 1 keep stored IDs stable; no member is 0.
      /// </summary>
      public enum ProductShipTypes
      {
        /// <summary>
        /// Normal Bulky Item
        /// </summary>
        NORMAL = 1,
        /// <summary>
        /// Air Only
        /// </summary>
        AIRONLY = 2,
        /// <summary>
        /// Can only be Installed
        /// </summary>
        INSTALLONLY = 3,
        /// <summary>
        /// Ground Shipping Only
        /// </summary>
        GROUNDONLY = 4,
        PICKUPONLY = 5,
        HANDDELIVERONLY = 6,
        DOWNLOAD = 7
      }
      
      public Guid ProductShipTypeGuid
      { get; set; }
      public int ProductShipTypeID
      { get; set; }
      public string ProductShipTypeName
      { get; set; }
      public string ProductShipTypeDescription
      { get; set; }
    }
}
