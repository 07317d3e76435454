/*
 * Stores product types in App_Data/producttypes.xml and reads them back with LINQ to XML, loading
 * the whole file from disk through HttpContext.Current on each call. Adds and deletes hold this
 * class's own static lock across load, change and save; reads load without it. Lookups by guid or
 * id return the producttype element or null, and LoadProductTypes projects all entries into
 * ProductType objects ordered by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Xml.Linq;

namespace PelraTor
{
    public class ProductTypeUtilities
    {
      // Held by each write to producttypes.xml from its load to its save.
      private static readonly object FileLock = new object();

      /// <summary>
      /// Each call returns a new, separate in-memory copy of the file; saving it is left to the
      /// caller.
      /// </summary>
      public static XDocument GetTypesXmlDocument()
      {
        return XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/producttypes.xml"));       
      }

      // add a product type =================================================
      public static bool AddProductType(ProductType type)
      {
        bool addProductTypeResult = false; 
        // Every failure inside, including a root element not named producttypes, is caught and
        // turned into false, so the caller learns nothing of the cause.
        try
        {
          lock (FileLock)
          {
            XDocument xmlDoc;
            // The passed type's guid is not used; a new one is made below, while the id is written
            // as given with no uniqueness check.
            xmlDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/producttypes.xml"));

            // set up and add the <Type>
            xmlDoc.Element("producttypes").Add(
                    new XElement("producttype",                    
                      new XAttribute("guid", Guid.NewGuid().ToString()),
                      new XAttribute("id", type.ProductTypeID),
                      new XAttribute("name", ProductUtilities.SanitizeXmlString(type.ProductTypeName)),
                      new XElement("description", ProductUtilities.SanitizeXmlString(type.ProductTypeDescription))
                  ));

            // Each call reads and rewrites the whole file, one call at a time, so two requests
            // adding at once both keep their change.
            xmlDoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/producttypes.xml"));
          }
          addProductTypeResult = true;

        }
        catch (Exception)
        {
          // nothing to do here
          addProductTypeResult = false;
        }
        return addProductTypeResult;
      }
      // delete a single Type by guid ============================================================
      public static bool DeleteProductType(string TypeGuid)
      {
        bool deleteProductTypeResult = false;
        try
        {
          lock (FileLock)
          {
            XDocument xmlDoc;
            xmlDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/producttypes.xml"));

            XElement productTypeElement;
            // Matching compares raw attribute text, so the argument must be written exactly as
            // stored, e.g. lowercase with hyphens for guids made by AddProductType.
            productTypeElement = (from c in xmlDoc.Descendants("producttype")
                                  where (string)c.Attribute("guid") == TypeGuid
                                  select c).FirstOrDefault();

            if (productTypeElement != null)
            {
              productTypeElement.Remove();
            }

            // Saving happens whether or not an entry was removed, so a missing guid still returns
            // true.
            xmlDoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/producttypes.xml"));
          }
          deleteProductTypeResult = true;

        }
        catch (Exception)
        {
          // nothing to do here
          deleteProductTypeResult = false;
        }
        return deleteProductTypeResult;
      }
      // load a single Type =============================================================
      public static XElement LoadSingleProductType(Guid TypeGuid)
      {
        XDocument xmlDoc;        
        XElement productTypeElement;

        // load all the XML from disk
        xmlDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/producttypes.xml"));
        // Here the comparison is by Guid value rather than text, but a missing or malformed guid
        // attribute on an entry examined before the match throws out of this method.
        productTypeElement = (from c in xmlDoc.Descendants("producttype")
                          where (Guid)c.Attribute("guid") == TypeGuid
                          select c).FirstOrDefault();

        return productTypeElement;

      }
      // load a single Type by ID=============================================================
      public static XElement LoadSingleProductType(int TypeID)
      {
        XDocument xmlDoc;
        XElement productTypeElement;

        // load all the XML from disk
        xmlDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/producttypes.xml"));
        // Entries without an id attribute throw on the int cast; with duplicate ids the first in
        // document order wins, and no match gives null.
        productTypeElement = (from c in xmlDoc.Descendants("producttype")
                          where (int)c.Attribute("id") == TypeID
                          select c).FirstOrDefault();

        return productTypeElement;

      }

      // return all TYPES in PRODUCTTYPES.XML =========================================   
      public static IEnumerable<ProductType> LoadProductTypes()
      {
        XDocument xmlDoc;
         
        xmlDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/producttypes.xml"));

        // The query is deferred: ordering and casts run at enumeration, over the document loaded
        // here, so a bad id or guid throws in the caller's loop, not in this method.
        var  xmlResult = 
                (from c in xmlDoc.Descendants("producttype")
                orderby c.Attribute("name").Value
                select new ProductType{
                  ProductTypeGuid = (Guid)c.Attribute("guid"), 
                  ProductTypeID = (int)c.Attribute("id"),
                  ProductTypeName = (string)c.Attribute("name"),
                  ProductTypeDescription = (string)c.Element("description")
                });

        return xmlResult;
      }


    }
}
