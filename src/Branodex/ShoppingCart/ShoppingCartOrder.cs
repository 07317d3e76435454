/*
 * Carries one order as auto-properties with no logic. The guids tie it to a cart, a buyer and a
 * card type. The decimal totals and the int status and type IDs are stored as given, and nothing
 * here checks that the parts add up to ShoppingCartOrderTotal.
 */
using System;

namespace Branodex.ShoppingCart
{
    /// <summary>
    /// One order of shoppingcartorders.xml: the cart and buyer it is for, the card, the totals and the payment.
    /// </summary>
    public class ShoppingCartOrder
    {
        public Guid ShoppingCartOrderGuid { get; set; }
        public Guid CartGuid { get; set; }
        public Guid ShoppingCartBuyerGuid { get; set; }
        public Guid ShoppingCartOrderCardTypeGuid { get; set; }
        public string ShoppingCartOrderNameOnCard { get; set; }
        public string ShoppingCartOrderCardNumber { get; set; }
        public string ShoppingCartOrderPaymentReference { get; set; }
        public string ShoppingCartOrderPaymentAcknowledgement { get; set; }
        public int ShoppingCartOrderExpirationMonth { get; set; }
        public int ShoppingCartOrderExpirationYear { get; set; }
        public int ShoppingCartOrderCVV { get; set; }
        public int ShoppingCartOrderTotalItems { get; set; }
        public int ShoppingCartOrderPaymentTypeID { get; set; }
        public int ShoppingCartOrderStatusID { get; set; }
        public int ShoppingCartOrderPaymentStatusID { get; set; }
        public decimal ShoppingCartOrderTotal { get; set; }
        public decimal ShoppingCartOrderShippingTotal { get; set; }
        public decimal ShoppingCartOrderTaxTotal { get; set; }
        public decimal ShoppingCartOrderSubTotal { get; set; }
        public decimal ShoppingCartOrderPaymentAmount { get; set; }
        /// <summary>
        /// Both dates default to DateTime.MinValue, so an order whose payment is not yet recorded
        /// shows that value in ShoppingCartOrderPaymentDate unless the caller sets it.
        /// </summary>
        public DateTime ShoppingCartOrderDate { get; set; }
        public DateTime ShoppingCartOrderPaymentDate { get; set; }
    }
}
