using System;

namespace Branodex.ShoppingCart
{
    /// <summary>
    /// One credit card type of shoppingcartcreditcardtypes.xml.
    /// </summary>
    public class ShoppingCartCreditCardTypes
    {
        public Guid ShoppingCartCreditCardTypeGuid { get; set; }
        public string ShoppingCartCreditCardTypeDescription { get; set; }
    }
}
