/*
 * Stores shipping estimates in App_Data/productshipestimates.xml and reads them back with LINQ to
 * XML. Each method loads the whole file from disk through HttpContext.Current, so it needs a live
 * request. Adds and deletes hold one static lock across load, change and save, while reads load
 * the file without taking it. Single lookups return the raw XElement or null, and
 * LoadShipEstimates maps every shipestimate element into ProductShipEstimate objects sorted by
 * name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Xml.Linq;

namespace PelraTor
{
    public class ProductShipEstimateUtilities
    {
      // Held by each write to productshipestimates.xml from its load to its save.
      private static readonly object FileLock = new object();

      /// <summary>
      /// Each call returns a new in-memory copy of the file; nothing here saves changes made to it.
      /// </summary>
      public static XDocument GetShipEstimatesXmlDocument()
      {
        return XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productshipestimates.xml"));
      }

      // add a shipestimate ========================================================
      public static bool AddShipEstimate(ProductShipEstimate shipestimate)
      {
        bool addResult = false;
        // Any exception inside is caught and reported only as false, for example a missing file,
        // or a root not named shipestimates, where Element returns null and Add throws.
        try
        {
          lock (FileLock)
          {
            XDocument xmlDoc;
            // A new guid is made for every added entry, so any guid on the passed object is
            // ignored; the id is written as given with no uniqueness check, so two entries can
            // share an id and id lookups then find the first in document order.
            xmlDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productshipestimates.xml"));

            // set up and add the <ShipEstimate>
            xmlDoc.Element("shipestimates").Add(
                    new XElement("shipestimate",
                      new XAttribute("guid", Guid.NewGuid().ToString()),
                      new XAttribute("id", shipestimate.ProductShipEstimateID),
                      new XAttribute("name", ProductUtilities.SanitizeXmlString(shipestimate.ProductShipEstimateName)),
                      new XAttribute("leaddays", shipestimate.ProductShipEstimateLeadDays),
                      new XElement("description", ProductUtilities.SanitizeXmlString(shipestimate.ProductShipEstimateDescription))
                  ));

            // The file is loaded, changed and saved one call at a time, so parallel adds or
            // deletes keep each other's changes.
            xmlDoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/productshipestimates.xml"));
          }
          addResult = true;

        }
        catch (Exception)
        {
          // nothing to do here
          addResult = false;
        }
        return addResult;
      }
      // delete a single ShipEstimate by guid ======================================================
      public static bool DeleteShipEstimate(string ShipEstimateGuid)
      {
        bool deleteResult = false;
        try
        {
          lock (FileLock)
          {
            XDocument xmlDoc;
            xmlDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productshipestimates.xml"));

            XElement shipEstimateElement;
            // The guid is compared as text, so the argument must match the stored form exactly;
            // entries written by AddShipEstimate use the lowercase hyphenated Guid.ToString()
            // form, so an uppercase or braced guid finds nothing.
            shipEstimateElement = (from c in xmlDoc.Descendants("shipestimate")
                                  where (string)c.Attribute("guid") == ShipEstimateGuid
                                  select c).FirstOrDefault();

            if (shipEstimateElement != null)
            {
              shipEstimateElement.Remove();
            }

            // The file is saved whether or not an entry was removed, so an unknown guid still
            // returns true.
            xmlDoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/productshipestimates.xml"));
          }
          deleteResult = true;

        }
        catch (Exception)
        {
          // nothing to do here
          deleteResult = false;
        }
        return deleteResult;
      }
      // load a single ShipEstimate by guid =============================================================
      public static XElement LoadSingleShipEstimate(Guid ShipEstimateGuid)
      {
        XDocument xmlDoc;
        XElement shipEstimateElement;

        // load all the XML from disk
        xmlDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productshipestimates.xml"));
        // The attribute is cast to Guid, so a missing or malformed guid on an entry examined
        // before the match throws, and with no catch here it reaches the caller; no match gives
        // null.
        shipEstimateElement = (from c in xmlDoc.Descendants("shipestimate")
                              where (Guid)c.Attribute("guid") == ShipEstimateGuid
                              select c).FirstOrDefault();

        return shipEstimateElement;

      }
      // load a single ShipEstimate by ID =============================================================
      public static XElement LoadSingleShipEstimate(int ShipEstimateID)
      {
        XDocument xmlDoc;
        XElement shipEstimateElement;

        // load all the XML from disk
        xmlDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productshipestimates.xml"));
        // FirstOrDefault returns the first entry with this id in document order, or null when none
        // has it; an entry without an id attribute throws on the int cast.
        shipEstimateElement = (from c in xmlDoc.Descendants("shipestimate")
                              where (int)c.Attribute("id") == ShipEstimateID
                              select c).FirstOrDefault();

        return shipEstimateElement;
      }
      // return ShipEstimate Description ==============================
      public static string GetShipEstimateDescription(int ShipEstimateID)
      {
        XDocument xmlDoc;
        XElement shipEstimateElement;
        string returnDesc;


        // load all the XML from disk & get appropriate element
        xmlDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productshipestimates.xml"));
        shipEstimateElement = (from c in xmlDoc.Descendants("shipestimate")
                              where (int)c.Attribute("id") == ShipEstimateID
                              select c).FirstOrDefault();

        // get the ship estimate description
        returnDesc = "";
        // An unknown id yields the empty string rather than null.
        if (shipEstimateElement != null) returnDesc = shipEstimateElement.Element("description").Value;

        return returnDesc;
      }

      // return all SHIPESTIMATE in PRODUCTSHIPESTIMATES.XML =========================================   
      public static IEnumerable<ProductShipEstimate> LoadShipEstimates()
      {
        XDocument xmlDoc;

        xmlDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productshipestimates.xml"));

        // Only the file load happens now; the query is deferred, so sorting and the Guid and int
        // casts run when the caller enumerates, which is when bad data throws, and each
        // enumeration reruns over this same loaded document rather than rereading the file.
        var xmlResult =
                (from c in xmlDoc.Descendants("shipestimate")
                 orderby c.Attribute("name").Value
                 select new ProductShipEstimate
                {
                  ProductShipEstimateGuid = (Guid)c.Attribute("guid"),
                  ProductShipEstimateID = (int)c.Attribute("id"),
                  ProductShipEstimateName = (string)c.Attribute("name"),
                  ProductShipEstimateLeadDays = (int)c.Attribute("leaddays"),
                  ProductShipEstimateDescription = (string)c.Element("description")
                });

        return xmlResult;
      }
    }
}
