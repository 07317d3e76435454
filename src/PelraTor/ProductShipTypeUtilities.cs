/*
 * Keeps the ship types in one XML file under App_Data and maps them to and from ProductShipType
 * objects. Every method loads the whole file again through the current request's server path, so
 * none of them works outside a request. The two writers hold FileLock from load to save and return
 * a Boolean, turning any exception into false. The readers take no lock and let exceptions reach
 * the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Xml.Linq;

namespace PelraTor
{
    public class ProductShipTypeUtilities
    {
        // Held by each write to productshiptypes.xml from its load to its save.
        private static readonly object FileLock = new object();

        public static XDocument GetShipTypesXmlDocument()
        {
            // Needs a live HttpContext, because the path is resolved through the current
            // request's application.
            return XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productshiptypes.xml"));
        }

        public static Boolean AddShipType(ProductShipType shiptype)
        {
            Boolean ret = false;
            try
            {
                lock (FileLock)
                {
                    XDocument shiptypesDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productshiptypes.xml"));
                    // A new Guid is written on every add, so any ProductShipTypeGuid already set
                    // on the argument is not stored. The ID is taken as given and not checked
                    // against existing entries, so duplicates can be saved.
                    XElement newShipType =
                        new XElement("shiptype",
                            new XAttribute("guid", System.Guid.NewGuid().ToString()),
                            new XAttribute("id", shiptype.ProductShipTypeID),
                            new XAttribute("name", ProductUtilities.SanitizeXmlString(shiptype.ProductShipTypeName)),
                            new XElement("description", ProductUtilities.SanitizeXmlString(shiptype.ProductShipTypeDescription))
                            );
                    // If the root element is not named shiptypes, Element returns null and Add
                    // throws, which the catch turns into false.
                    shiptypesDoc.Element("shiptypes").Add(newShipType);



                    // Load, change and save run one request at a time, so two requests writing at
                    // once cannot overwrite each other's change.
                    shiptypesDoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/productshiptypes.xml"));
                }
                // Reached only after Save returns.
                ret = true;


            }
            catch (Exception)
            {
                ret = false;
            }


            return ret;
        }

        public static Boolean DeleteShipType(String ShipTypeGuid)
        {
            Boolean ret = false;
            try
            {
                lock (FileLock)
                {
                    XDocument shiptypesDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productshiptypes.xml"));
                    // Matches by exact string equality, so the argument must be written as
                    // Guid.ToString() writes it, lowercase with hyphens. Only the first match is
                    // removed.
                    XElement deleteMe = (from e in shiptypesDoc.Descendants("shiptype") where (String)e.Attribute("guid") == ShipTypeGuid select e).FirstOrDefault();
                    if (deleteMe != null)
                    {
                        deleteMe.Remove();
                    }

                    // The file is saved even when nothing matched, so deleting an unknown guid
                    // still returns true.
                    shiptypesDoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/productshiptypes.xml"));
                }
                ret = true;


            }
            catch (Exception)
            {
                ret = false;
            }


            return ret;
        }


        //Load Single Ship Type
        public static XElement LoadSingleShipType(System.Guid ShipTypeGuid)
        {
            XDocument shiptypesDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productshiptypes.xml"));
            // Casting a missing guid attribute to Guid throws, so an element without one that
            // comes before the match makes the call fail. Returns null when nothing matches.
            XElement shiptype = (from e in shiptypesDoc.Descendants("shiptype") where (System.Guid)e.Attribute("guid") == ShipTypeGuid select e).FirstOrDefault();
            return shiptype;
        }
        public static XElement LoadSingleShipType(int ShipTypeID)
        {
            XDocument shiptypesDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productshiptypes.xml"));
            // Looks up by integer id in the same way; with duplicate ids, the first one in
            // document order is returned.
            XElement shiptype = (from e in shiptypesDoc.Descendants("shiptype") where (int)e.Attribute("id") == ShipTypeID select e).FirstOrDefault();
            return shiptype;
        }

        public static IEnumerable<ProductShipType> LoadShipTypes()
        {
            XDocument shiptypesDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productshiptypes.xml"));
            // The file is read here, but the ordering and projection run only when the caller
            // enumerates, and they run again on each enumeration over the same loaded document. An
            // element without a name attribute makes that enumeration throw.
            IEnumerable<ProductShipType> shiptypes =
                from c in shiptypesDoc.Descendants("shiptype")
                orderby c.Attribute("name").Value
                select new ProductShipType
                {
                    ProductShipTypeGuid = (System.Guid)c.Attribute("guid"),
                    ProductShipTypeID = (int)c.Attribute("id"),
                    ProductShipTypeName = (String)c.Attribute("name"),
                    ProductShipTypeDescription = (String)c.Element("description")
                };

            return shiptypes;
        }

    }
}
