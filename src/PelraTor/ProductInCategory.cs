using System;
using System.Web;




namespace PelraTor
{
    /// <summary>
    /// ProductInCategory is a utility class to maintain the classification of products into categories. A product can be in multiple categories and each category can have many products.
    /// Tis class is used to maintain the associations.
    /// </summary>
    public class ProductInCategory
    {

        /// <summary>
        /// Identifies the link itself, separate from the product and category Guids it joins.
        /// </summary>
        private Guid _ProductInCategoryGuid;
        public Guid ProductInCategoryGuid
        {
            get { return _ProductInCategoryGuid; }
            set { _ProductInCategoryGuid = value; }
        }

        private Guid _ProductCategoryGuid;
        public Guid ProductCategoryGuid
        {
            get { return _ProductCategoryGuid; }
            set { _ProductCategoryGuid = value; }
        }


        private Guid _ProductGuid;
        public Guid ProductGuid
        {
            get { return _ProductGuid; }
            set { _ProductGuid = value; }
        }



       
        



    }
}
