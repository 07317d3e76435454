/*
 * Holds one product category as plain settable properties: its own guid, a second guid for a
 * parent category, name, active flag, sort order, short and long descriptions, image, icon, page
 * title and meta fields.
 */
using System;
using System.Web;

namespace PelraTor
{
    public class ProductCategory
    {
      public Guid ProductCategoryGuid
      { get; set; }
      /// <summary>
      /// Being a non-nullable Guid, this can never be null; when unset it reads as Guid.Empty.
      /// </summary>
      public Guid ProductParentCategoryGuid
      { get; set; }
      public string ProductCategoryName
      { get; set; }
      public bool ProductCategoryActive
      { get; set; }
      public int ProductCategoryOrder
      { get; set; }
      public string ProductCategoryShortDescription
      { get; set; }
      public string ProductCategoryLongDescription
      { get; set; }
      public string ProductCategoryImage
      { get; set; }
      public string ProductCategoryIcon
      { get; set; }
      public string ProductCategoryPageTitle
      { get; set; }
      public string ProductCategoryMetaDescription
      { get; set; }
      public string ProductCategoryMetaKeywords
      { get; set; }
    }
}
