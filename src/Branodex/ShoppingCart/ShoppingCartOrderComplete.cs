/*
 * Extends ShoppingCartOrder with a copy of the buyer's contact, billing and shipping details, the
 * chosen ship type and its description, notes, and the items bought, so one object carries
 * everything a finished order shows. It has only auto-properties, and every value comes from
 * whoever fills it.
 */
using System;
using System.Collections.Generic;

namespace Branodex.ShoppingCart
{
    /// <summary>
    /// A finished order of shoppingcartordercomplete.xml: the order, the buyer's details, the ship type, notes and the items bought.
    /// </summary>
    public class ShoppingCartOrderComplete : ShoppingCartOrder
    {
        public Guid ShoppingCartOrderCompleteGuid { get; set; }
        /// <summary>
        /// ShoppingCartBuyerUserGuid is a separate guid from the inherited ShoppingCartBuyerGuid,
        /// and nothing here ties the two together.
        /// </summary>
        public Guid ShoppingCartBuyerUserGuid { get; set; }
        public string ShoppingCartBuyerPhone { get; set; }
        public string ShoppingCartBuyerEmail { get; set; }
        public string ShoppingCartBuyerBillFirstName { get; set; }
        public string ShoppingCartBuyerBillLastName { get; set; }
        public string ShoppingCartBuyerBillAddress { get; set; }
        public string ShoppingCartBuyerBillAddress2 { get; set; }
        public string ShoppingCartBuyerBillCity { get; set; }
        public string ShoppingCartBuyerBillState { get; set; }
        public string ShoppingCartBuyerBillZip { get; set; }
        public string ShoppingCartBuyerBillCountry { get; set; }
        public string ShoppingCartBuyerBillCompany { get; set; }
        public string ShoppingCartBuyerShipFirstName { get; set; }
        public string ShoppingCartBuyerShipLastName { get; set; }
        public string ShoppingCartBuyerShipAddress { get; set; }
        public string ShoppingCartBuyerShipAddress2 { get; set; }
        public string ShoppingCartBuyerShipCity { get; set; }
        public string ShoppingCartBuyerShipState { get; set; }
        public string ShoppingCartBuyerShipZip { get; set; }
        public string ShoppingCartBuyerShipCountry { get; set; }
        public string ShoppingCartBuyerShipCompany { get; set; }
        public int ShoppingCartOrderCompleteShipTypeID { get; set; }
        public string ShoppingCartOrderCompleteShipTypeDescription { get; set; }
        public string ShoppingCartOrderCompleteNotes { get; set; }
        /// <summary>
        /// The items are an IEnumerable that stays null until set. If a lazy query is assigned, it
        /// runs again on each enumeration.
        /// </summary>
        public IEnumerable<ShoppingCartOrderCompleteItem> ShoppingCartOrderCompleteItems { get; set; }
    }
}
