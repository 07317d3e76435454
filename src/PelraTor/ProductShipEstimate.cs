/*
 * Holds one shipping estimate as a plain set of get/set properties: a Guid, an integer ID, a name,
 * a description and a lead time in days, each backed by its own field with no checks. A nested
 * enum lists the named estimate categories, but nothing here ties its members to the lead-day
 * value.
 */
using System;

namespace PelraTor
{
    public class ProductShipEstimate
    {
        System.Guid productshipestimateguid;
        public System.Guid ProductShipEstimateGuid
        {
            get { return productshipestimateguid; }
            set { productshipestimateguid = value; }
        }


        int productshipestimateid;

        public int ProductShipEstimateID
        {
            get { return productshipestimateid; }
            set { productshipestimateid = value; }
        }

        string productshipestimatename;
        public string ProductShipEstimateName
        {
            get { return productshipestimatename; }
            set { productshipestimatename = value; }
        }

        string productshipestimatedescription;
        public string ProductShipEstimateDescription
        {
            get { return productshipestimatedescription; }
            set { productshipestimatedescription = value; }
        }

        int productshipestimateleaddays;
        /// <summary>
        /// Stored as given, so zero or negative values are accepted.
        /// </summary>
        public int ProductShipEstimateLeadDays
        {
            get { return productshipestimateleaddays; }
            set { productshipestimateleaddays = value; }
        }




        /// <summary>
        /// The members take default values in declaration order, starting at 0 for INSTOCK, so
        /// reordering them changes any number already stored.
        /// </summary>
        public enum ProductShipEstimates
        {
            INSTOCK,
            DAY_ONE_TWO,
            DAY_TWO_THREE,
            DAY_THREE_FIVE,
            DAY_FIVE_PLUS,
            WEEK_ONE,
            WEEK_ONE_TWO,
            WEEK_TWO_THREE,
            MONTH_ONE,
            MOTNH_TWO,
            UNKNOWN,
            NOTSHIPPABLE,
            SPECIAL_ORDER,
            BACKORDERED,
            CALL_FOR_ESTIMATE,
            PREORDERS
        }

    }
}
