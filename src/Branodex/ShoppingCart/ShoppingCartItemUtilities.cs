/*
 * Stores shopping cart lines as shoppingcartitem elements under a shoppingcartitems root in an XML
 * file in App_Data, each with guid, productguid, userguid, cartguid and quantity attributes. Every
 * method reloads the file through the current request's Server.MapPath, so nothing is cached and
 * each call needs a live HttpContext. Writers load, change and save the whole file while holding
 * one static lock. CreateNewShoppingCartItem looks up the cart and product pair first to choose
 * between updating and adding. Readers take no lock and either map elements to ShoppingCartItem or
 * join them with ProductUtilities.LoadAllProductComplete() to build ShoppingCartDetailedItem rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Web;
using PelraTor;

namespace Branodex.ShoppingCart
{
    /// <summary>
    /// All members are static, and FileLock is the only state; between calls and between requests,
    /// the file on disk is the only shared store.
    /// </summary>
    public class ShoppingCartItemUtilities
    {
        // Held by each write to shoppingcartitems.xml from its load to its save.
        private static readonly object FileLock = new object();

        /// <summary>
        /// Returns a freshly loaded snapshot of the whole file without taking FileLock; edits to it
        /// reach disk only if the caller saves it, and that save would also run outside FileLock.
        /// </summary>
        public static XDocument GetShoppingCartItemXmlDocument()
        {
            // HttpContext.Current is null outside a request, so calling this from a background
            // thread throws before any file access.
            return XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartitems.xml"));
        }

        /// <summary>
        /// Returns the saved item, or null on failure. Example: a line with quantity 2 and a call
        /// with Quantity 3 end as one line with quantity 5, not two elements.
        /// </summary>
        public static ShoppingCartItem CreateNewShoppingCartItem(Guid ShoppingCartGuid, Guid ShoppingCartUserGuid, Guid ProductGuid, Int32 Quantity)
        {
            // The lookup and the write share one lock hold, so two requests adding the same
            // product cannot both find no line and both append one. Add and Update take FileLock
            // again on the same thread, which C# locks allow.
            lock (FileLock)
            {
                // Matches on cart guid and product guid only and takes the first match, so the
                // user guid plays no part in deciding whether a line exists.
                ShoppingCartItem existingItem = LoadShoppingCartItemByShoppingCartGuidandProductGuid(ShoppingCartGuid,
                    ProductGuid);
                if (existingItem != null)
                {
                    // These two assignments write back the values just matched on; the
                    // ShoppingCartUserGuid read from the file is kept, and the
                    // ShoppingCartUserGuid argument is used only on the add branch.
                    existingItem.ShoppingCartGuid = ShoppingCartGuid;
                    existingItem.ProductGuid = ProductGuid;
                    // Quantity is added, not replaced; UpdateShoppingCartItemQuantity sets an
                    // absolute value.
                    existingItem.Quantity = existingItem.Quantity + Quantity;
                    // Null when writing the file failed.
                    return UpdateShoppingCartItem(existingItem) ? existingItem : null;
                }
                else
                {
                    ShoppingCartItem si = new ShoppingCartItem();
                    si.ShoppingCartGuid = ShoppingCartGuid;
                    // This new guid becomes the key that the update, delete and single-load
                    // methods later match against the guid attribute.
                    si.ShoppingCartItemGuid = Guid.NewGuid();
                
                    si.ShoppingCartUserGuid = ShoppingCartUserGuid;
                    si.ProductGuid = ProductGuid;
                    si.Quantity = Quantity;
                    // As with the update branch, null when the add was not saved.
                    return AddShoppingCartItem(si) ? si : null;
                }
            }
        }

        /// <summary>
        /// Appends one element and saves the whole file without checking for duplicates, so a
        /// direct call for a cart and product already present creates a second line. Returns true
        /// only if both the load and the save succeed.
        /// </summary>
        public static Boolean AddShoppingCartItem(ShoppingCartItem ShoppingCartItem)
        {
            Boolean result = false;
            try
            {
                lock (FileLock)
                {
                    // Reloading inside the lock appends to the latest saved content rather than to
                    // an older copy.
                    XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartitems.xml"));
                    // If the root element is missing, Element returns null and Add throws; the
                    // catch turns this into false and nothing is saved.
                    doc.Element("shoppingcartitems").Add(
                        new XElement("shoppingcartitem",
                          new XAttribute("guid", ShoppingCartItem.ShoppingCartItemGuid.ToString()),
                          new XAttribute("productguid", ShoppingCartItem.ProductGuid),
                          new XAttribute("userguid", ShoppingCartItem.ShoppingCartUserGuid),
                          new XAttribute("cartguid", ShoppingCartItem.ShoppingCartGuid),
                          new XAttribute("quantity", ShoppingCartItem.Quantity)));
                    // Save rewrites the entire file, so a change saved outside FileLock between
                    // this load and this save is lost.
                    doc.Save(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartitems.xml"));
                }
                // Set only after the lock block finishes without throwing.
                result = true;
            }
            catch (Exception ex)
            {
                // A missing file, malformed XML or an I/O or access error is reported only as
                // false; the exception is not kept or rethrown.
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Rewrites cartguid, quantity, productguid and userguid on the element whose guid matches
        /// ShoppingCartItemGuid; the guid attribute itself is never changed. Returns false without
        /// saving when nothing matches.
        /// </summary>
        public static Boolean UpdateShoppingCartItem(ShoppingCartItem ShoppingCartItem)
        {
            Boolean result = false;
            try
            {
                // FileLock is static, so it orders writers within one application domain only; a
                // process outside it writing the same file is not held back.
                lock (FileLock)
                {
                    XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartitems.xml"));
                    // The explicit Guid cast throws on a missing or malformed guid attribute; if
                    // such an element comes before the match, the whole update returns false.
                    var shoppingcartitem = doc.Descendants("shoppingcartitem")
                            .Where(e => (Guid)e.Attribute("guid") == ShoppingCartItem.ShoppingCartItemGuid)
                            .FirstOrDefault();

                    if (shoppingcartitem != null)
                    {
                        // SetAttributeValue replaces an existing attribute or adds a missing one,
                        // so an element that lacked one of these attributes gains it here.
                        shoppingcartitem.SetAttributeValue("cartguid", ShoppingCartItem.ShoppingCartGuid);
                        shoppingcartitem.SetAttributeValue("quantity", ShoppingCartItem.Quantity);
                        shoppingcartitem.SetAttributeValue("productguid", ShoppingCartItem.ProductGuid);
                        shoppingcartitem.SetAttributeValue("userguid", ShoppingCartItem.ShoppingCartUserGuid);

                        // The file is saved only on a match; an unknown guid leaves it untouched.
                        doc.Save(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartitems.xml"));

                        result = true;
                    }
                }
            }
            catch (Exception ex)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Sets, rather than adds to, the quantity of the element with this item guid. The value is
        /// written as given, so zero or a negative number is stored and the line is not removed.
        /// Returns false when nothing matches or a step throws.
        /// </summary>
        public static Boolean UpdateShoppingCartItemQuantity(Guid ShoppingCartItemGuid, Int32 Quantity)
        {
            Boolean result = false;
            try
            {
                lock (FileLock)
                {
                    XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartitems.xml"));
                    var shoppingcartitem = doc.Descendants("shoppingcartitem")
                            .Where(e => (Guid)e.Attribute("guid") == ShoppingCartItemGuid)
                            .FirstOrDefault();

                    if (shoppingcartitem != null)
                    {
                        // Example: a quantity of 5 with Quantity 2 becomes 2, where
                        // CreateNewShoppingCartItem would make it 7.
                        shoppingcartitem.SetAttributeValue("quantity", Quantity);

                        doc.Save(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartitems.xml"));

                        result = true;
                    }
                }
            }
            catch (Exception ex)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Removes the first element with this item guid. Unlike the update methods it returns true
        /// when nothing matches, so true means the file was saved, not that a line was removed.
        /// </summary>
        public static Boolean DeleteShoppingCartItem(Guid ShoppingCartItemGuid)
        {
            Boolean result = false;
            try
            {
                lock (FileLock)
                {
                    XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartitems.xml"));
                    var shoppingcartitem = doc.Descendants("shoppingcartitem")
                            .Where(e => (Guid)e.Attribute("guid") == ShoppingCartItemGuid)
                            .FirstOrDefault();

                    if (shoppingcartitem != null)
                    {
                        shoppingcartitem.Remove();
                    }

                    // The save runs even when nothing matched, rewriting the file with its content
                    // unchanged.
                    doc.Save(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartitems.xml"));
                }

                result = true;
            }
            catch (Exception ex)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Removes only the first element whose productguid and userguid both match, searching all
        /// of that user's carts; if the product appears on several of the user's lines, the others
        /// stay. Returns true whenever the save succeeds.
        /// </summary>
        public static Boolean DeleteShoppingCartItem(Guid ProductGuid, Guid UserGuid)
        {
            Boolean result = false;
            try
            {
                lock (FileLock)
                {
                    XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartitems.xml"));
                    var shoppingcartitem = doc.Descendants("shoppingcartitem")
                            .Where(e => (Guid)e.Attribute("productguid") == ProductGuid && (Guid)e.Attribute("userguid") == UserGuid)
                            .FirstOrDefault();

                    if (shoppingcartitem != null)
                    {
                        shoppingcartitem.Remove();
                    }

                    doc.Save(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartitems.xml"));
                }

                result = true;
            }
            catch (Exception ex)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Reads without FileLock and returns null when no element has this guid; a missing or
        /// malformed attribute on the match, or on an element before it, throws to the caller.
        /// </summary>
        public static ShoppingCartItem LoadSingleShoppingCartItem(Guid ShoppingCartItemGuid)
        {
            XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartitems.xml"));
            var shoppingcartitem = doc.Descendants("shoppingcartitem")
                                    .Where(e => (Guid)e.Attribute("guid") == ShoppingCartItemGuid)
                                    .FirstOrDefault();

            if (shoppingcartitem != null)
            {
                return FillShoppingCartItem (shoppingcartitem);
            }
            else
            {
                return null;
            }
        }

         /// <summary>
         /// Returns the raw element still attached to its freshly loaded document, or null; changes
         /// to it reach the file only if the caller saves its Document, outside FileLock.
         /// </summary>
         public static XElement LoadSingleShoppingCartXmlItem(Guid ShoppingCartItemGuid)
        {
            XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartitems.xml"));
            return doc.Descendants("shoppingcartitem")
                                    .Where(e => (Guid)e.Attribute("guid") == ShoppingCartItemGuid)
                                    .FirstOrDefault();
        }

        /// <summary>
        /// Builds an item from the first element that matches both cart and product, or returns
        /// null when none does; CreateNewShoppingCartItem uses this to merge quantities.
        /// </summary>
        public static ShoppingCartItem LoadShoppingCartItemByShoppingCartGuidandProductGuid(Guid ShoppingCartGuid, Guid ProductGuid)
        {
            XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartitems.xml"));
            // FirstOrDefault runs the query right away, so a cast error on any element checked
            // before the match surfaces in this call.
            return doc.Descendants("shoppingcartitem")
                                    .Where(sci => (Guid)sci.Attribute("cartguid") == ShoppingCartGuid && (Guid)sci.Attribute("productguid") == ProductGuid)
                                        .Select(sci => new ShoppingCartItem()
                                        {
                                            ShoppingCartItemGuid = (Guid)sci.Attribute("guid"),
                                            ShoppingCartGuid = (Guid)sci.Attribute("cartguid"),
                                            ProductGuid = (Guid)sci.Attribute("productguid"),
                                            ShoppingCartUserGuid = (Guid)sci.Attribute("userguid"),
                                            Quantity = (Int32)sci.Attribute("quantity")
                                        })
                                    .FirstOrDefault();
        }

        /// <summary>
        /// The file is read now, but filtering and the casts run each time the caller enumerates,
        /// so bad attributes throw during enumeration and later saves are not seen.
        /// </summary>
        public static IEnumerable<ShoppingCartItem> LoadShoppingCartItemsByShoppingCartGuid(Guid ShoppingCartGuid)
        {
            XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartitems.xml"));
            return doc.Descendants("shoppingcartitem")
                                    .Where(sci => (Guid)sci.Attribute("cartguid") == ShoppingCartGuid)
                                        .Select(sci => new ShoppingCartItem()
                                        {
                                            ShoppingCartItemGuid = (Guid)sci.Attribute("guid"),
                                            ShoppingCartGuid = (Guid)sci.Attribute("cartguid"),
                                            ProductGuid = (Guid)sci.Attribute("productguid"),
                                            ShoppingCartUserGuid = (Guid)sci.Attribute("userguid"),
                                            Quantity = (Int32)sci.Attribute("quantity")
                                        });
        }

        /// <summary>
        /// Same deferred pattern filtered on userguid, so lines from all of the user's carts come
        /// back together; the remove-all methods use it to collect item guids.
        /// </summary>
        public static IEnumerable<ShoppingCartItem> LoadShoppingCartItemsByUserGuid(Guid UserGuid)
        {
            XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartitems.xml"));
            return doc.Descendants("shoppingcartitem")
                                    .Where(sci => (Guid)sci.Attribute("userguid") == UserGuid)
                                        .Select(sci => new ShoppingCartItem()
                                        {
                                            ShoppingCartItemGuid = (Guid)sci.Attribute("guid"),
                                            ProductGuid = (Guid)sci.Attribute("productguid"),
                                            ShoppingCartGuid = (Guid)sci.Attribute("cartguid"),
                                            ShoppingCartUserGuid = (Guid)sci.Attribute("userguid"),
                                            Quantity = (Int32)sci.Attribute("quantity")
                                        });
        }

        /// <summary>
        /// Returns every element in the file, across all carts and users, as a deferred sequence
        /// over this call's snapshot.
        /// </summary>
        public static IEnumerable<ShoppingCartItem> LoadShoppingCartItems()
        {
            XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartitems.xml"));
            return doc.Descendants("shoppingcartitem")
                                        .Select(sci => new ShoppingCartItem()
                                        {
                                            ShoppingCartItemGuid = (Guid)sci.Attribute("guid"),
                                            ProductGuid = (Guid)sci.Attribute("productguid"),
                                            ShoppingCartGuid = (Guid)sci.Attribute("cartguid"),
                                            ShoppingCartUserGuid = (Guid)sci.Attribute("userguid"),
                                            Quantity = (Int32)sci.Attribute("quantity")
                                        });
        }

        /// <summary>
        /// Join is an inner join on productguid, so a line whose product is absent from
        /// LoadAllProductComplete() is dropped, and a product guid listed twice there returns the
        /// line twice.
        /// </summary>
        public static IEnumerable<ShoppingCartDetailedItem> LoadShoppingCartDetailedItemsByShoppingCartGuid(Guid ShoppingCartGuid)
        {
            // LoadAllProductComplete() is called once per method call when the Join is built; the
            // join and the cart filter run only when the result is enumerated.
            XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartitems.xml"));

            // The cart filter runs after the join, so every line is matched first. Savings is
            // retail price minus price per unit, not multiplied by Quantity: retail 25 and price
            // 20 give 5, and it is negative when price exceeds retail.
            return doc.Descendants("shoppingcartitem")
                                    .Join(ProductUtilities.LoadAllProductComplete(),
                                        sci => (Guid)sci.Attribute("productguid"),
                                        p => p.ProductGuid,
                                        (sci,p) => new { sci=sci,p=p })
                                    .Where(b => (Guid)b.sci.Attribute("cartguid") == ShoppingCartGuid)
                                    .Select(b => new ShoppingCartDetailedItem() 
                                        {
                                            ShoppingCartItemGuid = (Guid)b.sci.Attribute("guid"),
                                            ShoppingCartGuid = (Guid)b.sci.Attribute("cartguid"),
                                            ProductGuid = (Guid)b.sci.Attribute("productguid"),
                                            ShoppingCartUserGuid = (Guid)b.sci.Attribute("userguid"),
                                            Quantity = (Int32)b.sci.Attribute("quantity"),

                                            ProductName = b.p.ProductName,
                                            ProductImageLocation = b.p.ProductPrimaryImageLocation,
                                            ProductSku = b.p.ProductSku,

                                            ProductPrice = b.p.ProductPrice,
                                            ProductRetailPrice = b.p.ProductRetailPrice,
                                            ProductSavingsPrice = b.p.ProductRetailPrice - b.p.ProductPrice,

                                            ProductShipTypeID = b.p.ProductShipTypeID,
                                            ProductShipEstimateID = b.p.ProductShipEstimateID,
                                            ProductTaxTypeID = b.p.ProductTaxTypeID,
                                            ProductPriceTypeID = b.p.ProductPriceTypeID,
                                            ProductStatusID = b.p.ProductStatusID,
                                            ProductTypeID = b.p.ProductTypeID,

                                            ProductPriceTypeDescription = b.p.ProductPriceTypeDescription,
                                            ProductShipEstimateDescription = b.p.ProductShipEstimateDescription,
                                            ProductShipTypeDescription = b.p.ProductShipTypeDescription,
                                            ProductStatusDescription = b.p.ProductStatusDescription,
                                            ProductTaxTypeDescription = b.p.ProductTaxTypeDescription,
                                            ProductTypeDescription = b.p.ProductTypeDescription
                                        });
        }
        /// <summary>
        /// Same join and mapping as the by-cart version but filtered on userguid, so lines from all
        /// of the user's carts are returned; lines are dropped or repeated by the same inner-join
        /// rules.
        /// </summary>
        public static IEnumerable<ShoppingCartDetailedItem> LoadShoppingCartDetailedItemsByUserGuid(Guid UserGuid)
        {
            XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartitems.xml"));

            return doc.Descendants("shoppingcartitem")
                                    .Join(ProductUtilities.LoadAllProductComplete(),
                                        sci => (Guid)sci.Attribute("productguid"),
                                        p => p.ProductGuid,
                                        (sci,p) => new { sci=sci,p=p })
                                    .Where(b => (Guid)b.sci.Attribute("userguid") == UserGuid)
                                    .Select(b => new ShoppingCartDetailedItem() 
                                        {
                                            ShoppingCartItemGuid = (Guid)b.sci.Attribute("guid"),
                                            ShoppingCartGuid = (Guid)b.sci.Attribute("cartguid"),
                                            ProductGuid = (Guid)b.sci.Attribute("productguid"),
                                            ShoppingCartUserGuid = (Guid)b.sci.Attribute("userguid"),
                                            Quantity = (Int32)b.sci.Attribute("quantity"),

                                            ProductName = b.p.ProductName,
                                            ProductImageLocation = b.p.ProductPrimaryImageLocation,
                                            ProductSku = b.p.ProductSku,

                                            ProductPrice = b.p.ProductPrice,
                                            ProductRetailPrice = b.p.ProductRetailPrice,
                                            ProductSavingsPrice = b.p.ProductRetailPrice - b.p.ProductPrice,

                                            ProductShipTypeID = b.p.ProductShipTypeID,
                                            ProductShipEstimateID = b.p.ProductShipEstimateID,
                                            ProductTaxTypeID = b.p.ProductTaxTypeID,
                                            ProductPriceTypeID = b.p.ProductPriceTypeID,
                                            ProductStatusID = b.p.ProductStatusID,
                                            ProductTypeID = b.p.ProductTypeID,

                                            ProductPriceTypeDescription = b.p.ProductPriceTypeDescription,
                                            ProductShipEstimateDescription = b.p.ProductShipEstimateDescription,
                                            ProductShipTypeDescription = b.p.ProductShipTypeDescription,
                                            ProductStatusDescription = b.p.ProductStatusDescription,
                                            ProductTaxTypeDescription = b.p.ProductTaxTypeDescription,
                                            ProductTypeDescription = b.p.ProductTypeDescription
                                        });
        }
        /// <summary>
        /// Maps directly in the join's result selector because no filter follows; lines without a
        /// product are omitted, so this can return fewer rows than LoadShoppingCartItems.
        /// </summary>
        public static IEnumerable<ShoppingCartDetailedItem> LoadShoppingCartDetailedItems()
        {
            XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartitems.xml"));

            return doc.Descendants("shoppingcartitem")
                                    .Join(ProductUtilities.LoadAllProductComplete(),
                                        sci => (Guid)sci.Attribute("productguid"),
                                        p => p.ProductGuid,
                                        (sci,p) => new ShoppingCartDetailedItem() 
                                        {
                                            ShoppingCartItemGuid = (Guid)sci.Attribute("guid"),
                                            ShoppingCartGuid = (Guid)sci.Attribute("cartguid"),
                                            ProductGuid = (Guid)sci.Attribute("productguid"),
                                            ShoppingCartUserGuid = (Guid)sci.Attribute("userguid"),
                                            Quantity = (Int32)sci.Attribute("quantity"),

                                            ProductName = p.ProductName,
                                            ProductImageLocation = p.ProductPrimaryImageLocation,
                                            ProductSku = p.ProductSku,

                                            ProductPrice = p.ProductPrice,
                                            ProductRetailPrice = p.ProductRetailPrice,
                                            ProductSavingsPrice = p.ProductRetailPrice - p.ProductPrice,

                                            ProductShipTypeID = p.ProductShipTypeID,
                                            ProductShipEstimateID = p.ProductShipEstimateID,
                                            ProductTaxTypeID = p.ProductTaxTypeID,
                                            ProductPriceTypeID = p.ProductPriceTypeID,
                                            ProductStatusID = p.ProductStatusID,
                                            ProductTypeID = p.ProductTypeID,

                                            ProductPriceTypeDescription = p.ProductPriceTypeDescription,
                                            ProductShipEstimateDescription = p.ProductShipEstimateDescription,
                                            ProductShipTypeDescription = p.ProductShipTypeDescription,
                                            ProductStatusDescription = p.ProductStatusDescription,
                                            ProductTaxTypeDescription = p.ProductTaxTypeDescription,
                                            ProductTypeDescription = p.ProductTypeDescription
                                        });
        }

        /// <summary>
        /// Removes every line of the user whose guid is in the session. Returns false without
        /// touching the file when the session has no UserGuid or when any step inside the try
        /// throws.
        /// </summary>
        public static Boolean RemoveAllShoppingCartItemsForUser()
        {
            // The session value is read after this call returns.
            ShoppingCartUserUtilities.LoadShoppingCartUserGuid();
            Boolean result = false;
            if (HttpContext.Current.Session["UserGuid"] != null)
            {
                // This cast is outside the try, so a session value that is not a Guid throws to
                // the caller instead of returning false.
                Guid UserGuid = (Guid)HttpContext.Current.Session["UserGuid"];
                try
                {
                    lock (FileLock)
                    {
                        // Two copies of the file are in play: this one is edited and saved, and a
                        // second, loaded inside LoadShoppingCartItemsByUserGuid, only supplies
                        // item guids, so removals here never disturb the loop's enumeration.
                        XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartitems.xml"));
                        var shoppingcartitems = LoadShoppingCartItemsByUserGuid(UserGuid);

                        foreach (ShoppingCartItem sci in shoppingcartitems)
                        {
                            // Each guid is searched from the root, so n matching lines mean n
                            // scans of the file; each pass removes the first element still present
                            // with that guid.
                            var shoppingcartitem = doc.Descendants("shoppingcartitem")
                                                  .Where(e => (Guid)e.Attribute("guid") == sci.ShoppingCartItemGuid)
                                                    .FirstOrDefault();

                            if (shoppingcartitem != null)
                            {
                                shoppingcartitem.Remove();
                            }

                        }
                        // One save after all removals; it runs even when the user had no lines.
                        doc.Save(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartitems.xml"));
                    }

                    // Reached only when load, removals and save all finish; the bare catch below
                    // leaves result false.
                    result = true;
                }
                catch
                {}
            }
            return result;
        }

        /// <summary>
        /// Same removal as the session-based overload, but the user guid is passed in and no
        /// session is needed; returns true whenever the save succeeds, even if there was nothing to
        /// remove.
        /// </summary>
        public static Boolean RemoveAllShoppingCartItemsForUser(Guid ShoppingCartUserGuid)
        {
            Boolean result = false;
                try
                {
                    lock (FileLock)
                    {
                        XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartitems.xml"));
                        var shoppingcartitems = LoadShoppingCartItemsByUserGuid(ShoppingCartUserGuid);

                        foreach (ShoppingCartItem sci in shoppingcartitems)
                        {
                            var shoppingcartitem = doc.Descendants("shoppingcartitem")
                                                  .Where(e => (Guid)e.Attribute("guid") == sci.ShoppingCartItemGuid)
                                                    .FirstOrDefault();

                            if (shoppingcartitem != null)
                            {
                                shoppingcartitem.Remove();
                            }

                        }
                        doc.Save(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartitems.xml"));
                    }

                    result = true;
                }
                catch
                { }
            return result;
        }

        /// <summary>
        /// Removes every line whose cartguid matches, with the same two-copy pattern: guids come
        /// from a second load of the file, elements are removed from this one, and the file is
        /// saved once.
        /// </summary>
        public static Boolean RemoveAllShoppingCartItemsInShoppingCart(Guid ShoppingCartGuid)
        {
            Boolean result = false;
                try
                {
                    lock (FileLock)
                    {
                        XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartitems.xml"));
                        // If two elements in this cart share an item guid, both are listed, and
                        // each pass removes the first one still present, so both go.
                        var shoppingcartitems = LoadShoppingCartItemsByShoppingCartGuid(ShoppingCartGuid);

                        foreach (ShoppingCartItem sci in shoppingcartitems)
                        {
                            var shoppingcartitem = doc.Descendants("shoppingcartitem")
                                                  .Where(e => (Guid)e.Attribute("guid") == sci.ShoppingCartItemGuid)
                                                    .FirstOrDefault();

                            if (shoppingcartitem != null)
                            {
                                shoppingcartitem.Remove();
                            }

                        }
                        doc.Save(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartitems.xml"));
                    }

                    result = true;
                }
                catch
                { }
            return result;
        }

        /// <summary>
        /// Maps the five attributes of one element to a ShoppingCartItem; the explicit casts throw
        /// on a missing or unparseable attribute, and LoadSingleShoppingCartItem does not catch
        /// this.
        /// </summary>
        private static ShoppingCartItem FillShoppingCartItem (XElement CartItem)
        {
            return new ShoppingCartItem()
            {
                ProductGuid = (Guid)CartItem.Attribute("productguid"),
                ShoppingCartGuid = (Guid)CartItem.Attribute("cartguid"),
                ShoppingCartItemGuid = (Guid)CartItem.Attribute("guid"),
                ShoppingCartUserGuid = (Guid)CartItem.Attribute("userguid"),
                Quantity = (Int32)CartItem.Attribute("quantity")
            };
        }

        /// <summary>
        /// Counts lines, not units: a cart with two elements of quantity 3 and 1 returns 2, not 4.
        /// It reads without FileLock.
        /// </summary>
        public static Int32 GetShoppingCartItemCount(Guid ShoppingCartGuid)
        {
            Int32 result = 0;
            XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartitems.xml"));

            // Only the guid is projected because only the number of matches is used; a failing
            // cartguid or guid cast throws when Count enumerates below.
            var shoppingcartitems = doc.Descendants("shoppingcartitem")
                                   .Where(sci => (Guid)sci.Attribute("cartguid") == ShoppingCartGuid)
                                   .Select(sci => new ShoppingCartItem()
                                   {
                                       ShoppingCartItemGuid = (Guid)sci.Attribute("guid")
                                   });

            if (shoppingcartitems != null)
                result = shoppingcartitems.Count();

            return result;
        }
    }
}
