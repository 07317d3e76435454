/*
 * A plain mutable record for one image: each property passes straight through to its private
 * field, with no validation of the location, alternate text or caption strings. A fresh instance
 * holds Guid.Empty guids, null strings, false flags and order 0 until they are set.
 */
using System;

namespace PelraTor {
	public class ProductImage {
	
		private Guid productimageguid;
		private Guid productguid;
		/// <summary>
		/// Stored verbatim. Nothing here checks that it names an existing file or path.
		/// </summary>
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
			get { return productguid; }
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
			// Nothing here stops several images of one product from being marked primary.
			get { return productimageprimary; }
			set { productimageprimary = value; }
		}
	
		public bool ProductImageActive {
			get { return productimageactive; }
			set { productimageactive = value; }
		}
	
		/// <summary>
		/// Accepts any int, negative or repeated. This class does no ordering of its own.
		/// </summary>
		public int ProductImageOrder {
			get { return productimageorder; }
			set { productimageorder  = value; }
		}
	}
}
