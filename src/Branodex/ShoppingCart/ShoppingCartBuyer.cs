/*
 * Holds one buyer's contact details for a shopping cart: a buyer identifier, a user identifier,
 * separate billing and shipping name, address and company fields, one phone and email, and a date.
 * Each value sits in a private field behind a public property that reads or writes it directly,
 * with no validation or change tracking. Any consistency between fields is left to callers. With
 * no constructor of its own, a new instance starts with empty Guids, null strings and
 * DateTime.MinValue until callers set them.
 */
namespace Branodex.ShoppingCart
{

	/*-- Inheritance hierarchy -------------------------------------------------------------------------------------*
	 * (none)																											*	
	 *--------------------------------------------------------------------------------------------------------------*/

	public class ShoppingCartBuyer
	{
		//== private variables ================================================================

		private System.Guid sbGuid;
		/// <summary>
		/// Like sbGuid above, this stays Guid.Empty until assigned, so an unset value cannot be
		/// told apart from an explicitly empty one.
		/// </summary>
		private System.Guid sbUserGuid;
        /// <summary>
        /// String fields default to null rather than empty, so readers of any unset billing or
        /// shipping value must handle null.
        /// </summary>
        private string sbBillFirstName;
		private string sbBillLastName;
		private string sbBillAddress;
		private string sbBillAddress2;
		private string sbBillCity;
		private string sbBillState;
		private string sbBillZip;
		private string sbBillCountry;
		private string sbBillCompany;
		/// <summary>
		/// Phone and email have no billing or shipping variant, so one value serves both addresses.
		/// </summary>
		private string sbPhone;
		private string sbEmail;
		/// <summary>
		/// The shipping fields mirror the billing set one for one. Nothing here copies billing into
		/// shipping, so a caller wanting the same address must set both.
		/// </summary>
		private string sbShipFirstName;
		private string sbShipLastName;
		private string sbShipAddress;
		private string sbShipAddress2;
		private string sbShipCity;
		private string sbShipState;
		private string sbShipZip;
		private string sbShipCountry;
		private string sbShipCompany;
		/// <summary>
		/// DateTime is a value type, so an unset date reads as DateTime.MinValue, never null.
		/// </summary>
		private System.DateTime sbFirstDate;

		//== public properties =========================================================================================================

		public System.Guid ShoppingCartBuyerGuid { get { return sbGuid; } set { sbGuid = value; } }
		/// <summary>
		/// Each setter stores whatever it gets, including null or empty strings, with no length or
		/// format check.
		/// </summary>
		public System.Guid ShoppingCartBuyerUserGuid { get { return sbUserGuid; } set { sbUserGuid = value; } }
		public string ShoppingCartBuyerBillFirstName { get { return sbBillFirstName; } set { sbBillFirstName = value; } }
		public string ShoppingCartBuyerBillLastName { get { return sbBillLastName; } set { sbBillLastName = value; } }
		public string ShoppingCartBuyerBillAddress { get { return sbBillAddress; } set { sbBillAddress = value; } }
		public string ShoppingCartBuyerBillAddress2 { get { return sbBillAddress2; } set { sbBillAddress2 = value; } }
		public string ShoppingCartBuyerBillCity { get { return sbBillCity; } set { sbBillCity = value; } }
		public string ShoppingCartBuyerBillState { get { return sbBillState; } set { sbBillState = value; } }
		public string ShoppingCartBuyerBillZip { get { return sbBillZip; } set { sbBillZip = value; } }
		public string ShoppingCartBuyerBillCountry { get { return sbBillCountry; } set { sbBillCountry = value; } }
		public string ShoppingCartBuyerBillCompany { get { return sbBillCompany; } set { sbBillCompany = value; } }
		public string ShoppingCartBuyerPhone { get { return sbPhone; } set { sbPhone = value; } }
		public string ShoppingCartBuyerEmail { get { return sbEmail; } set { sbEmail = value; } }
		public string ShoppingCartBuyerShipFirstName { get { return sbShipFirstName; } set { sbShipFirstName = value; } }
		public string ShoppingCartBuyerShipLastName { get { return sbShipLastName; } set { sbShipLastName = value; } }
		public string ShoppingCartBuyerShipAddress { get { return sbShipAddress; } set { sbShipAddress = value; } }
		public string ShoppingCartBuyerShipAddress2 { get { return sbShipAddress2; } set { sbShipAddress2 = value; } }
		public string ShoppingCartBuyerShipCity { get { return sbShipCity; } set { sbShipCity = value; } }
		public string ShoppingCartBuyerShipState { get { return sbShipState; } set { sbShipState = value; } }
		public string ShoppingCartBuyerShipZip { get { return sbShipZip; } set { sbShipZip = value; } }
		public string ShoppingCartBuyerShipCountry { get { return sbShipCountry; } set { sbShipCountry = value; } }
		public string ShoppingCartBuyerShipCompany { get { return sbShipCompany; } set { sbShipCompany = value; } }
		/// <summary>
		/// The stored DateTime is returned unchanged, with no time zone conversion or Kind
		/// adjustment.
		/// </summary>
		public System.DateTime ShoppingCartBuyerFirstDate { get { return sbFirstDate; } set { sbFirstDate = value; } }
	}
}
