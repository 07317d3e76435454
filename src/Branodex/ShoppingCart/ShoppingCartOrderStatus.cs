/*
 * Integer codes for an order's lifecycle state, numbered one to six as class constants.
 */
namespace Branodex.ShoppingCart
{
    public class ShoppingCartOrderStatus
    {
        public const int Active = 1;
        public const int Cancelled = 2;
        public const int Pending = 3;
        public const int Deleted = 4;
        public const int Fake = 5;
        public const int Shipped = 6;
    }
}
