/*
 * Tests the shopping cart utilities from inside a Site. A Site is a temporary copy of the web site
 * hosted as an ASP.NET application domain, where each Run is one request with a new session and
 * the cookie jar carried over from earlier requests. The tests cover how the cart user and buyer
 * guids are issued and found again through the joopkcart cookie, cart lines and totals, records
 * written by concurrent requests to the App_Data XML files, credit card types, orders and
 * completed orders. Lambdas handed to Run cross into the site's domain and must capture nothing,
 * so each request returns its values and the checks compare them outside.
 */
using System;
using System.Linq;
using System.Web;
using System.Xml.Linq;
using Branodex.ShoppingCart;
using PelraTor;
using Xunit;

namespace Branodex.Tests
{
    public class ShoppingCartTests
    {
        // Lamp: price 10.50, ship 2; desk: price 100, ship 15. Three lamps and two desks make a
        // subtotal of 231.50 and a total of 231.50 + 6 + 30.
        private const decimal Subtotal = 231.50m;
        /// <summary>
        /// Subtotal is 3 × 10.50 + 2 × 100 = 31.50 + 200 = 231.50. Shipping is 3 × 2 + 2 × 15 = 36,
        /// the ShoppingCartOrderShippingTotal used in the order test, so the total is 267.50.
        /// </summary>
        private const decimal Total = 267.50m;

        /// <summary>A catalogue built with the project's own Add methods (called inside a request).</summary>
        private static void AddCatalogue()
        {
            // Runs only inside a request, because the utilities write to the site copy's App_Data.
            // Type 1 matches the ProductTypeID given to every product, and its description "Goods"
            // is what the detailed cart line reports as ProductTypeDescription.
            Assert.True(ProductTypeUtilities.AddProductType(new ProductType { ProductTypeID = 1, ProductTypeName = "GOODS", ProductTypeDescription = "Goods" }));
            AddProduct(1, "Lamp", 10.50m, 2m);
            AddProduct(2, "Desk", 100m, 15m);
        }

        /// <summary>
        /// Retail price is price + 5, so a detailed line shows a savings price of 5. The image path
        /// "/images/{id}.jpg" is what the detailed line for product 1 expects as
        /// ProductImageLocation.
        /// </summary>
        private static void AddProduct(int id, string name, decimal price, decimal ship)
        {
            var p = new Product
            {
                ProductGuid = Guid.NewGuid(), ProductID = id, ProductName = name, ProductSku = "SKU" + id, ProductUrl = name,
                ProductPrice = price, ProductRetailPrice = price + 5, ProductShipPrice = ship, ProductAllowSale = true,
                ProductStatusID = 1, ProductTypeID = 1, ProductTaxTypeID = 1, ProductPriceTypeID = 1, ProductShipTypeID = 1, ProductShipEstimateID = 0
            };
            Assert.True(ProductUtilities.AddProduct(p));
            // The image is active and primary, and it is the one the detailed cart line reports.
            Assert.True(ProductImageUtilities.AddProductImage(new ProductImage
            {
                ProductGuid = p.ProductGuid, ProductImageLocation = "/images/" + id + ".jpg", ProductImageCaption = "", ProductImageAlternateText = "",
                ProductImageActive = true, ProductImagePrimary = true
            }));
        }

        /// <summary>
        /// The joopkcart cookies this response sets. The host carries only the first of several
        /// same-named cookies where a browser keeps the last, so tests check there is just one.
        /// Read by index: reading Response.Cookies by name adds an empty cookie of that name.
        /// </summary>
        private static HttpCookie[] CartCookiesSet()
        {
            HttpCookieCollection set = HttpContext.Current.Response.Cookies;
            // Gives an empty array when the response set no joopkcart cookie. The second visit of
            // the buyer-cookie test relies on this to show that nothing was re-issued.
            return Enumerable.Range(0, set.Count).Select(i => set[i]).Where(c => c.Name == "joopkcart").ToArray();
        }

