using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Web;
using System.Security.Principal;
using PelraTor;

namespace Branodex.ShoppingCart
{
    /// <summary>
    /// Static helpers that keep carts as shoppingcart elements under the shoppingcarts root of
    /// App_Data/shoppingcarts.xml, loading and saving the whole file on each call.
    /// </summary>
    public class ShoppingCartUtilities
    {
        // Held by each write to shoppingcarts.xml from its load to its save.
        private static readonly object FileLock = new object();

        // Add a new shopping cart record.
        public static bool AddShoppingCart(ShoppingCart ShoppingCart)
        {
            bool success = false;

            try
            {
                // The file is read, changed in memory and written back whole: one request at a
                // time, so that none saves a copy missing another's cart.
                lock (FileLock)
                {
                    XDocument xd = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcarts.xml"));
                    // The root element must be named shoppingcarts; if it is missing, Element returns
                    // null and the Add throws, which the catch turns into false.
                    xd.Element("shoppingcarts").Add(new XElement("shoppingcart",
                            new XAttribute("guid", ShoppingCart.ShoppingCartGuid),
                            new XAttribute("userguid", ShoppingCart.ShoppingCartUserGuid),
                            new XAttribute("completed", ShoppingCart.ShoppingCartOrderCompleted),
                            new XElement("datecreated", ShoppingCart.ShoppingCartDateCreated),
                            new XElement("datemodified", ShoppingCart.ShoppingCartDateModified)));
                    xd.Save(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcarts.xml"));
                }
                success = true;
            }
            catch (Exception)
            {
                // Any failure, from a missing file to a locked write, is reported only as false
                // with the exception dropped.
                success = false;
            }

            return success;
        }

        // Create a new shopping cart;
        public static ShoppingCart CreateNewShoppingCart(Guid ShoppingCartUserGuid)
        {
            // Create a new ShoppingCart object.
            ShoppingCart ShoppingCart = new ShoppingCart();
            // DateTime.Now is read twice, so created and modified can differ by a few ticks; they
            // are local server times, not UTC.
            ShoppingCart.ShoppingCartDateCreated = DateTime.Now;
            ShoppingCart.ShoppingCartDateModified = DateTime.Now;
            ShoppingCart.ShoppingCartGuid = System.Guid.NewGuid();
            ShoppingCart.ShoppingCartOrderCompleted = false;
            ShoppingCart.ShoppingCartUserGuid = ShoppingCartUserGuid;

            // Null when the cart was not written to the file.
            return AddShoppingCart(ShoppingCart) ? ShoppingCart : null;
        }

        // Create a new shopping cart;
        public static ShoppingCartDetailed CreateNewDetailedShoppingCart(Guid ShoppingCartUserGuid)
        {
            // Create a new ShoppingCart object.
            ShoppingCart ShoppingCart = new ShoppingCart();
            ShoppingCart.ShoppingCartDateCreated = DateTime.Now;
            ShoppingCart.ShoppingCartDateModified = DateTime.Now;
            ShoppingCart.ShoppingCartGuid = System.Guid.NewGuid();
            ShoppingCart.ShoppingCartOrderCompleted = false;
            ShoppingCart.ShoppingCartUserGuid = ShoppingCartUserGuid;

            // As in CreateNewShoppingCart, a failed save yields null; the detailed copy gets no
            // items and its ShoppingCartItems stays null.
            if (!AddShoppingCart(ShoppingCart))
            {
                return null;
            }

            ShoppingCartDetailed ShoppingCartDetailed = new ShoppingCartDetailed();
            ShoppingCartDetailed.ShoppingCartDateCreated = ShoppingCart.ShoppingCartDateCreated;
            ShoppingCartDetailed.ShoppingCartDateModified = ShoppingCart.ShoppingCartDateModified;
            ShoppingCartDetailed.ShoppingCartGuid = ShoppingCart.ShoppingCartGuid;
            ShoppingCartDetailed.ShoppingCartOrderCompleted = ShoppingCart.ShoppingCartOrderCompleted;
            ShoppingCartDetailed.ShoppingCartUserGuid = ShoppingCart.ShoppingCartUserGuid;

            return ShoppingCartDetailed;
        }

        // Create a new shopping cart;
        public static Guid CreateShoppingCart(Guid ShoppingCartUserGuid)
        {
            // Create a new ShoppingCart object.
            ShoppingCart ShoppingCart = new ShoppingCart();
            ShoppingCart.ShoppingCartDateCreated = DateTime.Now;
            ShoppingCart.ShoppingCartDateModified = DateTime.Now;
            ShoppingCart.ShoppingCartGuid = System.Guid.NewGuid();
            ShoppingCart.ShoppingCartOrderCompleted = false;
            ShoppingCart.ShoppingCartUserGuid = ShoppingCartUserGuid;

            // The new cart guid, or Guid.Empty (no cart) when the save failed.
            return AddShoppingCart(ShoppingCart) ? ShoppingCart.ShoppingCartGuid : new Guid();
        }

        // Retrieve a cart item count
        public static int GetCartItemCount()
        {
            // Items are counted by user guid, not cart guid, so this counts line entries, not the
            // sum of their quantities.
            return ShoppingCartItemUtilities.LoadShoppingCartItemsByUserGuid(GetCurrentUserGuid()).Count();
        }

        // Retrieve a cart item count
        public static int GetCartItemCount(Guid UserGuid)
        {
            return ShoppingCartItemUtilities.LoadShoppingCartItemsByUserGuid(UserGuid).Count();
        }

        // Retrieve the cart subtotal for the current user
        public static decimal GetCartSubtotal()
        {
            decimal TotalDecimal = 0;

            IEnumerable<ShoppingCartItem> ShoppingCartItems = ShoppingCartItemUtilities.LoadShoppingCartItemsByUserGuid(GetCurrentUserGuid());

            foreach (ShoppingCartItem ShoppingCartItem in ShoppingCartItems)
            {
                // The product is loaded once per cart line; if LoadSingleProduct returns null for
                // a removed product, the next line throws.
                Product P = ProductUtilities.LoadSingleProduct(ShoppingCartItem.ProductGuid);
                // Each line adds price times quantity, e.g. a price of 12.50 with quantity 3 adds
                // 37.50.
                TotalDecimal = TotalDecimal + (P.ProductPrice * ShoppingCartItem.Quantity);
            }

            return TotalDecimal;
        }

        // Retrieve the cart subtotal for a specific user
        public static decimal GetCartSubtotal(Guid UserGuid)
        {
            decimal TotalDecimal = 0;

            IEnumerable<ShoppingCartItem> ShoppingCartItems = ShoppingCartItemUtilities.LoadShoppingCartItemsByUserGuid(UserGuid);

            foreach (ShoppingCartItem ShoppingCartItem in ShoppingCartItems)
            {
                Product P = ProductUtilities.LoadSingleProduct(ShoppingCartItem.ProductGuid);
                TotalDecimal = TotalDecimal + (P.ProductPrice * ShoppingCartItem.Quantity);
            }

            return TotalDecimal;
        }

        // Retrieve the cart total for the current user
        public static decimal GetCartTotal()
        {
            return GetCartTotal(GetCurrentUserGuid());

        }

        // Retrieve the cart total for a specific user
        public static decimal GetCartTotal(Guid UserGuid)
        {
            // The subtotal plus each line's ship price times its quantity; no tax rate is kept.
            decimal TotalDecimal = GetCartSubtotal(UserGuid);

            foreach (ShoppingCartItem ShoppingCartItem in ShoppingCartItemUtilities.LoadShoppingCartItemsByUserGuid(UserGuid))
            {
                Product P = ProductUtilities.LoadSingleProduct(ShoppingCartItem.ProductGuid);
                TotalDecimal = TotalDecimal + (P.ProductShipPrice * ShoppingCartItem.Quantity);
            }

            return TotalDecimal;

        }

        // Retrieve the current user.
        public static Guid GetCurrentUserGuid()
        {
            Guid UserGuid;
            UserGuid = new Guid();

            // A guid already in the session is reused, so one visitor keeps one user guid for the
            // life of the session.
            if (HttpContext.Current.Session["UserGuid"] != null)
            {
                // Get the user guid.
                UserGuid = (Guid)HttpContext.Current.Session["UserGuid"];

            }
            else
            {
                // For non authenticated users:
                // Create new User
                ShoppingCartUserUtilities.LoadShoppingCartUserGuid();
                // Get the user guid.
                UserGuid = (Guid)HttpContext.Current.Session["UserGuid"];
            }

            // If the session still holds no UserGuid after LoadShoppingCartUserGuid, the unboxing
            // cast above throws rather than returning an empty guid.
            return UserGuid;
        }

        // Store reusable loading of methods
        public static ShoppingCart FillShoppingCart(XElement ShoppingCartXElement)
        {
            ShoppingCart ShoppingCart = new ShoppingCart();
            // The explicit XElement and XAttribute casts throw if an element or attribute is
            // absent or unparsable, so every cart record needs all five values.
            ShoppingCart.ShoppingCartDateCreated = (DateTime)ShoppingCartXElement.Element("datecreated");
            ShoppingCart.ShoppingCartDateModified = (DateTime)ShoppingCartXElement.Element("datemodified");
            ShoppingCart.ShoppingCartGuid = (Guid)ShoppingCartXElement.Attribute("guid");
            ShoppingCart.ShoppingCartOrderCompleted = (bool)ShoppingCartXElement.Attribute("completed");
            ShoppingCart.ShoppingCartUserGuid = (Guid)ShoppingCartXElement.Attribute("userguid");
            // The items are looked up by cart guid here, while the count and subtotal methods look
            // them up by user guid.
            ShoppingCart.ShoppingCartItems = ShoppingCartItemUtilities.LoadShoppingCartItemsByShoppingCartGuid(ShoppingCart.ShoppingCartGuid);

            return ShoppingCart;
        }

        // Store reusable loading of methods
        public static ShoppingCartDetailed FillShoppingCartDetailed(XElement ShoppingCartXElement)
        {
            ShoppingCartDetailed ShoppingCart = new ShoppingCartDetailed();
            ShoppingCart.ShoppingCartDateCreated = (DateTime)ShoppingCartXElement.Element("datecreated");
            ShoppingCart.ShoppingCartDateModified = (DateTime)ShoppingCartXElement.Element("datemodified");
            ShoppingCart.ShoppingCartGuid = (Guid)ShoppingCartXElement.Attribute("guid");
            ShoppingCart.ShoppingCartOrderCompleted = (bool)ShoppingCartXElement.Attribute("completed");
            ShoppingCart.ShoppingCartUserGuid = (Guid)ShoppingCartXElement.Attribute("userguid");
            ShoppingCart.ShoppingCartItems = ShoppingCartItemUtilities.LoadShoppingCartDetailedItemsByShoppingCartGuid(ShoppingCart.ShoppingCartGuid);

            return ShoppingCart;
        }

        // Load a shopping cart detail by the shopping cart guid
        public static ShoppingCart LoadShoppingCart(Guid ShoppingCartGuid)
        {
            // Retrieve the ShoppingCarts XML.
            XDocument xd = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcarts.xml"));

            // Each cart element must have a guid attribute, since the cast throws on a missing or
            // malformed one while scanning.
            XElement ShoppingCart = xd.Descendants("shoppingcart").Where(e => (Guid)e.Attribute("guid") == ShoppingCartGuid).FirstOrDefault();

            if (ShoppingCart != null)
            {
                return FillShoppingCart(ShoppingCart);
            }
            else
            {
                    // A missing cart yields null here, unlike the lookup by user guid, which
                    // creates one.
                    return null;
            }
        }

        // Load shopping cart details by shopping cart user guid
        public static ShoppingCart LoadShoppingCartByShoppingCartUserGuid(Guid ShoppingCartUserGuid)
        {
            // Retrieve the XML.
            XDocument xd = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcarts.xml"));

            // Only the first cart for the user is taken, whether or not its order is completed;
            // any later carts for the same user are never returned.
            XElement ShoppingCart = xd.Descendants("shoppingcart").Where(e => (Guid)e.Attribute("userguid") == ShoppingCartUserGuid).FirstOrDefault();

            // Fill the shopping cart.
            if (ShoppingCart != null)
            {
                return FillShoppingCart(ShoppingCart);
            }
            else
            {
                // Create a shopping cart for the user.
                return CreateNewShoppingCart(ShoppingCartUserGuid);
            }
        }

        // Load a shopping cart detail by the shopping cart guid
        public static ShoppingCartDetailed LoadShoppingCartDetailed(Guid ShoppingCartGuid)
        {
            // Retrieve the ShoppingCarts XML.
            XDocument xd = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcarts.xml"));

            XElement ShoppingCart = xd.Descendants("shoppingcart").Where(e => (Guid)e.Attribute("guid") == ShoppingCartGuid).FirstOrDefault();

            if (ShoppingCart != null)
            {
                return FillShoppingCartDetailed(ShoppingCart);
            }
            else
            {
                return null;
            }
        }

        // Load shopping cart details by shopping cart user guid
        public static ShoppingCartDetailed LoadShoppingCartDetailedByShoppingCartUserGuid(Guid ShoppingCartUserGuid)
        {
            // Retrieve the XML.
            XDocument xd = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcarts.xml"));

            XElement ShoppingCart = xd.Descendants("shoppingcart").Where(e => (Guid)e.Attribute("userguid") == ShoppingCartUserGuid).FirstOrDefault();


            if (ShoppingCart != null)
            {
                return FillShoppingCartDetailed(ShoppingCart);
            }
            else
            {
                // Like the non-detailed lookup, a user with no cart gets a new one written to the
                // file.
                return CreateNewDetailedShoppingCart(ShoppingCartUserGuid);
            }
        }

        // Load a shopping cart guid by the shopping cart user guid
        public static Guid LoadShoppingCartGuidByUserGuid(Guid ShoppingCartUserGuid)
        {
            // Retrieve the ShoppingCarts XML.
            XDocument xd = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcarts.xml"));

            XElement ShoppingCart = xd.Descendants("shoppingcart").Where(e => (Guid)e.Attribute("userguid") == ShoppingCartUserGuid).FirstOrDefault();


            if (ShoppingCart != null)
            {
                // Return guid.
                return (Guid)ShoppingCart.Attribute("guid");
            }

            else
            {
                // Guid.Empty stands for no cart; callers compare against new Guid() to detect it.
                return new Guid();
            }
        }

        // Load a shopping cart guid (create one, if necessary)
        public static Guid LoadShoppingCartGuid(Guid ShoppingCartUserGuid)
        {

            // The file is searched twice when a cart exists; a cart added by another request
            // between the two reads would still be found.
            if (LoadShoppingCartGuidByUserGuid(ShoppingCartUserGuid) != new Guid())
            {
                return LoadShoppingCartGuidByUserGuid(ShoppingCartUserGuid);
            }
            else
            {
                // Only reached when the user has no cart, so each user should end up with at most
                // one cart made through this path.
                return CreateShoppingCart(ShoppingCartUserGuid);
            }


        }
    }
}
