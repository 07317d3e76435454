/*
 * Integer codes naming how an order was paid, numbered from one.
 */
namespace Branodex.ShoppingCart
{
    public class ShoppingCartOrderPaymentType
    {
        public const int CreditCard = 1;
        public const int Paypal = 2;
        public const int Check = 3;
        public const int Cash = 4;
    }
}
