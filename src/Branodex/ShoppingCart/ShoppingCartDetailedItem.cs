/*
 * Extends ShoppingCartItem with product values copied beside the cart line, so a view needs no
 * second look-up. It adds no behaviour of its own.
 */
using System;

namespace Branodex.ShoppingCart
{
    /// <summary>
    /// A cart line with the product's name, image, prices and look-up descriptions, as the cart shows it.
    /// </summary>
    public class ShoppingCartDetailedItem : ShoppingCartItem
    {
        public string ProductName { get; set; }
        public string ProductImageLocation { get; set; }
        public string ProductSku { get; set; }
        /// <summary>
        /// The prices are decimal, so sums over lines keep exact cents. Nothing here derives
        /// ProductSavingsPrice from the other two prices.
        /// </summary>
        public decimal ProductPrice { get; set; }
        public decimal ProductRetailPrice { get; set; }
        public decimal ProductSavingsPrice { get; set; }
        public int ProductShipTypeID { get; set; }
        public int ProductShipEstimateID { get; set; }
        public int ProductTaxTypeID { get; set; }
        public int ProductPriceTypeID { get; set; }
        public int ProductStatusID { get; set; }
        public int ProductTypeID { get; set; }
        /// <summary>
        /// Each description pairs with the ID of the same name above. The two are set separately,
        /// and nothing keeps them in step.
        /// </summary>
        public string ProductPriceTypeDescription { get; set; }
        public string ProductShipEstimateDescription { get; set; }
        public string ProductShipTypeDescription { get; set; }
        public string ProductStatusDescription { get; set; }
        public string ProductTaxTypeDescription { get; set; }
        public string ProductTypeDescription { get; set; }
    }
}
