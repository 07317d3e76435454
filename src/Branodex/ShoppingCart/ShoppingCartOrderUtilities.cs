/*
 * Keeps shopping cart orders as shoppingcartorder elements under the shoppingcartorders root of
 * one XML file in App_Data, and resolves the file's path through the current HTTP request on every
 * call. Each write runs the same cycle inside FileLock: load the whole file, find or append one
 * element, save the whole file, and turn any exception into a false return. Reads load the file
 * without taking the lock and map elements to ShoppingCartOrder objects through explicit LINQ to
 * XML casts, so a missing or malformed field throws instead of defaulting. Both write paths that
 * store card data pass the number through MaskCardNumber and write 0 for cvv. Orders are matched
 * by their guid attribute, and if guids repeat, the first one in document order wins.
 */
using System.Linq;
using System.Xml.Linq;

namespace Branodex.ShoppingCart {
    public class ShoppingCartOrderUtilities {
        // Held by each write to shoppingcartorders.xml from its load to its save.
        private static readonly object FileLock = new object();

        #region XML UTILITIES
        /// <summary>
        /// Returns the parsed order file itself, not a filtered view. A caller that changes it and
        /// wants the change kept must save it and should hold FileLock, because the write methods
        /// below reload the file from disk. Outside a request, HttpContext.Current is null and this
        /// call throws.
        /// </summary>
        public static XDocument GetCategoriesXmlDocument() {
            return XDocument.Load(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartorders.xml"));
        }

        // Only the last four digits of a card number are stored, and never its security code.
        internal static string MaskCardNumber(string CardNumber) {
            // Keeps the last four characters and replaces the rest with asterisks of the same
            // count, so "123456789012" becomes "********9012". Null and strings of four or fewer
            // characters come back unchanged. Masking an already masked value gives the same
            // string, so an order loaded and then updated keeps its stored form.
            return CardNumber == null || CardNumber.Length <= 4 ? CardNumber : new string('*', CardNumber.Length - 4) + CardNumber.Substring(CardNumber.Length - 4);
        }

        /// <summary>
        /// Appends the order without checking whether its guid already exists. A duplicate would be
        /// shadowed, because every lookup takes the first match.
        /// </summary>
        public static bool AddShoppingCartOrder(ShoppingCartOrder shoppingcartorder) {

            bool bSuccess = false;

            try {
                // The load, append and save must all run under the lock. Two writers that each
                // loaded the old file would otherwise both save, and the later save would drop the
                // other's order.
                lock (FileLock) {
                    XDocument doc = XDocument.Load(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartorders.xml"));

                    // Throws if the root element is not named shoppingcartorders, and the catch
                    // below turns that into false. A null string value gives an empty element,
                    // which reads back as an empty string, not null.
                    doc.Element("shoppingcartorders").Add(new XElement("shoppingcartorder",
                        new XAttribute("guid", shoppingcartorder.ShoppingCartOrderGuid),
                        new XAttribute("cartguid", shoppingcartorder.CartGuid),
                        new XAttribute("buyerguid", shoppingcartorder.ShoppingCartBuyerGuid),
                        new XElement("nameoncard", shoppingcartorder.ShoppingCartOrderNameOnCard),
                        new XElement("cardnumber", MaskCardNumber(shoppingcartorder.ShoppingCartOrderCardNumber)),
                        new XElement("expirationmonth", shoppingcartorder.ShoppingCartOrderExpirationMonth),
                        new XElement("expirationyear", shoppingcartorder.ShoppingCartOrderExpirationYear),
                        new XElement("cvv", 0),
                        new XElement("cardtypeguid", shoppingcartorder.ShoppingCartOrderCardTypeGuid),
                        new XElement("total", shoppingcartorder.ShoppingCartOrderTotal),
                        new XElement("shippingtotal", shoppingcartorder.ShoppingCartOrderShippingTotal),
                        new XElement("taxtotal", shoppingcartorder.ShoppingCartOrderTaxTotal),
                        new XElement("subtotal", shoppingcartorder.ShoppingCartOrderSubTotal),
                        new XElement("totalitems", shoppingcartorder.ShoppingCartOrderTotalItems),
                        new XElement("date", shoppingcartorder.ShoppingCartOrderDate),
                        new XElement("paymentreference", shoppingcartorder.ShoppingCartOrderPaymentReference),
                        new XElement("paymentdate", shoppingcartorder.ShoppingCartOrderPaymentDate),
                        new XElement("paymentamount", shoppingcartorder.ShoppingCartOrderPaymentAmount),
                        new XElement("paymentacknowledgement", shoppingcartorder.ShoppingCartOrderPaymentAcknowledgement),
                        new XElement("paymenttypeid", shoppingcartorder.ShoppingCartOrderPaymentTypeID),
                        new XElement("statusid", shoppingcartorder.ShoppingCartOrderStatusID),
                        new XElement("paymentstatusid", shoppingcartorder.ShoppingCartOrderPaymentStatusID)
                    ));

                    // Rewrites the whole file, so its cost grows with the number of stored orders.
                    doc.Save(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartorders.xml"));
                }
                // Reached only after the save returns, so true means the file on disk now holds
                // the order.
                bSuccess = true;
            } catch (System.Exception) {
                // Every failure gives the same false, including a missing request context, a
                // missing file, a wrong root and a failed save, and the exception is dropped.
                bSuccess = false;
            }

            return bSuccess;
        }

        /// <summary>
        /// Unlike the other lookups, this one takes the guid as a string and compares it as plain
        /// text. "ABC..." will not match "abc...", and it will not match a different GUID format
        /// either.
        /// </summary>
        public static bool DeleteShoppingCartOrder(string ShoppingCartOrderGuid) {
            bool bSuccess = false;

            try {
                lock (FileLock) {
                    XDocument doc = XDocument.Load(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartorders.xml"));

                    // The string cast yields null for an element with no guid attribute, so such
                    // elements are skipped instead of throwing.
                    XElement ShoppingCartOrder = doc.Descendants("shoppingcartorder").Where(e => (string)e.Attribute("guid") == ShoppingCartOrderGuid).FirstOrDefault();

                    if (ShoppingCartOrder != null) {
                        ShoppingCartOrder.Remove();
                    }

                    // The file is saved even when nothing was removed.
                    doc.Save(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartorders.xml"));
                }
                // True whenever load and save succeed, so an unknown guid still returns true.
                // Callers cannot tell whether an order was actually deleted.
                bSuccess = true;
            } catch (System.Exception) {
                bSuccess = false;
            }

            return bSuccess;
        }

        /// <summary>
        /// Returns the raw element, or null if no order has this guid. It reads without FileLock.
        /// An element with no guid attribute makes the Guid cast throw, and the exception reaches
        /// the caller.
        /// </summary>
        public static XElement LoadSingleShoppingCartOrder(System.Guid ShoppingCartOrderGuid) {
            XDocument shoppingcartordersdoc = XDocument.Load(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartorders.xml"));
            
            //Use LINQ to XML to pull out our specific shoppingcartorder
            return shoppingcartordersdoc.Descendants("shoppingcartorder").Where(e => (System.Guid)e.Attribute("guid") == ShoppingCartOrderGuid).FirstOrDefault();
        }

        /// <summary>
        /// Unlike the method above, a missing order gives a fresh object from the parameterless
        /// constructor instead of null. Callers must check its fields to tell "not found" from a
        /// real order.
        /// </summary>
        public static ShoppingCartOrder LoadShoppingCartOrder(System.Guid ShoppingCartOrderGuid) {
            XDocument shoppingcartordersdoc = XDocument.Load(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartorders.xml"));

            //Use LINQ to XML to pull out our specific shoppingcartorder
            XElement shoppingcartorder = shoppingcartordersdoc.Descendants("shoppingcartorder").Where(e => (System.Guid)e.Attribute("guid") == ShoppingCartOrderGuid).FirstOrDefault();

            //Create an object for our shoppingcartorder
            ShoppingCartOrder o = new ShoppingCartOrder();

            //Make sure a shoppingcartorder was found
            if (shoppingcartorder != null)
                o = FillShoppingCartOrder(shoppingcartorder);

            // Exceptions from loading the file or from the casts in FillShoppingCartOrder are not
            // caught here.
            return o;
        }

        /// <summary>
        /// Casts to Guid, int, decimal and DateTime throw ArgumentNullException if the element is
        /// absent and FormatException if its text does not parse. String fields come back null when
        /// absent, and cvv always reads as 0 because every write stores 0.
        /// </summary>
        private static ShoppingCartOrder FillShoppingCartOrder(XElement ShoppingCartOrder) {
            return new ShoppingCartOrder {
                ShoppingCartOrderGuid = (System.Guid)ShoppingCartOrder.Attribute("guid"),
                CartGuid = (System.Guid)ShoppingCartOrder.Attribute("cartguid"),
                ShoppingCartBuyerGuid = (System.Guid)ShoppingCartOrder.Attribute("buyerguid"),
                ShoppingCartOrderNameOnCard = (string)ShoppingCartOrder.Element("nameoncard"),
                ShoppingCartOrderCardNumber = (string)ShoppingCartOrder.Element("cardnumber"),
                ShoppingCartOrderExpirationMonth = (int)ShoppingCartOrder.Element("expirationmonth"),
                ShoppingCartOrderExpirationYear = (int)ShoppingCartOrder.Element("expirationyear"),
                ShoppingCartOrderCVV = (int)ShoppingCartOrder.Element("cvv"),
                ShoppingCartOrderCardTypeGuid = (System.Guid)ShoppingCartOrder.Element("cardtypeguid"),
                ShoppingCartOrderTotal = (decimal)ShoppingCartOrder.Element("total"),
                ShoppingCartOrderShippingTotal = (decimal)ShoppingCartOrder.Element("shippingtotal"),
                ShoppingCartOrderTaxTotal = (decimal)ShoppingCartOrder.Element("taxtotal"),
                ShoppingCartOrderSubTotal = (decimal)ShoppingCartOrder.Element("subtotal"),
                ShoppingCartOrderTotalItems = (int)ShoppingCartOrder.Element("totalitems"),
                ShoppingCartOrderDate = (System.DateTime)ShoppingCartOrder.Element("date"),
                ShoppingCartOrderPaymentReference = (string)ShoppingCartOrder.Element("paymentreference"),
                ShoppingCartOrderPaymentDate = (System.DateTime)ShoppingCartOrder.Element("paymentdate"),
                ShoppingCartOrderPaymentAmount = (decimal)ShoppingCartOrder.Element("paymentamount"),
                ShoppingCartOrderPaymentAcknowledgement = (string)ShoppingCartOrder.Element("paymentacknowledgement"),
                ShoppingCartOrderPaymentTypeID = (int)ShoppingCartOrder.Element("paymenttypeid"),
                ShoppingCartOrderStatusID = (int)ShoppingCartOrder.Element("statusid"),
                ShoppingCartOrderPaymentStatusID = (int)ShoppingCartOrder.Element("paymentstatusid")
            };
        }

        /// <summary>
        /// The file is loaded when this method is called, but the projection is deferred. Cast
        /// errors therefore surface while the caller enumerates, not here, and each new enumeration
        /// re-runs the sort and the projection on the same loaded document.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<ShoppingCartOrder> LoadAllShoppingCartOrders() {
            XDocument shoppingcartordersdoc = XDocument.Load(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartorders.xml"));
            // Sorts by the date element's text, not by a parsed DateTime, so the order is the
            // string order of the stored form. Every element must have a date child, or its Value
            // access throws during enumeration.
            return from o in shoppingcartordersdoc.Descendants("shoppingcartorder").OrderByDescending(e => e.Element("date").Value)
                                                                    select new ShoppingCartOrder {
                                                                        // These mappings repeat FillShoppingCartOrder field
                                                                        // for field. A new field must be added in both
                                                                        // places and in both write paths.
                                                                        ShoppingCartOrderGuid = (System.Guid)o.Attribute("guid"),
                                                                        CartGuid = (System.Guid)o.Attribute("cartguid"),
                                                                        ShoppingCartBuyerGuid = (System.Guid)o.Attribute("buyerguid"),
                                                                        ShoppingCartOrderNameOnCard = (string)o.Element("nameoncard"),
                                                                        ShoppingCartOrderCardNumber = (string)o.Element("cardnumber"),
                                                                        ShoppingCartOrderExpirationMonth = (int)o.Element("expirationmonth"),
                                                                        ShoppingCartOrderExpirationYear = (int)o.Element("expirationyear"),
                                                                        ShoppingCartOrderCVV = (int)o.Element("cvv"),
                                                                        ShoppingCartOrderCardTypeGuid = (System.Guid)o.Element("cardtypeguid"),
                                                                        ShoppingCartOrderTotal = (decimal)o.Element("total"),
                                                                        ShoppingCartOrderShippingTotal = (decimal)o.Element("shippingtotal"),
                                                                        ShoppingCartOrderTaxTotal = (decimal)o.Element("taxtotal"),
                                                                        ShoppingCartOrderSubTotal = (decimal)o.Element("subtotal"),
                                                                        ShoppingCartOrderTotalItems = (int)o.Element("totalitems"),
                                                                        ShoppingCartOrderDate = (System.DateTime)o.Element("date"),
                                                                        ShoppingCartOrderPaymentReference = (string)o.Element("paymentreference"),
                                                                        ShoppingCartOrderPaymentDate = (System.DateTime)o.Element("paymentdate"),
                                                                        ShoppingCartOrderPaymentAmount = (decimal)o.Element("paymentamount"),
                                                                        ShoppingCartOrderPaymentAcknowledgement = (string)o.Element("paymentacknowledgement"),
                                                                        ShoppingCartOrderPaymentTypeID = (int)o.Element("paymenttypeid"),
                                                                        ShoppingCartOrderStatusID = (int)o.Element("statusid"),
                                                                        ShoppingCartOrderPaymentStatusID = (int)o.Element("paymentstatusid")
                                                                    };
        }

        /// <summary>
        /// Overwrites every field of the stored order except its guid. The guid only selects which
        /// element to update.
        /// </summary>
        public static bool UpdateShoppingCartOrder(ShoppingCartOrder ShoppingCartOrder) {
            bool bSuccess = false;

            try {
                lock (FileLock) {
                    XDocument doc = XDocument.Load(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartorders.xml"));

                    // The Guid cast throws on any earlier element that lacks a guid attribute. The
                    // catch then returns false, even if the wanted order exists.
                    XElement xShoppingCartOrder = doc.Descendants("shoppingcartorder").Where(e => (System.Guid)e.Attribute("guid") == ShoppingCartOrder.ShoppingCartOrderGuid).FirstOrDefault();

                    if (xShoppingCartOrder != null) {
                        xShoppingCartOrder.SetAttributeValue("cartguid", ShoppingCartOrder.CartGuid);
                        xShoppingCartOrder.SetAttributeValue("buyerguid", ShoppingCartOrder.ShoppingCartBuyerGuid);
                        // SetElementValue with a null value removes the child element, and it adds
                        // the element if it is missing. A null string property therefore deletes
                        // its element, which still reads back as null.
                        xShoppingCartOrder.SetElementValue("nameoncard", ShoppingCartOrder.ShoppingCartOrderNameOnCard);
                        xShoppingCartOrder.SetElementValue("cardnumber", MaskCardNumber(ShoppingCartOrder.ShoppingCartOrderCardNumber));
                        xShoppingCartOrder.SetElementValue("expirationmonth", ShoppingCartOrder.ShoppingCartOrderExpirationMonth);
                        xShoppingCartOrder.SetElementValue("expirationyear", ShoppingCartOrder.ShoppingCartOrderExpirationYear);
                        // The code is zeroed on update as well, so an object loaded and resaved
                        // never restores a real value.
                        xShoppingCartOrder.SetElementValue("cvv", 0);
                        xShoppingCartOrder.SetElementValue("cardtypeguid", ShoppingCartOrder.ShoppingCartOrderCardTypeGuid);
                        xShoppingCartOrder.SetElementValue("total", ShoppingCartOrder.ShoppingCartOrderTotal);
                        xShoppingCartOrder.SetElementValue("shippingtotal", ShoppingCartOrder.ShoppingCartOrderShippingTotal);
                        xShoppingCartOrder.SetElementValue("taxtotal", ShoppingCartOrder.ShoppingCartOrderTaxTotal);
                        xShoppingCartOrder.SetElementValue("subtotal", ShoppingCartOrder.ShoppingCartOrderSubTotal);
                        xShoppingCartOrder.SetElementValue("totalitems", ShoppingCartOrder.ShoppingCartOrderTotalItems);
                        // DateTime and decimal values are written in XML's invariant format, which
                        // the casts in the load paths parse back.
                        xShoppingCartOrder.SetElementValue("date", ShoppingCartOrder.ShoppingCartOrderDate);
                        xShoppingCartOrder.SetElementValue("paymentreference", ShoppingCartOrder.ShoppingCartOrderPaymentReference);
                        xShoppingCartOrder.SetElementValue("paymentdate", ShoppingCartOrder.ShoppingCartOrderPaymentDate);
                        xShoppingCartOrder.SetElementValue("paymentamount", ShoppingCartOrder.ShoppingCartOrderPaymentAmount);
                        xShoppingCartOrder.SetElementValue("paymentacknowledgement", ShoppingCartOrder.ShoppingCartOrderPaymentAcknowledgement);
                        xShoppingCartOrder.SetElementValue("paymenttypeid", ShoppingCartOrder.ShoppingCartOrderPaymentTypeID);
                        xShoppingCartOrder.SetElementValue("statusid", ShoppingCartOrder.ShoppingCartOrderStatusID);
                        xShoppingCartOrder.SetElementValue("paymentstatusid", ShoppingCartOrder.ShoppingCartOrderPaymentStatusID);
                    }

                    // The file is saved even when no order matched.
                    doc.Save(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartorders.xml"));
                    // Set inside the lock and after the save, so false covers both an unknown guid
                    // and any exception.
                    bSuccess = xShoppingCartOrder != null;
                }
            } catch (System.Exception) {
                bSuccess = false;
            }

            return bSuccess;
        }

        /// <summary>
        /// Changes only paymenttypeid and leaves the rest of the element as stored. This is the
        /// same load, find, set, save cycle as the full update, and it returns true only when the
        /// order was found and saved.
        /// </summary>
        public static bool UpdateShoppingCartOrderPaymentType(System.Guid ShoppingCartOrderGuid, int PaymentTypeID) {
            bool bSuccess = false;

            try {
                lock (FileLock) {
                    XDocument doc = XDocument.Load(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartorders.xml"));

                    XElement shoppingcartorder = doc.Descendants("shoppingcartorder").Where(e => (System.Guid)e.Attribute("guid") == ShoppingCartOrderGuid).FirstOrDefault();

                    if (shoppingcartorder != null) {
                        shoppingcartorder.SetElementValue("paymenttypeid", PaymentTypeID);
                    }

                    doc.Save(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartorders.xml"));
                    // False for an unknown guid, even though the file was rewritten.
                    bSuccess = shoppingcartorder != null;
                }
            } catch (System.Exception) {
                bSuccess = false;
            }

            return bSuccess;
        }

        /// <summary>
        /// Same cycle as the payment type update, but it sets only paymentstatusid. Any value is
        /// accepted, because no range check is made on the status id.
        /// </summary>
        public static bool UpdateShoppingCartOrderPaymentStatus(System.Guid ShoppingCartOrderGuid, int PaymentStatusID) {
            bool bSuccess = false;

            try {
                lock (FileLock) {
                    XDocument doc = XDocument.Load(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartorders.xml"));

                    XElement shoppingcartorder = doc.Descendants("shoppingcartorder").Where(e => (System.Guid)e.Attribute("guid") == ShoppingCartOrderGuid).FirstOrDefault();

                    if (shoppingcartorder != null) {
                        shoppingcartorder.SetElementValue("paymentstatusid", PaymentStatusID);
                    }

                    doc.Save(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartorders.xml"));
                    // True only when a matching order existed and the save returned.
                    bSuccess = shoppingcartorder != null;
                }
            } catch (System.Exception) {
                bSuccess = false;
            }

            return bSuccess;
        }

        /// <summary>
        /// Sets only statusid, with the same lookup, save and result rules as the two single-field
        /// updates above. Each of these calls reloads and rewrites the whole file, so changing
        /// several fields this way costs one full file write per field.
        /// </summary>
        public static bool UpdateShoppingCartOrderStatus(System.Guid ShoppingCartOrderGuid, int StatusID) {
            bool bSuccess = false;

            try {
                lock (FileLock) {
                    XDocument doc = XDocument.Load(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartorders.xml"));

                    XElement shoppingcartorder = doc.Descendants("shoppingcartorder").Where(e => (System.Guid)e.Attribute("guid") == ShoppingCartOrderGuid).FirstOrDefault();

                    if (shoppingcartorder != null) {
                        shoppingcartorder.SetElementValue("statusid", StatusID);
                    }

                    doc.Save(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartorders.xml"));
                    // False when no order has this guid, and also when the catch below handled an
                    // exception.
                    bSuccess = shoppingcartorder != null;
                }
            } catch (System.Exception) {
                bSuccess = false;
            }

            return bSuccess;
        }
        #endregion
    }
}
