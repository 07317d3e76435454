/*
 * Stores completed orders as <order> elements under a shoppingcartordercomplete root in one XML
 * file in App_Data, and maps each one to and from a ShoppingCartOrderComplete object. Every method
 * reloads the whole file from disk. The add, update, delete and item-insert methods change the
 * loaded tree and save the entire document back while holding FileLock, so writers in this process
 * run one after another; the read methods load without the lock. Orders are keyed by their guid
 * attribute, and line items are <item> children that InsertShoppingCartItem appends one at a time
 * after the order exists. Writers turn failures into false, while readers let exceptions reach the
 * caller.
 */
namespace Branodex.ShoppingCart
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Xml.Linq;
  using System.Web;
  using System.Web.UI;
  using PelraTor;

  /// <summary>
  /// Has no instance state: all data lives in the XML file, and the same
  /// "~/App_Data/shoppingcartordercomplete.xml" path is repeated in every method, so moving the
  /// file means changing each occurrence.
  /// </summary>
  public class ShoppingCartOrderCompleteUtilities
  {
    // Held by each write to shoppingcartordercomplete.xml from its load to its save.
    private static readonly object FileLock = new object();

    /// <summary>
    /// Returns the whole order file as a fresh XDocument without taking FileLock; edits to it stay
    /// in memory unless the caller saves it.
    /// </summary>
    public static XDocument GetCategoriesXmlDocument()
		{
			// Server.MapPath needs HttpContext.Current, which is set only while a request is being
			// handled. Load throws if the file is missing or is not well-formed XML.
			return XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartordercomplete.xml"));
    }

    /// <summary>
    /// Appends one order element and returns true once the file is saved, or false if loading,
    /// building or saving threw. Line items are not written here; InsertShoppingCartItem has to be
    /// called for each item with this order's guid. No duplicate check is made, so adding the same
    /// guid twice creates two elements, and the FirstOrDefault lookups only ever see the first.
    /// </summary>
    public static bool AddShoppingCartOrderComplete(ShoppingCartOrderComplete shoppingcartordercomplete)
    {
      bool added = false;
      try
      {
        // Load, append and save share one lock so that two simultaneous adds cannot read the same
        // contents, where the later save would drop the earlier order.
        lock (FileLock)
        {
          XDocument xml = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartordercomplete.xml"));
          // The root must be named shoppingcartordercomplete; otherwise Element returns null, Add
          // throws and the method returns false. cartguid and buyerguid still become attributes
          // even though they come after child elements, because XElement puts every XAttribute
          // argument into its attribute list. The card number is stored only after MaskCardNumber,
          // cvv is always 0, and notes are stored as given. A null string becomes an empty
          // element, which reads back as an empty string. Numbers go through XmlConvert, so a
          // total of 12.5 is stored as 12.5 under any server culture.
          xml.Element("shoppingcartordercomplete")
            .Add(new XElement("order",
            new XAttribute("guid", shoppingcartordercomplete.ShoppingCartOrderCompleteGuid),
            new XAttribute("userguid", shoppingcartordercomplete.ShoppingCartBuyerUserGuid),
            new XElement("billfirstname", shoppingcartordercomplete.ShoppingCartBuyerBillFirstName),
            new XElement("billlastname", shoppingcartordercomplete.ShoppingCartBuyerBillLastName),
            new XElement("billaddress", shoppingcartordercomplete.ShoppingCartBuyerBillAddress),
            new XElement("billaddress2", shoppingcartordercomplete.ShoppingCartBuyerBillAddress2),
            new XElement("billcity", shoppingcartordercomplete.ShoppingCartBuyerBillCity),
            new XElement("billstate", shoppingcartordercomplete.ShoppingCartBuyerBillState),
            new XElement("billzip", shoppingcartordercomplete.ShoppingCartBuyerBillZip),
            new XElement("billcountry", shoppingcartordercomplete.ShoppingCartBuyerBillCountry),
            new XElement("billcompany", shoppingcartordercomplete.ShoppingCartBuyerBillCompany),
            new XElement("phone", shoppingcartordercomplete.ShoppingCartBuyerPhone),
            new XElement("email", shoppingcartordercomplete.ShoppingCartBuyerEmail),
            new XElement("shipfirstname", shoppingcartordercomplete.ShoppingCartBuyerShipFirstName),
            new XElement("shiplastname", shoppingcartordercomplete.ShoppingCartBuyerShipLastName),
            new XElement("shipaddress", shoppingcartordercomplete.ShoppingCartBuyerShipAddress),
            new XElement("shipaddress2", shoppingcartordercomplete.ShoppingCartBuyerShipAddress2),
            new XElement("shipcity", shoppingcartordercomplete.ShoppingCartBuyerShipCity),
            new XElement("shipstate", shoppingcartordercomplete.ShoppingCartBuyerShipState),
            new XElement("shipzip", shoppingcartordercomplete.ShoppingCartBuyerShipZip),
            new XElement("shipcountry", shoppingcartordercomplete.ShoppingCartBuyerShipCountry),
            new XElement("shipcompany", shoppingcartordercomplete.ShoppingCartBuyerShipCompany),
            new XAttribute("cartguid", shoppingcartordercomplete.CartGuid),
            new XAttribute("buyerguid", shoppingcartordercomplete.ShoppingCartBuyerGuid),
            new XElement("nameoncard", shoppingcartordercomplete.ShoppingCartOrderNameOnCard),
            new XElement("cardnumber", ShoppingCartOrderUtilities.MaskCardNumber(shoppingcartordercomplete.ShoppingCartOrderCardNumber)),
            new XElement("expirationmonth", shoppingcartordercomplete.ShoppingCartOrderExpirationMonth),
            new XElement("expirationyear", shoppingcartordercomplete.ShoppingCartOrderExpirationYear),
            new XElement("cvv", 0),
            new XElement("cardtypeguid", shoppingcartordercomplete.ShoppingCartOrderCardTypeGuid),
            new XElement("total", shoppingcartordercomplete.ShoppingCartOrderTotal),
            new XElement("shippingtotal", shoppingcartordercomplete.ShoppingCartOrderShippingTotal),
            new XElement("taxtotal", shoppingcartordercomplete.ShoppingCartOrderTaxTotal),
            new XElement("subtotal", shoppingcartordercomplete.ShoppingCartOrderSubTotal),
            new XElement("totalitems", shoppingcartordercomplete.ShoppingCartOrderTotalItems),
            new XElement("date", shoppingcartordercomplete.ShoppingCartOrderDate),
            new XElement("paymentreference", shoppingcartordercomplete.ShoppingCartOrderPaymentReference),
            new XElement("paymentdate", shoppingcartordercomplete.ShoppingCartOrderPaymentDate),
            new XElement("paymentamount", shoppingcartordercomplete.ShoppingCartOrderPaymentAmount),
            new XElement("paymentacknowledgement", shoppingcartordercomplete.ShoppingCartOrderPaymentAcknowledgement),
            new XElement("paymenttypeid", shoppingcartordercomplete.ShoppingCartOrderPaymentTypeID),
            new XElement("statusid", shoppingcartordercomplete.ShoppingCartOrderStatusID),
            new XElement("paymentstatusid", shoppingcartordercomplete.ShoppingCartOrderPaymentStatusID),
            new XElement("notes", shoppingcartordercomplete.ShoppingCartOrderCompleteNotes),
            new XElement("shiptypeid", shoppingcartordercomplete.ShoppingCartOrderCompleteShipTypeID),
            new XElement("shiptypedescription", shoppingcartordercomplete.ShoppingCartOrderCompleteShipTypeDescription)
            )
            );
          // The whole document replaces the file before the lock is released, so the next writer
          // loads this order.
          xml.Save(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartordercomplete.xml"));
        }
        added = true;
      }
      catch (Exception)
      {
        // Every exception, from a missing file to a failed save, becomes false, and its cause is
        // not kept.
        added = false;
      }

      return added;

    }

    /// <summary>
    /// Removes the first order whose guid attribute text matches the given string exactly. This is
    /// an ordinal string comparison, not a Guid parse, so upper-case and lower-case spellings of
    /// the same Guid differ, and an order without a guid attribute does not throw here. Returns
    /// true whenever the file was loaded and saved, even if no order matched, so callers cannot
    /// tell a deleted order from an absent one.
    /// </summary>
    public static bool DeleteShoppingCartOrderComplete(string ShoppingCartOrderCompleteGuid)
    {
      bool deleted = false;
      try
      {
        lock (FileLock)
        {
          XDocument xml = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartordercomplete.xml"));
          // FirstOrDefault stops at the first match in document order, so if guids are duplicated,
          // each call removes only one order.
          XElement xe =
            xml.Descendants("order")
            .Where(e => (string)e.Attribute("guid") == ShoppingCartOrderCompleteGuid)
            .FirstOrDefault();

          if (xe != null)
          {
            // Remove detaches the order together with its item children, so its line items go with
            // it.
            xe.Remove();
          }

          // Saved whether or not anything was removed; a miss rewrites the file with unchanged
          // contents.
          xml.Save(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartordercomplete.xml"));
        }

        deleted = true;
      }
      catch (Exception)
      {
        deleted = false;
      }

      return deleted;
    }

    /// <summary>
    /// Returns the raw first matching order element, or null, from a document loaded without
    /// FileLock. The element belongs to that in-memory document, so changing it does not change the
    /// file.
    /// </summary>
    public static XElement LoadSingleShoppingCartOrderComplete(Guid ShoppingCartOrderCompleteGuid)
    {

      XDocument xml = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartordercomplete.xml"));
      // Each order's guid attribute is cast to Guid as the scan reaches it. A missing attribute on
      // an earlier order throws ArgumentNullException and an unparsable one throws
      // FormatException, and both reach the caller. Orders after the first match are not examined.
      return xml.Descendants("order")
              .Where(e => (Guid)e.Attribute("guid") == ShoppingCartOrderCompleteGuid)
              .FirstOrDefault();
    }

    /// <summary>
    /// Finds the first order with this guid and maps it, including line items, through
    /// FillShoppingCartOrderComplete; returns null when none matches. Lookup exceptions behave as
    /// in LoadSingleShoppingCartOrderComplete.
    /// </summary>
    public static ShoppingCartOrderComplete LoadShoppingCartOrderComplete(Guid ShoppingCartOrderCompleteGuid)
    {
      XDocument xml = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartordercomplete.xml"));
      XElement xe =
          xml.Descendants("order")
              .Where(e => (Guid)e.Attribute("guid") == ShoppingCartOrderCompleteGuid)
              .FirstOrDefault();

      if (xe != null)
      {
        return FillShoppingCartOrderComplete(xe);
      }
      else
      {
        return null;

      }
    }

    /// <summary>
    /// (string) casts yield null for a missing child, but the int, decimal, Guid and DateTime casts
    /// throw ArgumentNullException when the node is absent and FormatException when its text does
    /// not parse. An order missing, say, paymentdate therefore cannot be loaded at all.
    /// </summary>
    private static ShoppingCartOrderComplete FillShoppingCartOrderComplete(XElement ShoppingCartOrderComplete)
    {

      // ShoppingCartOrderGuid is read from the same guid attribute as
      // ShoppingCartOrderCompleteGuid, so the two match after a load. The card number comes back
      // masked and CVV comes back as the stored 0. Notes pass through RemoveCDATAElements here,
      // while UpdateShoppingCartOrderComplete stores them through AddCDATAElements.
      return new ShoppingCartOrderComplete()
      {
        ShoppingCartOrderCompleteGuid = (Guid)ShoppingCartOrderComplete.Attribute("guid"),
        ShoppingCartBuyerGuid = (Guid)ShoppingCartOrderComplete.Attribute("buyerguid"),
        ShoppingCartBuyerUserGuid = (Guid)ShoppingCartOrderComplete.Attribute("userguid"),
        ShoppingCartBuyerBillFirstName = (string)ShoppingCartOrderComplete.Element("billfirstname"),
        ShoppingCartBuyerBillLastName = (string)ShoppingCartOrderComplete.Element("billlastname"),
        ShoppingCartBuyerBillAddress = (string)ShoppingCartOrderComplete.Element("billaddress"),
        ShoppingCartBuyerBillAddress2 = (string)ShoppingCartOrderComplete.Element("billaddress2"),
        ShoppingCartBuyerBillCity = (string)ShoppingCartOrderComplete.Element("billcity"),
        ShoppingCartBuyerBillState = (string)ShoppingCartOrderComplete.Element("billstate"),
        ShoppingCartBuyerBillZip = (string)ShoppingCartOrderComplete.Element("billzip"),
        ShoppingCartBuyerBillCountry = (string)ShoppingCartOrderComplete.Element("billcountry"),
        ShoppingCartBuyerBillCompany = (string)ShoppingCartOrderComplete.Element("billcompany"),
        ShoppingCartBuyerPhone = (string)ShoppingCartOrderComplete.Element("phone"),
        ShoppingCartBuyerEmail = (string)ShoppingCartOrderComplete.Element("email"),
        ShoppingCartBuyerShipFirstName = (string)ShoppingCartOrderComplete.Element("shipfirstname"),
        ShoppingCartBuyerShipLastName = (string)ShoppingCartOrderComplete.Element("shiplastname"),
        ShoppingCartBuyerShipAddress = (string)ShoppingCartOrderComplete.Element("shipaddress"),
        ShoppingCartBuyerShipAddress2 = (string)ShoppingCartOrderComplete.Element("shipaddress2"),
        ShoppingCartBuyerShipCity = (string)ShoppingCartOrderComplete.Element("shipcity"),
        ShoppingCartBuyerShipState = (string)ShoppingCartOrderComplete.Element("shipstate"),
        ShoppingCartBuyerShipZip = (string)ShoppingCartOrderComplete.Element("shipzip"),
        ShoppingCartBuyerShipCountry = (string)ShoppingCartOrderComplete.Element("shipcountry"),
        ShoppingCartBuyerShipCompany = (string)ShoppingCartOrderComplete.Element("shipcompany"),
        ShoppingCartOrderGuid = (Guid)ShoppingCartOrderComplete.Attribute("guid"),
        CartGuid = (Guid)ShoppingCartOrderComplete.Attribute("cartguid"),
        ShoppingCartOrderNameOnCard = (string)ShoppingCartOrderComplete.Element("nameoncard"),
        ShoppingCartOrderCardNumber = (string)ShoppingCartOrderComplete.Element("cardnumber"),
        ShoppingCartOrderExpirationMonth = (int)ShoppingCartOrderComplete.Element("expirationmonth"),
        ShoppingCartOrderExpirationYear = (int)ShoppingCartOrderComplete.Element("expirationyear"),
        ShoppingCartOrderCVV = (int)ShoppingCartOrderComplete.Element("cvv"),
        ShoppingCartOrderCardTypeGuid = (Guid)ShoppingCartOrderComplete.Element("cardtypeguid"),
        ShoppingCartOrderTotal = (decimal)ShoppingCartOrderComplete.Element("total"),
        ShoppingCartOrderShippingTotal = (decimal)ShoppingCartOrderComplete.Element("shippingtotal"),
        ShoppingCartOrderTaxTotal = (decimal)ShoppingCartOrderComplete.Element("taxtotal"),
        ShoppingCartOrderSubTotal = (decimal)ShoppingCartOrderComplete.Element("subtotal"),
        ShoppingCartOrderTotalItems = (int)ShoppingCartOrderComplete.Element("totalitems"),
        ShoppingCartOrderDate = (DateTime)ShoppingCartOrderComplete.Element("date"),
        ShoppingCartOrderPaymentReference = (string)ShoppingCartOrderComplete.Element("paymentreference"),
        ShoppingCartOrderPaymentDate = (DateTime)ShoppingCartOrderComplete.Element("paymentdate"),
        ShoppingCartOrderPaymentAmount = (decimal)ShoppingCartOrderComplete.Element("paymentamount"),
        ShoppingCartOrderPaymentAcknowledgement = (string)ShoppingCartOrderComplete.Element("paymentacknowledgement"),
        ShoppingCartOrderPaymentTypeID = (int)ShoppingCartOrderComplete.Element("paymenttypeid"),
        ShoppingCartOrderStatusID = (int)ShoppingCartOrderComplete.Element("statusid"),
        ShoppingCartOrderPaymentStatusID = (int)ShoppingCartOrderComplete.Element("paymentstatusid"),
        ShoppingCartOrderCompleteShipTypeID = (int)ShoppingCartOrderComplete.Element("shiptypeid"),
        ShoppingCartOrderCompleteShipTypeDescription = (string)ShoppingCartOrderComplete.Element("shiptypedescription"),
        ShoppingCartOrderCompleteNotes = PageUtilities.RemoveCDATAElements((string)ShoppingCartOrderComplete.Element("notes")),
        ShoppingCartOrderCompleteItems =
                           from oi in ShoppingCartOrderComplete.Elements("item")
                           select new ShoppingCartOrderCompleteItem()
                           {
                             // ShoppingCartOrderCompleteItems is a deferred query that holds a
                             // reference to the order element. These casts run only when the
                             // sequence is enumerated, and again on each enumeration. A missing
                             // price, productguid or quantity throws at that point, a missing
                             // productname gives null, and an order with no item children yields
                             // an empty sequence.
                             OrderProductPrice = (decimal)oi.Attribute("productprice"),
                             ProductGuid = (Guid)oi.Attribute("productguid"),
                             Quantity = (int)oi.Attribute("quantity"),
                             ProductName = (string)oi.Attribute("productname")
                           }
      };
    }

    /// <summary>
    /// Returns every order, mapped like FillShoppingCartOrderComplete except that
    /// ShoppingCartOrderCompleteItems is not assigned, so line items are never read. The file is
    /// loaded once, when the method is called, but orders are mapped only as the result is
    /// enumerated. A malformed order therefore throws partway through that enumeration, and
    /// enumerating twice builds new objects.
    /// </summary>
    public static IEnumerable<ShoppingCartOrderComplete> LoadAllShoppingCartOrderCompletes()
    {
      XDocument xml = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartordercomplete.xml"));

      // Descendants matches order elements at any depth, not only direct children of the root.
      return from o in xml.Descendants("order")
                                      select new ShoppingCartOrderComplete()
                                      {
                                        // This projection repeats FillShoppingCartOrderComplete; a
                                        // change to the stored format must be made here, there and
                                        // in LoadShoppingCartOrderCompleteByGuid.
                                        ShoppingCartOrderCompleteGuid = (Guid)o.Attribute("guid"),
                                        ShoppingCartBuyerGuid = (Guid)o.Attribute("buyerguid"),
                                        ShoppingCartBuyerUserGuid = (Guid)o.Attribute("userguid"),
                                        ShoppingCartBuyerBillFirstName = (string)o.Element("billfirstname"),
                                        ShoppingCartBuyerBillLastName = (string)o.Element("billlastname"),
                                        ShoppingCartBuyerBillAddress = (string)o.Element("billaddress"),
                                        ShoppingCartBuyerBillAddress2 = (string)o.Element("billaddress2"),
                                        ShoppingCartBuyerBillCity = (string)o.Element("billcity"),
                                        ShoppingCartBuyerBillState = (string)o.Element("billstate"),
                                        ShoppingCartBuyerBillZip = (string)o.Element("billzip"),
                                        ShoppingCartBuyerBillCountry = (string)o.Element("billcountry"),
                                        ShoppingCartBuyerBillCompany = (string)o.Element("billcompany"),
                                        ShoppingCartBuyerPhone = (string)o.Element("phone"),
                                        ShoppingCartBuyerEmail = (string)o.Element("email"),
                                        ShoppingCartBuyerShipFirstName = (string)o.Element("shipfirstname"),
                                        ShoppingCartBuyerShipLastName = (string)o.Element("shiplastname"),
                                        ShoppingCartBuyerShipAddress = (string)o.Element("shipaddress"),
                                        ShoppingCartBuyerShipAddress2 = (string)o.Element("shipaddress2"),
                                        ShoppingCartBuyerShipCity = (string)o.Element("shipcity"),
                                        ShoppingCartBuyerShipState = (string)o.Element("shipstate"),
                                        ShoppingCartBuyerShipZip = (string)o.Element("shipzip"),
                                        ShoppingCartBuyerShipCountry = (string)o.Element("shipcountry"),
                                        ShoppingCartBuyerShipCompany = (string)o.Element("shipcompany"),
                                        ShoppingCartOrderGuid = (Guid)o.Attribute("guid"),
                                        CartGuid = (Guid)o.Attribute("cartguid"),
                                        ShoppingCartOrderNameOnCard = (string)o.Element("nameoncard"),
                                        ShoppingCartOrderCardNumber = (string)o.Element("cardnumber"),
                                        ShoppingCartOrderExpirationMonth = (int)o.Element("expirationmonth"),
                                        ShoppingCartOrderExpirationYear = (int)o.Element("expirationyear"),
                                        ShoppingCartOrderCVV = (int)o.Element("cvv"),
                                        ShoppingCartOrderCardTypeGuid = (Guid)o.Element("cardtypeguid"),
                                        ShoppingCartOrderTotal = (decimal)o.Element("total"),
                                        ShoppingCartOrderShippingTotal = (decimal)o.Element("shippingtotal"),
                                        ShoppingCartOrderTaxTotal = (decimal)o.Element("taxtotal"),
                                        ShoppingCartOrderSubTotal = (decimal)o.Element("subtotal"),
                                        ShoppingCartOrderTotalItems = (int)o.Element("totalitems"),
                                        ShoppingCartOrderDate = (DateTime)o.Element("date"),
                                        ShoppingCartOrderPaymentReference = (string)o.Element("paymentreference"),
                                        ShoppingCartOrderPaymentDate = (DateTime)o.Element("paymentdate"),
                                        ShoppingCartOrderPaymentAmount = (decimal)o.Element("paymentamount"),
                                        ShoppingCartOrderPaymentAcknowledgement = (string)o.Element("paymentacknowledgement"),
                                        ShoppingCartOrderPaymentTypeID = (int)o.Element("paymenttypeid"),
                                        ShoppingCartOrderStatusID = (int)o.Element("statusid"),
                                        ShoppingCartOrderPaymentStatusID = (int)o.Element("paymentstatusid"),
                                        ShoppingCartOrderCompleteShipTypeID = (int)o.Element("shiptypeid"),
                                        ShoppingCartOrderCompleteShipTypeDescription = (string)o.Element("shiptypedescription"),
                                        ShoppingCartOrderCompleteNotes = PageUtilities.RemoveCDATAElements((string)o.Element("notes"))
                                      };
    }

    /// <summary>
    /// Overwrites the stored fields of the order matching ShoppingCartOrderCompleteGuid. Returns
    /// true only if that order existed and the file was saved. buyerguid and existing item children
    /// are left unchanged.
    /// </summary>
    public static bool UpdateShoppingCartOrderComplete(ShoppingCartOrderComplete ShoppingCartOrderComplete)
    {
      bool updated = false;
      try
      {
        // The whole read-modify-write is under the lock so that a concurrent writer cannot load
        // the old contents and save over this change.
        lock (FileLock)
        {
          XDocument xml = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartordercomplete.xml"));
          // A missing or malformed guid on an earlier order makes this cast throw, which the catch
          // turns into false.
          XElement xe =
            xml.Descendants("order")
                .Where(e => (Guid)e.Attribute("guid") == ShoppingCartOrderComplete.ShoppingCartOrderCompleteGuid)
                .FirstOrDefault();

          if (xe != null)
          {
            xe.SetAttributeValue("guid", ShoppingCartOrderComplete.ShoppingCartOrderCompleteGuid);
            xe.SetAttributeValue("userguid", ShoppingCartOrderComplete.ShoppingCartBuyerUserGuid);
            // SetElementValue replaces the child's content, creates the child if it is absent, and
            // removes it when the value is null. A null bill first name therefore deletes
            // billfirstname, which later reads as null instead of the empty string an add would
            // produce.
            xe.SetElementValue("billfirstname", ShoppingCartOrderComplete.ShoppingCartBuyerBillFirstName);
            xe.SetElementValue("billlastname", ShoppingCartOrderComplete.ShoppingCartBuyerBillLastName);
            xe.SetElementValue("billaddress", ShoppingCartOrderComplete.ShoppingCartBuyerBillAddress);
            xe.SetElementValue("billaddress2", ShoppingCartOrderComplete.ShoppingCartBuyerBillAddress2);
            xe.SetElementValue("billcity", ShoppingCartOrderComplete.ShoppingCartBuyerBillCity);
            xe.SetElementValue("billstate", ShoppingCartOrderComplete.ShoppingCartBuyerBillState);
            xe.SetElementValue("billzip", ShoppingCartOrderComplete.ShoppingCartBuyerBillZip);
            xe.SetElementValue("billcountry", ShoppingCartOrderComplete.ShoppingCartBuyerBillCountry);
            xe.SetElementValue("billcompany", ShoppingCartOrderComplete.ShoppingCartBuyerBillCompany);
            xe.SetElementValue("phone", ShoppingCartOrderComplete.ShoppingCartBuyerPhone);
            xe.SetElementValue("email", ShoppingCartOrderComplete.ShoppingCartBuyerEmail);
            xe.SetElementValue("shipfirstname", ShoppingCartOrderComplete.ShoppingCartBuyerShipFirstName);
            xe.SetElementValue("shiplastname", ShoppingCartOrderComplete.ShoppingCartBuyerShipLastName);
            xe.SetElementValue("shipaddress", ShoppingCartOrderComplete.ShoppingCartBuyerShipAddress);
            xe.SetElementValue("shipaddress2", ShoppingCartOrderComplete.ShoppingCartBuyerShipAddress2);
            xe.SetElementValue("shipcity", ShoppingCartOrderComplete.ShoppingCartBuyerShipCity);
            xe.SetElementValue("shipstate", ShoppingCartOrderComplete.ShoppingCartBuyerShipState);
            xe.SetElementValue("shipzip", ShoppingCartOrderComplete.ShoppingCartBuyerShipZip);
            xe.SetElementValue("shipcountry", ShoppingCartOrderComplete.ShoppingCartBuyerShipCountry);
            xe.SetElementValue("shipcompany", ShoppingCartOrderComplete.ShoppingCartBuyerShipCompany);
            // If these children are absent, SetElementValue appends them at the end of the order;
            // the readers find children by name, so their position does not matter.
            xe.SetElementValue("shiptypeid", ShoppingCartOrderComplete.ShoppingCartOrderCompleteShipTypeID);
            xe.SetElementValue("shiptypedescription", ShoppingCartOrderComplete.ShoppingCartOrderCompleteShipTypeDescription);
            xe.SetAttributeValue("cartguid", ShoppingCartOrderComplete.CartGuid);
            xe.SetElementValue("nameoncard", ShoppingCartOrderComplete.ShoppingCartOrderNameOnCard);
            // Masking is applied on every update, so a number that was already masked goes through
            // MaskCardNumber again.
            xe.SetElementValue("cardnumber", ShoppingCartOrderUtilities.MaskCardNumber(ShoppingCartOrderComplete.ShoppingCartOrderCardNumber));
            xe.SetElementValue("expirationmonth", ShoppingCartOrderComplete.ShoppingCartOrderExpirationMonth);
            xe.SetElementValue("expirationyear", ShoppingCartOrderComplete.ShoppingCartOrderExpirationYear);
            // cvv is written as 0 whatever ShoppingCartOrderCVV holds, the same as in the add.
            xe.SetElementValue("cvv", 0);
            xe.SetElementValue("cardtypeguid", ShoppingCartOrderComplete.ShoppingCartOrderCardTypeGuid);
            xe.SetElementValue("total", ShoppingCartOrderComplete.ShoppingCartOrderTotal);
            xe.SetElementValue("shippingtotal", ShoppingCartOrderComplete.ShoppingCartOrderShippingTotal);
            xe.SetElementValue("taxtotal", ShoppingCartOrderComplete.ShoppingCartOrderTaxTotal);
            xe.SetElementValue("subtotal", ShoppingCartOrderComplete.ShoppingCartOrderSubTotal);
            xe.SetElementValue("totalitems", ShoppingCartOrderComplete.ShoppingCartOrderTotalItems);
            // DateTime is written through XmlConvert in round-trip form, which the readers'
            // (DateTime) casts parse back.
            xe.SetElementValue("date", ShoppingCartOrderComplete.ShoppingCartOrderDate);
            xe.SetElementValue("paymentreference", ShoppingCartOrderComplete.ShoppingCartOrderPaymentReference);
            xe.SetElementValue("paymentdate", ShoppingCartOrderComplete.ShoppingCartOrderPaymentDate);
            xe.SetElementValue("paymentamount", ShoppingCartOrderComplete.ShoppingCartOrderPaymentAmount);
            xe.SetElementValue("paymentacknowledgement", ShoppingCartOrderComplete.ShoppingCartOrderPaymentAcknowledgement);
            xe.SetElementValue("paymenttypeid", ShoppingCartOrderComplete.ShoppingCartOrderPaymentTypeID);
            xe.SetElementValue("statusid", ShoppingCartOrderComplete.ShoppingCartOrderStatusID);
            xe.SetElementValue("paymentstatusid", ShoppingCartOrderComplete.ShoppingCartOrderPaymentStatusID);
            // Only this method runs notes through SanitizeXmlString and AddCDATAElements before
            // storing them; the add stores them unchanged.
            xe.SetElementValue("notes", PageUtilities.AddCDATAElements(PageUtilities.SanitizeXmlString(ShoppingCartOrderComplete.ShoppingCartOrderCompleteNotes)));
          }

          xml.Save(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartordercomplete.xml"));

          // Assigned only after a successful save, so true means the order was found and the
          // change reached disk.
          updated = xe != null;
        }
      }
      catch (Exception)
      {
        // A load, cast or save failure gives the same false as a missing order.
        updated = false;
      }

      return updated;
    }

    /// <summary>
    /// Appends one item to the matching order and returns true only when the order was found and
    /// the file saved. Each call adds a new element even if the product is already listed;
    /// quantities are not merged. For example, quantity 2 at 9.99 is stored as quantity="2"
    /// productprice="9.99".
    /// </summary>
    public static bool InsertShoppingCartItem(Guid ShoppingCartOrderCompleteGuid, Guid ProductGuid, int Quantity, decimal OrderProductPrice, string ProductName)
    {
      bool added = false;
      try
      {
        lock (FileLock)
        {
          XDocument xml = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartordercomplete.xml"));
          // Parses each guid attribute, unlike DeleteShoppingCartOrderComplete's string match; a
          // malformed earlier guid throws and leads to false.
          XElement xe =
            xml.Descendants("order")
            .Where(e => (Guid)e.Attribute("guid") == ShoppingCartOrderCompleteGuid)
            .FirstOrDefault();

          if (xe != null)
          {
            // A null ProductName makes the XAttribute constructor throw ArgumentNullException, so
            // the method returns false.
            xe.Add(new XElement("item",
            new XAttribute("productguid", ProductGuid),
            new XAttribute("quantity", Quantity),
            new XAttribute("productprice", OrderProductPrice),
            new XAttribute("productname", ProductName)));
          }

          xml.Save(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartordercomplete.xml"));
          // Set after the save, so a failed save skips this line and leaves added false.
          added = xe != null;
        }

      }
      catch (Exception)
      {
        added = false;
      }
      return added;

    }

    /// <summary>
    /// Returns every order whose guid equals the argument, each mapped with its line items. The
    /// result is normally zero or one order, but more if guids are duplicated. It is never null; a
    /// missing order gives an empty sequence.
    /// </summary>
    public static IEnumerable<ShoppingCartOrderComplete> LoadShoppingCartOrderCompleteByGuid(Guid OrderCompleteGuid)
    {
      XDocument xml = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartordercomplete.xml"));

      // The where clause runs only during enumeration and scans the whole file instead of stopping
      // at the first match, so a guid error on any order surfaces then.
      return from o in xml.Descendants("order")
                                      where (Guid)o.Attribute("guid") == OrderCompleteGuid
                                      select new ShoppingCartOrderComplete()
                                      {
                                        ShoppingCartOrderCompleteGuid = (Guid)o.Attribute("guid"),
                                        ShoppingCartBuyerGuid = (Guid)o.Attribute("buyerguid"),
                                        ShoppingCartBuyerUserGuid = (Guid)o.Attribute("userguid"),
                                        ShoppingCartBuyerBillFirstName = (string)o.Element("billfirstname"),
                                        ShoppingCartBuyerBillLastName = (string)o.Element("billlastname"),
                                        ShoppingCartBuyerBillAddress = (string)o.Element("billaddress"),
                                        ShoppingCartBuyerBillAddress2 = (string)o.Element("billaddress2"),
                                        ShoppingCartBuyerBillCity = (string)o.Element("billcity"),
                                        ShoppingCartBuyerBillState = (string)o.Element("billstate"),
                                        ShoppingCartBuyerBillZip = (string)o.Element("billzip"),
                                        ShoppingCartBuyerBillCountry = (string)o.Element("billcountry"),
                                        ShoppingCartBuyerBillCompany = (string)o.Element("billcompany"),
                                        ShoppingCartBuyerPhone = (string)o.Element("phone"),
                                        ShoppingCartBuyerEmail = (string)o.Element("email"),
                                        ShoppingCartBuyerShipFirstName = (string)o.Element("shipfirstname"),
                                        ShoppingCartBuyerShipLastName = (string)o.Element("shiplastname"),
                                        ShoppingCartBuyerShipAddress = (string)o.Element("shipaddress"),
                                        ShoppingCartBuyerShipAddress2 = (string)o.Element("shipaddress2"),
                                        ShoppingCartBuyerShipCity = (string)o.Element("shipcity"),
                                        ShoppingCartBuyerShipState = (string)o.Element("shipstate"),
                                        ShoppingCartBuyerShipZip = (string)o.Element("shipzip"),
                                        ShoppingCartBuyerShipCountry = (string)o.Element("shipcountry"),
                                        ShoppingCartBuyerShipCompany = (string)o.Element("shipcompany"),
                                        ShoppingCartOrderGuid = (Guid)o.Attribute("guid"),
                                        CartGuid = (Guid)o.Attribute("cartguid"),
                                        ShoppingCartOrderNameOnCard = (string)o.Element("nameoncard"),
                                        ShoppingCartOrderCardNumber = (string)o.Element("cardnumber"),
                                        ShoppingCartOrderExpirationMonth = (int)o.Element("expirationmonth"),
                                        ShoppingCartOrderExpirationYear = (int)o.Element("expirationyear"),
                                        ShoppingCartOrderCVV = (int)o.Element("cvv"),
                                        ShoppingCartOrderCardTypeGuid = (Guid)o.Element("cardtypeguid"),
                                        ShoppingCartOrderTotal = (decimal)o.Element("total"),
                                        ShoppingCartOrderShippingTotal = (decimal)o.Element("shippingtotal"),
                                        ShoppingCartOrderTaxTotal = (decimal)o.Element("taxtotal"),
                                        ShoppingCartOrderSubTotal = (decimal)o.Element("subtotal"),
                                        ShoppingCartOrderTotalItems = (int)o.Element("totalitems"),
                                        ShoppingCartOrderDate = (DateTime)o.Element("date"),
                                        ShoppingCartOrderPaymentReference = (string)o.Element("paymentreference"),
                                        ShoppingCartOrderPaymentDate = (DateTime)o.Element("paymentdate"),
                                        ShoppingCartOrderPaymentAmount = (decimal)o.Element("paymentamount"),
                                        ShoppingCartOrderPaymentAcknowledgement = (string)o.Element("paymentacknowledgement"),
                                        ShoppingCartOrderPaymentTypeID = (int)o.Element("paymenttypeid"),
                                        ShoppingCartOrderStatusID = (int)o.Element("statusid"),
                                        ShoppingCartOrderPaymentStatusID = (int)o.Element("paymentstatusid"),
                                        ShoppingCartOrderCompleteShipTypeID = (int)o.Element("shiptypeid"),
                                        ShoppingCartOrderCompleteShipTypeDescription = (string)o.Element("shiptypedescription"),
                                        ShoppingCartOrderCompleteNotes = PageUtilities.RemoveCDATAElements((string)o.Element("notes")),
                                        ShoppingCartOrderCompleteItems =
                                          from oi in o.Elements("item")
                                          select new ShoppingCartOrderCompleteItem()
                                          {
                                            // This inner query is built for each order during the
                                            // outer enumeration, but its attribute casts run only
                                            // when the item sequence itself is enumerated.
                                            OrderProductPrice = (decimal)oi.Attribute("productprice"),
                                            ProductGuid = (Guid)oi.Attribute("productguid"),
                                            Quantity = (int)oi.Attribute("quantity"),
                                            ProductName = (string)oi.Attribute("productname")
                                          }
                                      };


    }
  }
}
