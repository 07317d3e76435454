/*
 * Keeps credit card types as shoppingcartcreditcardtype elements, each with guid and description
 * attributes, under the root shoppingcartcreditcardtypes in
 * App_Data/shoppingcartcreditcardtypes.xml. Every method resolves the path through
 * HttpContext.Current and loads the file anew, so each call needs a live request and sees only
 * what the last save wrote. The add, delete and update methods take FileLock across their whole
 * load, change and save. They catch every exception and report it as false. The read methods take
 * no lock and let parse or cast exceptions reach the caller.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Web;

namespace Branodex.ShoppingCart
{
    public class ShoppingCartCreditCardTypeUtilities
    {
        // Held by each write to shoppingcartcreditcardtypes.xml from its load to its save.
        private static readonly object FileLock = new object();

        // Retrieve the credit card types XML document
        public static XDocument GetCategoriesXmlDocument()
        {
            // Returns the whole card type document, parsed fresh from disk on each call.
            return XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartcreditcardtypes.xml"));
        }

        // Add a new Shopping Cart Credit CardType
        public static bool AddShoppingCartCreditCardType(ShoppingCartCreditCardTypes shoppingcartcreditcardtype)
        {
            bool success = false;

            try
            {
                // The document is written back whole. Without the lock, two overlapping adds could
                // each load the same copy, and the later save would drop the earlier card type.
                lock (FileLock)
                {
                    XDocument xd = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartcreditcardtypes.xml"));
                    // The guid is not checked against existing entries, so adding the same guid
                    // twice stores two elements. The lookups below then return only the first of
                    // them. A missing root element throws here, which surfaces as false.
                    xd.Element("shoppingcartcreditcardtypes").Add(new XElement("shoppingcartcreditcardtype",
                            new XAttribute("guid", shoppingcartcreditcardtype.ShoppingCartCreditCardTypeGuid),
                            new XAttribute("description", PageUtilities.SanitizeXmlString(shoppingcartcreditcardtype.ShoppingCartCreditCardTypeDescription))));
                    xd.Save(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartcreditcardtypes.xml"));
                }
                // This is reached only after the save has returned, so true means the file on disk
                // now holds the entry.
                success = true;
            }
            catch (Exception)
            {
                success = false;
            }

            return success;
        }

        // Delete an existing Shopping Cart Credit CardType
        public static bool DeleteShoppingCartCreditCardTypes(string ShoppingCartCreditCardTypeGuid)
        {
            bool success = false;

            try
            {
                lock (FileLock)
                {
                    XDocument xd = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartcreditcardtypes.xml"));
                    // This is an exact, case-sensitive text match against the string argument. A
                    // guid written by XAttribute is stored in lowercase hyphenated form, so an
                    // uppercase argument for the same guid finds nothing. Only the first match is
                    // removed.
                    XElement ShoppingCartCreditCardTypes = xd.Descendants("shoppingcartcreditcardtype").Where(e => (string)e.Attribute("guid") == ShoppingCartCreditCardTypeGuid).FirstOrDefault();
                    if (ShoppingCartCreditCardTypes != null)
                    {
                        ShoppingCartCreditCardTypes.Remove();
                    }

                    // The file is saved even when nothing matched, and the method still returns
                    // true. True therefore only means no exception occurred, not that an entry was
                    // deleted.
                    xd.Save(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartcreditcardtypes.xml"));
                }
                success = true;
            }
            catch (Exception)
            {
                success = false;
            }

            return success;
        }

        // Load a specific Shopping Cart Credit CardType
        public static XElement LoadSingleShoppingCartCreditCardTypes(Guid ShoppingCartCreditCardTypeGuid)
        {
            XDocument xd = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartcreditcardtypes.xml"));

            // Unlike delete, this compares parsed Guid values, so letter case does not matter. An
            // element with no guid attribute, or an unparsable one, throws during the scan. The
            // result is null when no element matches.
            return xd.Descendants("shoppingcartcreditcardtype").Where(e => (Guid)e.Attribute("guid") == ShoppingCartCreditCardTypeGuid).FirstOrDefault();
        }

        // Return a ShoppingCartCreditCardType class for a specific Shopping Cart Credit CardType
        public static ShoppingCartCreditCardTypes LoadShoppingCartCreditCardTypes(Guid ShoppingCartCreditCardTypeGuid)
        {
            XDocument xd = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartcreditcardtypes.xml"));

            XElement ShoppingCartCreditCardType = xd.Descendants("shoppingcartcreditcardtype").Where(e => (Guid)e.Attribute("guid") == ShoppingCartCreditCardTypeGuid).FirstOrDefault();

            ShoppingCartCreditCardTypes ShoppingCartCreditCardTypes = new ShoppingCartCreditCardTypes();
            // When no element matches, the caller gets an empty object: its guid is Guid.Empty and
            // its description is null, not null itself.
            if (ShoppingCartCreditCardType != null) ShoppingCartCreditCardTypes = FillShoppingCartCreditCardTypes(ShoppingCartCreditCardType);

            return ShoppingCartCreditCardTypes;
        }

        // Fill the Shopping Cart Credit CardType Class
        private static ShoppingCartCreditCardTypes FillShoppingCartCreditCardTypes(XElement ShoppingCartCreditCardTypes)
        {
            Branodex.ShoppingCart.ShoppingCartCreditCardTypes ShoppingCartCreditCardType = new Branodex.ShoppingCart.ShoppingCartCreditCardTypes();
            // The guid cast throws if the attribute is missing. The string cast of a missing
            // description yields null instead.
            ShoppingCartCreditCardType.ShoppingCartCreditCardTypeGuid = (Guid)ShoppingCartCreditCardTypes.Attribute("guid");
            ShoppingCartCreditCardType.ShoppingCartCreditCardTypeDescription = (string)ShoppingCartCreditCardTypes.Attribute("description");

            return ShoppingCartCreditCardType;
        }

        // Load the description of a specific Shopping Cart Credit CardType
        public static string GetShoppingCartCreditCardTypes(Guid ShoppingCartCreditCardTypeGuid)
        {
            XDocument xd = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartcreditcardtypes.xml"));

            XElement ShoppingCartCreditCardType = xd.Descendants("shoppingcartcreditcardtype").Where(e => (Guid)e.Attribute("guid") == ShoppingCartCreditCardTypeGuid).FirstOrDefault();

            ShoppingCartCreditCardTypes ShoppingCartCreditCardTypes = new ShoppingCartCreditCardTypes();
            if (ShoppingCartCreditCardType != null) ShoppingCartCreditCardTypes = FillShoppingCartCreditCardTypes(ShoppingCartCreditCardType);

            // Returns null for an unknown guid, because the empty fallback object has no
            // description.
            return ShoppingCartCreditCardTypes.ShoppingCartCreditCardTypeDescription;
        }

        // Return a generic list of ShoppingCartCreditCardTypes classes
        public static IEnumerable<ShoppingCartCreditCardTypes> LoadAllShoppingCartCreditCardTypes()
        {
            XDocument xd = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartcreditcardtypes.xml"));

            // The file is read once here. The query itself is deferred, so each enumeration of the
            // result builds new objects from that same in-memory document. Sorting uses the
            // current culture's string order, so "Visa", "Amex" come out as Amex, Visa. A missing
            // description attribute throws during the sort.
            return from n in xd.Descendants("shoppingcartcreditcardtype").OrderBy(b => b.Attribute("description").Value)
                                                                                   select new Branodex.ShoppingCart.ShoppingCartCreditCardTypes
                                                                                   {
                                                                                       ShoppingCartCreditCardTypeGuid = (Guid)n.Attribute("guid"),
                                                                                       ShoppingCartCreditCardTypeDescription = (string)n.Attribute("description")
                                                                                   };
        }

        // Update an existing Shopping Cart Credit CardType
        public static bool UpdateShoppingCartCreditCardTypes(ShoppingCartCreditCardTypes ShoppingCartCreditCardType)
        {
            bool success = false;

            try
            {
                lock (FileLock)
                {
                    XDocument xd = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartcreditcardtypes.xml"));

                    // The match is by parsed Guid value, as in the load methods.
                    XElement ShoppingCartCreditCardTypes = xd.Descendants("shoppingcartcreditcardtype").Where(e => (Guid)e.Attribute("guid") == ShoppingCartCreditCardType.ShoppingCartCreditCardTypeGuid).FirstOrDefault();
                    if (ShoppingCartCreditCardTypes != null)
                    {
                        // The description is stored exactly as passed, without the
                        // PageUtilities.SanitizeXmlString step that the add path applies.
                        ShoppingCartCreditCardTypes.SetAttributeValue("description", ShoppingCartCreditCardType.ShoppingCartCreditCardTypeDescription);
                    }


                    // As with delete, the file is saved even when no card type matched the guid;
                    // true only when one did.
                    xd.Save(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartcreditcardtypes.xml"));
                    success = ShoppingCartCreditCardTypes != null;
                }
            }
            catch (Exception)
            {
                // A load, parse, cast or save failure lands here. In that case the file keeps
                // whatever it held before the save.
                success = false;
            }

            return success;
        }
    }

}
