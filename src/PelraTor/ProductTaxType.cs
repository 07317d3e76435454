/*
 * A plain holder for a tax type's guid, numeric ID, name and description, with a nested enum that
 * names the two numeric tax type codes.
 */
using System;
using System.Web;
using System.Security.Cryptography;

namespace PelraTor
{
	public class ProductTaxType
	{
        private Guid _productTaxTypeGuid;
        private int _productTaxTypeID;
        private string _productTaxTypeName;
        private string _productTaxTypeDescription;

        public Guid ProductTaxTypeGuid
        {
            get { return _productTaxTypeGuid; }
            set { _productTaxTypeGuid = value; }
        }

        public int ProductTaxTypeID
        {
            get { return _productTaxTypeID; }
            set { _productTaxTypeID = value; }
        }

        public string ProductTaxTypeName
        {
            get { return _productTaxTypeName; }
            set { _productTaxTypeName = value; }
        }

        public string ProductTaxTypeDescription
        {
            get { return _productTaxTypeDescription; }
            set { _productTaxTypeDescription = value; }
        }

        /// <summary>
        /// The codes are set explicitly, so NORMAL stays 1 and NON_TAXABLE stays 2 even if the
        /// members are reordered. This keeps them matching stored numeric IDs.
        /// </summary>
        public enum ProductTaxTypes
        {
            NORMAL = 1,
            NON_TAXABLE = 2
        }
	}
}
