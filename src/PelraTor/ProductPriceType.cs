/*
 * Holds one price type record, with guid, numeric ID, name and description, and nests the
 * ProductPriceTypes enum of named price types.
 */
using System;

namespace PelraTor
{
    public class ProductPriceType
    {
        private Guid _ProductPriceTypeGuid;
        private int _ProductPriceTypeID;
        private string _ProductPriceTypeName;
        private string _ProductPriceTypeDescription;

        public Guid ProductPriceTypeGuid
        {
            get { return _ProductPriceTypeGuid; }
            set { _ProductPriceTypeGuid = value; }
        }
        public int ProductPriceTypeID
        {
            get { return _ProductPriceTypeID; }
            set { _ProductPriceTypeID = value; }
        }
        public string ProductPriceTypeName
        {
            get { return _ProductPriceTypeName; }
            set { _ProductPriceTypeName = value; }
        }
        public string ProductPriceTypeDescription
        {
            get { return _ProductPriceTypeDescription; }
            set { _ProductPriceTypeDescription = value; }
        }

        public ProductPriceType()
        {
        }

        /// <summary>
        /// The members have explicit values starting at 1. An int of 0, which is the default for an
        /// unset int, casts to no named member. Reordering the members would not change their
        /// numbers.
        /// </summary>
        public enum ProductPriceTypes : int
        {
            NORMAL = 1,
            CLICK_FOR_PRICE = 2,
            CALL_FOR_PRICE = 3,
            CALL_FOR_INSTALLED_PRICE = 4,
            DO_NOT_DISPLAY = 5
        }
    }
}
