/*
 * Wraps a sequence of cart items in a private auto-property.
 */
using System.Collections.Generic;

namespace Branodex.ShoppingCart
{
    public class ShoppingCartItems
    {
        private IEnumerable<ShoppingCartItem> items { get; set; }
    }
}
