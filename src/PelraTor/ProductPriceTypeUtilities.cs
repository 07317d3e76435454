/*
 * Keeps price types as pricetype elements under the pricetypes root of an XML file in App_Data,
 * reading the file from disk on every call, so each call needs a current HTTP request.
 * AddPriceType and DeletePriceType hold FileLock from load through save, while the read methods
 * load without it. Lookups match either the guid or the id attribute, and only the first match is
 * returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

using System.Web;
using System.Web.Security;

namespace PelraTor {
   public class ProductPriceTypeUtilities {
        // Held by each write to productpricetypes.xml from its load to its save.
        private static readonly object FileLock = new object();

        public static XDocument GetPriceTypesXmlDocument() {
            return XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productpricetypes.xml"));
        }
       /// <summary>
       /// Every added element gets a fresh guid, whatever the caller's object holds. The id is not
       /// checked against existing ones. Any exception, including one from a missing root, gives
       /// false.
       /// </summary>
       public static bool AddPriceType(ProductPriceType pricetype){
           bool Success=false;
            try
            {
                // The file is loaded, changed and saved one request at a time, so that two
                // requests doing this at once both keep their change.
                lock (FileLock)
                {
                    XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productpricetypes.xml"));
                    // If the root element is not named pricetypes, Element returns null and this
                    // line throws, which is caught as a failure.
                    doc.Element("pricetypes").Add(
                        new XElement("pricetype",
                        new XAttribute("guid", Guid.NewGuid().ToString()),
                        new XAttribute("id", pricetype.ProductPriceTypeID),
                        new XAttribute("name", ProductUtilities.SanitizeXmlString(pricetype.ProductPriceTypeName)),
                        new XElement("description", ProductUtilities.SanitizeXmlString(pricetype.ProductPriceTypeDescription))
                        )
                        );
                    doc.Save(HttpContext.Current.Server.MapPath("~/App_Data/productpricetypes.xml"));
                }
                Success = true;
            }
            catch (Exception ex) {
                Success = false;
            }
            return (Success);

       }


       public static bool DeletePriceType(string PriceTypeGuid)
       {
           bool Success = false;
           try
           {
               lock (FileLock)
               {
                   XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productpricetypes.xml"));
                   // The guid is compared as a string, so it must match the stored text exactly,
                   // e.g. lower-case with hyphens as written by Guid.ToString.
                   XElement elem = doc.Descendants("pricetype").Where(e => (string)e.Attribute("guid") == PriceTypeGuid).FirstOrDefault();
                   if (elem != null) { elem.Remove(); }
                   doc.Save(HttpContext.Current.Server.MapPath("~/App_Data/productpricetypes.xml"));
               }
               // True is returned even when no element matched and nothing was removed.
               Success = true;

           }
           catch (Exception ex)
           {
               Success = false;
           }
           return (Success);
        }
       public static XElement LoadSinglePriceType(System.Guid PriceTypeGuid)
       {
            XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productpricetypes.xml"));
            // The explicit Guid cast throws if any element scanned before the match lacks a
            // readable guid attribute. Null is returned when nothing matches.
            XElement elem = doc.Descendants("pricetype").Where(e => (Guid)e.Attribute("guid") == PriceTypeGuid).FirstOrDefault();
            return (elem);
       }

       public static XElement LoadSinglePriceType(int PriceTypeID)
       {
           XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productpricetypes.xml"));
            // With duplicate ids, the first element in document order wins.
            XElement elem = doc.Descendants("pricetype").Where(e => (int)e.Attribute("id") == PriceTypeID).FirstOrDefault();
            return (elem);
       }
        
       public static string LoadPriceTypeDescription(int PriceTypeID)
       {
           XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productpricetypes.xml"));
            XElement elem = doc.Descendants("pricetype").Where(e => (int)e.Attribute("id") == PriceTypeID).FirstOrDefault();
            // An id with no match yields an empty string, but a matching element without a
            // description child throws.
            string PriceTypeDescription = "";
            if (elem != null)
            {
                PriceTypeDescription = elem.Element("description").Value;
            }
            return (PriceTypeDescription);
       }



       public static IEnumerable<ProductPriceType> LoadPriceTypes()
       {
           XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productpricetypes.xml"));
           // The query is deferred, so sorting and the casts run when the caller enumerates the
           // result, not inside this method.
           var PriceTypes = 
               from c in doc.Descendants("pricetype").OrderBy(c => c.Attribute("name").Value)

               select new ProductPriceType() { 
               // A missing guid or id throws during enumeration, while a missing name or
               // description becomes null.
               ProductPriceTypeGuid = (Guid)c.Attribute("guid"),
               ProductPriceTypeID = (int)c.Attribute("id"),
               ProductPriceTypeName = (string)c.Attribute("name"),
               ProductPriceTypeDescription = (string)c.Element("description")
           };

           return PriceTypes;

       }
    }
}
