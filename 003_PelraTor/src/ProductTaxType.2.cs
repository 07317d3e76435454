using System;

namespace PelraTor {
	/// <summary>
	/// Data record for one tax category as stored in producttaxtypes.xml.
	/// </summary>
	public class ProductTaxType {
	
		private Guid producttaxtypeguid;
		private int producttaxtypeid;
		private string producttaxtypesname;
		private string producttaxtypedesc;
		
		public Guid ProductTaxTypeGuid {
			get { return producttaxtypeguid; }
			set { producttaxtypeguid = value; }
		}
	
		/// <summary>
		/// Stored as the "id" attribute, and nothing here checks it for uniqueness.
		/// </summary>
		public int ProductTaxTypeID {
			get { return producttaxtypeid; }
			set { producttaxtypeid  = value; }
		}
	
		public string ProductTaxTypeName {
			get { return producttaxtypesname; }
			set { producttaxtypesname  = value; }
		}
	
		public string ProductTaxTypeDescription {
			get { return producttaxtypedesc; }
			set { producttaxtypedesc  = value; }
		}
	}
}
