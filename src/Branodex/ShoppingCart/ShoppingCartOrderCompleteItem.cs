/*
 * Holds one line of a completed order: the product's Guid, name, the price recorded for that
 * order, and the quantity. Each property reads and writes its own field with no validation.
 */
using System;


namespace Branodex.ShoppingCart
{
    public class ShoppingCartOrderCompleteItem
    {
        /// <summary>
        /// Until set, the Guid is Guid.Empty, price and quantity are zero, and the name is null.
        /// </summary>
        private Guid _product_guid = System.Guid.Empty;
        private string _productname;
        private decimal _product_price = 0;
        private int _quantity = 0;

        #region Class Property Declarations
        public Guid ProductGuid
        {
            get { return _product_guid; }
            set { _product_guid = value; }
        }

        public string ProductName
        {
            get { return _productname; }
            set { _productname = value; }
        }

        public decimal OrderProductPrice
        {
            get { return _product_price; }
            set { _product_price = value; }
        }

        public int Quantity
        {
            get { return _quantity; }
            set { _quantity = value; }
        }
        
        #endregion
     }
}