        [Fact]
        public void FirstVisitIssuesTheCartUserAndTheCookieFindsItAgain()
        {
            // Each test gets its own site copy, so App_Data records and cookies never leak between
            // tests. Dispose deletes the copy.
            using (var site = new Site())
            {
                // This first request sends no cookie. The test expects GetCurrentUserGuid to issue
                // a user, store it in the session under "UserGuid", and put it in the cartuserguid
                // subkey of one joopkcart cookie.
                Guid user = site.Run(() =>
                {
                    Guid u = ShoppingCartUtilities.GetCurrentUserGuid();
                    Assert.Equal(u, (Guid)HttpContext.Current.Session["UserGuid"]);
                    Assert.Equal(u.ToString(), CartCookiesSet().Single()["cartuserguid"]);
                    return u;
                });
                Assert.NotEqual(Guid.Empty, user);
                // Every request gets a new session, so this request can find the same user only
                // through the cookie carried from the first response.
                Assert.Equal(user, site.Run(() => ShoppingCartUtilities.GetCurrentUserGuid()));
                // A cookie whose user guid is not a GUID is issued afresh.
                site.Cookies = "joopkcart=cartuserguid=not-a-guid&buyerguid=not-a-guid";
                Guid reissued = site.Run(() =>
                {
                    // The buyer lookup runs before GetCurrentUserGuid, so the malformed buyerguid
                    // is met as well. The test requires a non-empty user afterwards, and the next
                    // request, carrying this response's cookie, must find that same user.
                    ShoppingCartBuyerUtilities.LoadShoppingCartBuyerInfoFromCookie();
                    return ShoppingCartUtilities.GetCurrentUserGuid();
                });
                Assert.NotEqual(Guid.Empty, reissued);
                Assert.Equal(reissued, site.Run(() => ShoppingCartUtilities.GetCurrentUserGuid()));
            }
        }

        [Fact]
        public void CartCountsSubtotalTotalAndDetailedItemsOverTwoSessions()
        {
            using (var site = new Site())
            {
                // The catalogue is written in its own request. It stays in App_Data for the later
                // requests on this site copy.
                site.Run(() => AddCatalogue());
                Guid cart = site.Run(() =>
                {
                    Guid u = ShoppingCartUtilities.GetCurrentUserGuid();
                    // Gives the user's cart guid. The cart-lookup test shows a repeat call returns
                    // the same cart.
                    Guid c = ShoppingCartUtilities.LoadShoppingCartGuid(u);
                    Guid lamp = ProductUtilities.LoadSingleProduct(1).ProductGuid, desk = ProductUtilities.LoadSingleProduct(2).ProductGuid;
                    ShoppingCartItemUtilities.CreateNewShoppingCartItem(c, u, lamp, 1);
                    ShoppingCartItemUtilities.CreateNewShoppingCartItem(c, u, desk, 2);
                    // Adding the lamp again merges into its existing line, giving a quantity of 1
                    // + 2 = 3. That is why the item count is 2 lines, not 3 adds or 5 units.
                    ShoppingCartItemUtilities.CreateNewShoppingCartItem(c, u, lamp, 2);
                    // The parameterless overloads work on the current user taken from the session
                    // or the cookie.
                    Assert.Equal(2, ShoppingCartUtilities.GetCartItemCount());
                    Assert.Equal(Subtotal, ShoppingCartUtilities.GetCartSubtotal());
                    Assert.Equal(Total, ShoppingCartUtilities.GetCartTotal());
                    var detailed = ShoppingCartUtilities.LoadShoppingCartDetailedByShoppingCartUserGuid(u);
                    Assert.Equal(c, detailed.ShoppingCartGuid);
                    ShoppingCartDetailedItem line = detailed.ShoppingCartItems.Single(i => i.ProductGuid == lamp);
                    // A savings price of 5 is the retail price 15.50 minus the price 10.50. Status
                    // 1 and type 1 come back as their descriptions.
                    Assert.Equal(new object[] { 3, "Lamp", "/images/1.jpg", 10.50m, 5m, "ACTIVE", "Goods" },
                        new object[] { line.Quantity, line.ProductName, line.ProductImageLocation, line.ProductPrice, line.ProductSavingsPrice, line.ProductStatusDescription, line.ProductTypeDescription });
                    Assert.Equal(2, detailed.ShoppingCartItems.Count());
                    return c;
                });
                // The next session, with the cookie only, finds the same user, cart and totals.
                Guid again = site.Run(() =>
                {
                    // A new session: the totals are recomputed for the user found through the
                    // carried cookie.
                    Assert.Equal(Total, ShoppingCartUtilities.GetCartTotal());
                    Assert.Equal(Subtotal, ShoppingCartUtilities.GetCartSubtotal());
                    return ShoppingCartUtilities.LoadShoppingCartByShoppingCartUserGuid(ShoppingCartUtilities.GetCurrentUserGuid()).ShoppingCartGuid;
                });
                Assert.Equal(cart, again);
                // Exactly one cart record exists, so the second session reused the cart and did
                // not create another.
                Assert.Single(XDocument.Parse(site.AppData("shoppingcarts.xml")).Root.Elements());
            }
        }

