/*
 * Integer codes for whether an order is paid, as class constants.
 */
namespace Branodex.ShoppingCart
{
    public class ShoppingCartOrderPaymentStatus
    {
        public const int Paid = 1;
        public const int Unpaid = 2;
    }
}
