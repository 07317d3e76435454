/*
 * A plain record for one shipping provider, with a nested enum of provider kinds. Its properties
 * pass straight to private fields without checks.
 */
using System;

namespace PelraTor {
	public class ProductShipProvider {
	
		/// <summary>
		/// Members are numbered from zero in declared order, ANY = 0 up to OTHER = 5. Nothing in
		/// this class links them to ProductShipProviderID.
		/// </summary>
		public enum ProductShipProviders {
			ANY,USPS,FEDEX,UPS,FREIGHT,OTHER
		}
	
		private Guid productshipproviderguid;
		private int productshipproviderid;
		private string productshipprovidername;
		private string productshipproviderdescription;

		public Guid ProductShipProviderGuid {
			get { return productshipproviderguid; }
			set { productshipproviderguid = value; }
		}
	
		public int ProductShipProviderID {
			get { return productshipproviderid; }
			set { productshipproviderid  = value; }
		}
	
		public string ProductShipProviderName {
			get { return productshipprovidername; }
			set { productshipprovidername  = value; }
		}
	
		public string ProductShipProviderDescription {
			get { return productshipproviderdescription; }
			set { productshipproviderdescription  = value; }
		}
	}
}
