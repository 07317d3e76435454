using System;

namespace PelraTor {
	/// <summary>
	/// Data record for one product image, tied to its product by ProductGuid. It holds values only
	/// and does no checks.
	/// </summary>
	public class ProductImage {
	
		private Guid productimageguid;
		private Guid productguid;
		private string productimagelocation;
		private string productimagealternatetext;
		private string productimagecaption;
		private bool productimageprimary;
		private bool productimageactive;
		private int productimageorder;
	
		public Guid ProductImageGuid {
			get { return productimageguid; }
			set { productimageguid = value; }
		}
	
		public Guid ProductGuid {
			// The parse of the Guid's own text always succeeds, so this returns the stored value,
			// or Guid.Empty when none was set.
			get {	Guid guid = Guid.Empty;return (Guid.TryParse(productguid.ToString(), out guid)) ? guid : Guid.Empty;	}
			set { productguid = value; }
		}
	
		public string ProductImageLocation {
			get { return productimagelocation; }
			set { productimagelocation  = value; }
		}
	
		public string ProductImageAlternateText {
			get { return productimagealternatetext; }
			set { productimagealternatetext  = value; }
		}
	
		public string ProductImageCaption {
			get { return productimagecaption; }
			set { productimagecaption  = value; }
		}
	
		public bool ProductImagePrimary {
			// The round trip always succeeds and returns the stored flag. Nothing here stops
			// several images of one product from being marked primary.
			get {	bool primary;return (bool.TryParse(productimageprimary.ToString(),out primary)) ? primary : false;	}
			set { productimageprimary = value; }
		}
	
		public bool ProductImageActive {
			// This returns the stored flag unchanged, which is false by default.
			get {	bool active;return (bool.TryParse(productimageactive.ToString(),out active)) ? active : false;	}
			set { productimageactive = value; }
		}
	
		public int ProductImageOrder {
			get { return productimageorder; }
			set { productimageorder  = value; }
		}
	}
}