        [Fact]
        public void CartRecordsWrittenAtOnceAreAllKept()
        {
            using (var site = new Site())
            {
                // Eight requests, the first alone and then seven on separate threads, each running
                // the loop ten times.
                site.RunAtOnce(8, () =>
                {
                    // The fixed guids are built inside the lambda because it may capture nothing
                    // from the test.
                    Guid cart = new Guid("11111111-1111-1111-1111-111111111111"), shared = new Guid("22222222-2222-2222-2222-222222222222");
                    for (int i = 0; i < 10; i++)
                    {
                        // 8 requests × 10 iterations = 80 carts, and the same count holds for
                        // buyers, orders and completed orders.
                        ShoppingCartUtilities.CreateShoppingCart(Guid.NewGuid());
                        // A new product each time makes a separate line, 80 in all.
                        ShoppingCartItemUtilities.CreateNewShoppingCartItem(cart, Guid.NewGuid(), Guid.NewGuid(), 1);
                        // The shared product always goes into the same cart. The test expects
                        // these adds to merge into one line even though each passes a new user
                        // guid, giving 80 + 1 = 81 lines.
                        ShoppingCartItemUtilities.CreateNewShoppingCartItem(cart, Guid.NewGuid(), shared, 1);
                        ShoppingCartBuyerUtilities.AddShoppingCartBuyer(new ShoppingCartBuyer { ShoppingCartBuyerGuid = Guid.NewGuid() });
                        ShoppingCartOrderUtilities.AddShoppingCartOrder(new ShoppingCartOrder { ShoppingCartOrderGuid = Guid.NewGuid() });
                        ShoppingCartOrderCompleteUtilities.AddShoppingCartOrderComplete(new ShoppingCartOrderComplete { ShoppingCartOrderCompleteGuid = Guid.NewGuid() });
                    }
                });
                Func<string, int> count = file => XDocument.Parse(site.AppData(file)).Root.Elements().Count();
                // A record lost when two requests rewrite the same file at once would lower one of
                // these counts.
                Assert.Equal(new[] { 80, 81, 80, 80, 80 }, new[] { "shoppingcarts.xml", "shoppingcartitems.xml", "shoppingcartbuyers.xml", "shoppingcartorders.xml", "shoppingcartordercomplete.xml" }.Select(count));
                // The merged line's quantity is 8 × 10 × 1 = 80, read as the string value of the
                // quantity attribute.
                Assert.Equal("80", XDocument.Parse(site.AppData("shoppingcartitems.xml")).Root.Elements()
                    .Single(l => (string)l.Attribute("productguid") == "22222222-2222-2222-2222-222222222222").Attribute("quantity").Value);
            }
        }

        [Fact]
        public void CartNotWrittenIsNotHandedBack()
        {
            using (var site = new Site())
            {
                // The cart file is removed before any request, so a cart cannot be stored.
                System.IO.File.Delete(System.IO.Path.Combine(site.Root, "App_Data", "shoppingcarts.xml"));
                site.Run(() =>
                {
                    // The test expects each create method to report the unstored cart, with
                    // Guid.Empty from this one and null from the next two, instead of handing back
                    // a cart that was never written.
                    Assert.Equal(Guid.Empty, ShoppingCartUtilities.CreateShoppingCart(Guid.NewGuid()));
                    Assert.Null(ShoppingCartUtilities.CreateNewShoppingCart(Guid.NewGuid()));
                    Assert.Null(ShoppingCartUtilities.CreateNewDetailedShoppingCart(Guid.NewGuid()));
                });
            }
        }

