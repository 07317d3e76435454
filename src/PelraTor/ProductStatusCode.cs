/*
 * Describes product status: a fixed set of status codes, and a record holding a status's guid,
 * numeric id, name, description and a flag for whether sale is allowed.
 */
using System;
using System.Web;

namespace PelraTor
{    
    public class ProductStatusCode
    {
      /// <summary>
      /// Numbering starts at 1, so default(ProductStatusCodes) is 0, which no named code holds.
      /// </summary>
      public enum ProductStatusCodes
      {
        ACTIVE = 1,
        INACTIVE = 2,
        DISCONTINUED = 3,
        BACKORDERED = 4,
        COMINGSOON = 5,
        PRESALE = 6,
        DELETED = 7
      }
            
      #region PROPERTIES ====================================================
      public Guid ProductStatusCodeGuid
      { get; set; }
      public int ProductStatusCodeID
      { get; set; }
      public string ProductStatusCodeName
      { get; set; }
      public string ProductStatusCodeDescription
      { get; set; }
      public bool ProductStatusAllowSale
      { get; set; }
      #endregion PROPERTIES =================================================
    }
  
}
