/*
 * Holds one cart line as plain data: identifiers that link it to a cart, a user and a product,
 * plus a quantity. Each property reads and writes its own private field directly, with no checks,
 * so unset fields keep their type defaults.
 */
using System;

namespace Branodex.ShoppingCart
{
    public class ShoppingCartItem
    {
        private Guid _shoppingCartItemGuid;
        private Guid _shoppingCartGuid;
        private Guid _shoppingCartUserGuid;
        private Guid _productGuid;
        private int _quantity;

        public Guid ShoppingCartItemGuid
        {
            get { return _shoppingCartItemGuid; }
            set { _shoppingCartItemGuid = value; }
        }

        public Guid ShoppingCartGuid
        {
            get { return _shoppingCartGuid; }
            set { _shoppingCartGuid = value; }
        }

        public Guid ShoppingCartUserGuid
        {
            get { return _shoppingCartUserGuid; }
            set { _shoppingCartUserGuid = value; }
        }

        public Guid ProductGuid
        {
            get { return _productGuid; }
            set { _productGuid = value; }
        }

        /// <summary>
        /// Quantity takes any int, including zero or negative values, because the setter stores
        /// what it is given.
        /// </summary>
        public int Quantity
        {
            get { return _quantity; }
            set { _quantity = value; }
        }
    }
}