        [Fact]
        public void CartItemGuidFindsUpdatesAndDeletesTheStoredLine()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    Guid u = ShoppingCartUtilities.GetCurrentUserGuid();
                    Guid c = ShoppingCartUtilities.LoadShoppingCartGuid(u);
                    Guid product = Guid.NewGuid();
                    // The item object returned carries the guid by which the stored line is later
                    // found.
                    Guid item = ShoppingCartItemUtilities.CreateNewShoppingCartItem(c, u, product, 2).ShoppingCartItemGuid;
                    Assert.Equal(2, ShoppingCartItemUtilities.LoadSingleShoppingCartItem(item).Quantity);
                    // Adding the product again adds to the same line.
                    Assert.Equal(item, ShoppingCartItemUtilities.CreateNewShoppingCartItem(c, u, product, 3).ShoppingCartItemGuid);
                    // Sets the quantity to 7 rather than adding to the 5 the line holds after the
                    // merge.
                    Assert.True(ShoppingCartItemUtilities.UpdateShoppingCartItemQuantity(item, 7));
                    Assert.Equal(7, ShoppingCartItemUtilities.LoadShoppingCartItemByShoppingCartGuidandProductGuid(c, product).Quantity);
                    Assert.True(ShoppingCartItemUtilities.DeleteShoppingCartItem(item));
                    Assert.Null(ShoppingCartItemUtilities.LoadSingleShoppingCartItem(item));
                    // After the delete the cart counts no items.
                    Assert.Equal(0, ShoppingCartItemUtilities.GetShoppingCartItemCount(c));
                });
            }
        }

        [Fact]
        public void BuyerIsSavedAndFoundAgainFromTheCookie()
        {
            using (var site = new Site())
            {
                Guid buyer = site.Run(() =>
                {
                    Guid u = ShoppingCartUtilities.GetCurrentUserGuid();
                    // Creates and stores a buyer for the user. The cookie checks below show that
                    // its guid also goes into the joopkcart cookie.
                    ShoppingCartBuyer b = ShoppingCartBuyerUtilities.CreateEmptyBuyer(u);
                    b.ShoppingCartBuyerBillLastName = "Smith";
                    b.ShoppingCartBuyerShipCity = "Leeds";
                    // Persists the changed name and city, which the next request reads back.
                    Assert.True(ShoppingCartBuyerUtilities.UpdateShoppingCartBuyer(b));
                    // One joopkcart keeps both the user's and the buyer's guid.
                    HttpCookie cookie = CartCookiesSet().Single();
                    Assert.Equal(u.ToString(), cookie["cartuserguid"]);
                    Assert.Equal(b.ShoppingCartBuyerGuid.ToString(), cookie["buyerguid"]);
                    return b.ShoppingCartBuyerGuid;
                });
                Guid[] found = site.Run(() =>
                {
                    Guid u = ShoppingCartUtilities.GetCurrentUserGuid();
                    // In the new session the buyer guid comes from the cookie, and
                    // LoadShoppingCartBuyerInfoFromCookie puts it in the session under
                    // "BuyerGuid".
                    Guid fromCookie = ShoppingCartBuyerUtilities.GetBuyerGuidFromCookie();
                    ShoppingCartBuyerUtilities.LoadShoppingCartBuyerInfoFromCookie();
                    ShoppingCartBuyer b = ShoppingCartBuyerUtilities.LoadShoppingCartBuyer((Guid)HttpContext.Current.Session["BuyerGuid"]);
                    Assert.Equal(new[] { "Smith", "Leeds" }, new[] { b.ShoppingCartBuyerBillLastName, b.ShoppingCartBuyerShipCity });
                    // The stored buyer keeps the cart user it was created for.
                    Assert.Equal(u, b.ShoppingCartBuyerUserGuid);
                    return new[] { fromCookie, b.ShoppingCartBuyerGuid };
                });
                Assert.Equal(new[] { buyer, buyer }, found);
            }
        }

        [Fact]
        public void CreditCardTypesAreListedChangedAndDeleted()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    Guid visa = Guid.NewGuid(), amex = Guid.NewGuid();
                    Assert.True(ShoppingCartCreditCardTypeUtilities.AddShoppingCartCreditCardType(new ShoppingCartCreditCardTypes { ShoppingCartCreditCardTypeGuid = visa, ShoppingCartCreditCardTypeDescription = "Visa" }));
                    Assert.True(ShoppingCartCreditCardTypeUtilities.AddShoppingCartCreditCardType(new ShoppingCartCreditCardTypes { ShoppingCartCreditCardTypeGuid = amex, ShoppingCartCreditCardTypeDescription = "Amex" }));
                    // Listed sorted by description: Amex comes first even though it was added
                    // second.
                    Assert.Equal(new[] { "Amex", "Visa" }, ShoppingCartCreditCardTypeUtilities.LoadAllShoppingCartCreditCardTypes().Select(t => t.ShoppingCartCreditCardTypeDescription));
                    Assert.True(ShoppingCartCreditCardTypeUtilities.UpdateShoppingCartCreditCardTypes(new ShoppingCartCreditCardTypes { ShoppingCartCreditCardTypeGuid = visa, ShoppingCartCreditCardTypeDescription = "Visa Debit" }));
                    Assert.Equal("Visa Debit", ShoppingCartCreditCardTypeUtilities.GetShoppingCartCreditCardTypes(visa));
                    // Deletes take the guid in string form.
                    Assert.True(ShoppingCartCreditCardTypeUtilities.DeleteShoppingCartCreditCardTypes(amex.ToString()));
                    // A missing card type loads as an object with Guid.Empty, not as null.
                    Assert.Equal(Guid.Empty, ShoppingCartCreditCardTypeUtilities.LoadShoppingCartCreditCardTypes(amex).ShoppingCartCreditCardTypeGuid);
                    Assert.Equal(visa, ShoppingCartCreditCardTypeUtilities.LoadShoppingCartCreditCardTypes(visa).ShoppingCartCreditCardTypeGuid);
                });
            }
        }

        [Fact]
        public void OrderIsPlacedItsStatusAndPaymentChangedAndDeleted()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    Guid g = Guid.NewGuid();
                    // The card number is 16 digits and the CVV is 123, to show how they come back
                    // after storage.
                    Assert.True(ShoppingCartOrderUtilities.AddShoppingCartOrder(new ShoppingCartOrder
                    {
                        ShoppingCartOrderGuid = g, CartGuid = Guid.NewGuid(), ShoppingCartBuyerGuid = Guid.NewGuid(), ShoppingCartOrderCardTypeGuid = Guid.NewGuid(),
                        ShoppingCartOrderNameOnCard = "J Smith", ShoppingCartOrderCardNumber = "4111111111111111", ShoppingCartOrderExpirationMonth = 12,
                        ShoppingCartOrderExpirationYear = 2030, ShoppingCartOrderCVV = 123, ShoppingCartOrderSubTotal = Subtotal, ShoppingCartOrderShippingTotal = 36m,
                        ShoppingCartOrderTotal = Total, ShoppingCartOrderTotalItems = 2, ShoppingCartOrderDate = DateTime.Now, ShoppingCartOrderPaymentDate = DateTime.Now,
                        ShoppingCartOrderPaymentTypeID = ShoppingCartOrderPaymentType.CreditCard, ShoppingCartOrderStatusID = ShoppingCartOrderStatus.Pending,
                        ShoppingCartOrderPaymentStatusID = ShoppingCartOrderPaymentStatus.Unpaid
                    }));
                    // Each of these updates changes one field of the order found by its guid.
                    Assert.True(ShoppingCartOrderUtilities.UpdateShoppingCartOrderStatus(g, ShoppingCartOrderStatus.Shipped));
                    Assert.True(ShoppingCartOrderUtilities.UpdateShoppingCartOrderPaymentStatus(g, ShoppingCartOrderPaymentStatus.Paid));
                    Assert.True(ShoppingCartOrderUtilities.UpdateShoppingCartOrderPaymentType(g, ShoppingCartOrderPaymentType.Paypal));
                    ShoppingCartOrder o = ShoppingCartOrderUtilities.LoadShoppingCartOrder(g);
                    // Only the card's last four digits are kept, and no security code.
                    Assert.Equal(new object[] { ShoppingCartOrderStatus.Shipped, ShoppingCartOrderPaymentStatus.Paid, ShoppingCartOrderPaymentType.Paypal, Total, "************1111", 0 },
                        new object[] { o.ShoppingCartOrderStatusID, o.ShoppingCartOrderPaymentStatusID, o.ShoppingCartOrderPaymentTypeID, o.ShoppingCartOrderTotal, o.ShoppingCartOrderCardNumber, o.ShoppingCartOrderCVV });
                    o.ShoppingCartOrderPaymentReference = "REF-1";
                    Assert.True(ShoppingCartOrderUtilities.UpdateShoppingCartOrder(o));
                    // Single holds because this fresh site copy has no other orders.
                    Assert.Equal("REF-1", ShoppingCartOrderUtilities.LoadAllShoppingCartOrders().Single().ShoppingCartOrderPaymentReference);
                    Assert.True(ShoppingCartOrderUtilities.DeleteShoppingCartOrder(g.ToString()));
                    // Like card types, a deleted order loads as an object with Guid.Empty.
                    Assert.Equal(Guid.Empty, ShoppingCartOrderUtilities.LoadShoppingCartOrder(g).ShoppingCartOrderGuid);
                });
            }
        }

        [Fact]
        public void CompletedOrderIsLoadedBackWithItsItems()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    Guid g = Guid.NewGuid();
                    Assert.True(ShoppingCartOrderCompleteUtilities.AddShoppingCartOrderComplete(new ShoppingCartOrderComplete
                    {
                        ShoppingCartOrderCompleteGuid = g, CartGuid = Guid.NewGuid(), ShoppingCartBuyerGuid = Guid.NewGuid(), ShoppingCartBuyerUserGuid = Guid.NewGuid(),
                        ShoppingCartBuyerBillLastName = "Smith", ShoppingCartBuyerShipCity = "Leeds", ShoppingCartOrderSubTotal = Subtotal, ShoppingCartOrderTotal = Total,
                        ShoppingCartOrderDate = DateTime.Now, ShoppingCartOrderPaymentDate = DateTime.Now, ShoppingCartOrderStatusID = ShoppingCartOrderStatus.Active,
                        ShoppingCartOrderCompleteShipTypeID = 1, ShoppingCartOrderCompleteShipTypeDescription = "NORMAL", ShoppingCartOrderCompleteNotes = "Leave at door",
                        ShoppingCartOrderCardNumber = "4111111111111111", ShoppingCartOrderCVV = 123
                    }));
                    // Adds a line to the completed order with a product guid, quantity, unit price
                    // and name.
                    Assert.True(ShoppingCartOrderCompleteUtilities.InsertShoppingCartItem(g, Guid.NewGuid(), 3, 10.50m, "Lamp"));
                    Assert.True(ShoppingCartOrderCompleteUtilities.InsertShoppingCartItem(g, Guid.NewGuid(), 2, 100m, "Desk"));
                    ShoppingCartOrderComplete o = ShoppingCartOrderCompleteUtilities.LoadShoppingCartOrderComplete(g);
                    // Lines come back in the order they were inserted.
                    Assert.Equal(new[] { "Lamp", "Desk" }, o.ShoppingCartOrderCompleteItems.Select(i => i.ProductName));
                    // 3 × 10.50 + 2 × 100 = 231.50, which matches the stored subtotal.
                    Assert.Equal(Subtotal, o.ShoppingCartOrderCompleteItems.Sum(i => i.OrderProductPrice * i.Quantity));
                    // The array is of strings, so the CVV is compared through ToString, where 0
                    // reads as "0".
                    Assert.Equal(new[] { "Smith", "Leeds", "NORMAL", "Leave at door", "************1111", "0" },
                        new[] { o.ShoppingCartBuyerBillLastName, o.ShoppingCartBuyerShipCity, o.ShoppingCartOrderCompleteShipTypeDescription, o.ShoppingCartOrderCompleteNotes, o.ShoppingCartOrderCardNumber, o.ShoppingCartOrderCVV.ToString() });
                    // The angle brackets check that the note survives the XML store unchanged.
                    o.ShoppingCartOrderCompleteNotes = "Sent <fast>";
                    Assert.True(ShoppingCartOrderCompleteUtilities.UpdateShoppingCartOrderComplete(o));
                    // This lookup returns a sequence; Single asserts that it holds just the one
                    // order.
                    ShoppingCartOrderComplete again = ShoppingCartOrderCompleteUtilities.LoadShoppingCartOrderCompleteByGuid(g).Single();
                    Assert.Equal("Sent <fast>", again.ShoppingCartOrderCompleteNotes);
                    Assert.Equal(2, again.ShoppingCartOrderCompleteItems.Count());
                    Assert.True(ShoppingCartOrderCompleteUtilities.DeleteShoppingCartOrderComplete(g.ToString()));
                    // Unlike orders and card types, a deleted completed order loads as null.
                    Assert.Null(ShoppingCartOrderCompleteUtilities.LoadShoppingCartOrderComplete(g));
                });
            }
        }

        [Fact]
        public void BuyerCookieOnAFirstVisitKeepsTheUserAndSharesOneName()
        {
            using (var site = new Site())
            {
                // A first visit that asks for the buyer from the cookie after the user is issued,
                // and clears the cart, which reloads the user from the cookie.
                Guid user = site.Run(() =>
                {
                    Guid u = ShoppingCartUtilities.GetCurrentUserGuid();
                    // Runs after the user is issued in the same request. The single-cookie check
                    // that follows shows it neither drops the user guid nor sets a second
                    // joopkcart.
                    ShoppingCartBuyerUtilities.LoadShoppingCartBuyerInfoFromCookie();
                    Assert.Equal(u.ToString(), CartCookiesSet().Single()["cartuserguid"]);
                    // Clearing the cart must leave the session user unchanged, and the cookie must
                    // still carry both guids.
                    Assert.True(ShoppingCartItemUtilities.RemoveAllShoppingCartItemsForUser());
                    Assert.Equal(u, (Guid)HttpContext.Current.Session["UserGuid"]);
                    HttpCookie cookie = CartCookiesSet().Single();
                    Assert.Equal(u.ToString(), cookie["cartuserguid"]);
                    // The buyer guid that the cookie lookup placed in the session is the one
                    // written to the cookie.
                    Assert.Equal(HttpContext.Current.Session["BuyerGuid"].ToString(), cookie["buyerguid"]);
                    return u;
                });
                Guid[] next = site.Run(() =>
                {
                    Guid u = ShoppingCartUtilities.GetCurrentUserGuid();
                    ShoppingCartBuyerUtilities.LoadShoppingCartBuyerInfoFromCookie();
                    Guid fromCookie = ShoppingCartBuyerUtilities.GetBuyerGuidFromCookie();
                    Assert.Equal((Guid)HttpContext.Current.Session["BuyerGuid"], fromCookie);
                    // The cookie already holds both guids, so this visit sets no joopkcart cookie
                    // at all.
                    Assert.Empty(CartCookiesSet());
                    // SetBuyerGuidToCookie and GetBuyerGuidFromCookie use the one name.
                    Guid other = Guid.NewGuid();
                    ShoppingCartBuyerUtilities.SetBuyerGuidToCookie(other);
                    // Within one request, the value just set is the one read back.
                    Assert.Equal(other, ShoppingCartBuyerUtilities.GetBuyerGuidFromCookie());
                    return new[] { u, other };
                });
                Assert.Equal(user, next[0]);
                // site.Cookies is the jar after the response, so the new buyer guid and the
                // original user guid are both there. Guid concatenation uses the same hyphenated
                // format as ToString.
                Assert.Contains("buyerguid=" + next[1], site.Cookies);
                Assert.Contains("cartuserguid=" + user, site.Cookies);
            }
        }

        [Fact]
        public void BuyerMethodsWithoutACookieIssueOneThatKeepsTheUser()
        {
            using (var site = new Site())
            {
                // A new visitor whose first page asks for the buyer from the cookie.
                Guid[] first = site.Run(() =>
                {
                    // With no cookie, the buyer lookup alone puts both a user and a buyer in the
                    // session.
                    ShoppingCartBuyerUtilities.LoadShoppingCartBuyerInfoFromCookie();
                    return new[] { (Guid)HttpContext.Current.Session["UserGuid"], (Guid)HttpContext.Current.Session["BuyerGuid"] };
                });
                // The next request, carrying the issued cookie, finds both guids again.
                Assert.Equal(first, site.Run(() => new[] { ShoppingCartUtilities.GetCurrentUserGuid(), ShoppingCartBuyerUtilities.GetBuyerGuidFromCookie() }));

                // A visitor whose cookie is gone while the session still holds the user.
                site.Cookies = null;
                Guid[] second = site.Run(() =>
                {
                    Guid user = Guid.NewGuid();
                    // Each request starts with an empty session, so the user is placed there
                    // directly to stand for a session that outlived its cookie.
                    HttpContext.Current.Session["UserGuid"] = user;
                    return new[] { user, ShoppingCartBuyerUtilities.CreateEmptyBuyer(user).ShoppingCartBuyerGuid };
                });
                // CreateEmptyBuyer must have issued a cookie carrying the session user and the new
                // buyer, since this request finds both only through it.
                Assert.Equal(second, site.Run(() => new[] { ShoppingCartUtilities.GetCurrentUserGuid(),
                    ShoppingCartBuyerUtilities.LoadShoppingCartBuyer(ShoppingCartBuyerUtilities.GetBuyerGuidFromCookie()).ShoppingCartBuyerGuid }));
            }
        }

        [Fact]
        public void CartLookupsMakeOneCartAndTotalsCountOnlyTheUsersLines()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    AddCatalogue();
                    Guid a = Guid.NewGuid(), b = Guid.NewGuid();
                    // No cart exists for a new user yet, and an unknown cart guid loads as null.
                    Assert.Equal(Guid.Empty, ShoppingCartUtilities.LoadShoppingCartGuidByUserGuid(a));
                    Assert.Null(ShoppingCartUtilities.LoadShoppingCart(Guid.NewGuid()));
                    // Creates a's cart, and a repeat call or the load by user returns the same
                    // one. Loading b by user gives b a cart of its own.
                    Guid cart = ShoppingCartUtilities.LoadShoppingCartGuid(a);
                    Assert.Equal(cart, ShoppingCartUtilities.LoadShoppingCartGuid(a));
                    Assert.Equal(cart, ShoppingCartUtilities.LoadShoppingCartByShoppingCartUserGuid(a).ShoppingCartGuid);
                    Guid cartB = ShoppingCartUtilities.LoadShoppingCartByShoppingCartUserGuid(b).ShoppingCartGuid;
                    Assert.NotEqual(cart, cartB);
                    ShoppingCartItemUtilities.CreateNewShoppingCartItem(cart, a, ProductUtilities.LoadSingleProduct(1).ProductGuid, 1);
                    ShoppingCartItemUtilities.CreateNewShoppingCartItem(cartB, b, ProductUtilities.LoadSingleProduct(2).ProductGuid, 1);
                    // Values are compared as decimals, so the item count 1 converts to 1m. a:
                    // subtotal 10.50 and total 10.50 + 2 = 12.50. b: total 100 + 15 = 115. Each
                    // total counts only that user's lines.
                    Assert.Equal(new[] { 1m, 10.50m, 12.50m, 115m }, new[] { ShoppingCartUtilities.GetCartItemCount(a),
                        ShoppingCartUtilities.GetCartSubtotal(a), ShoppingCartUtilities.GetCartTotal(a), ShoppingCartUtilities.GetCartTotal(b) });
                    // Deletes by product and user. An empty cart totals 0.
                    Assert.True(ShoppingCartItemUtilities.DeleteShoppingCartItem(ProductUtilities.LoadSingleProduct(1).ProductGuid, a));
                    Assert.Equal(0m, ShoppingCartUtilities.GetCartTotal(a));
                    Assert.True(ShoppingCartItemUtilities.RemoveAllShoppingCartItemsInShoppingCart(cartB));
                    // With both carts emptied, no item lines remain in the store.
                    Assert.Empty(ShoppingCartItemUtilities.LoadShoppingCartItems());
                });
                // Removing items leaves both cart records in place, one each for a and b.
                Assert.Equal(2, XDocument.Parse(site.AppData("shoppingcarts.xml")).Root.Elements().Count());
            }
        }
    }
}
