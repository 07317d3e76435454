/*
 * A plain mutable record for one review, like the comment record plus a rating: every property
 * reads and writes its own private field with nothing checked. A new instance starts with
 * Guid.Empty guids, false for active, null strings, DateTime.MinValue for the date, and zero for
 * both rating and order.
 */
using System;

namespace PelraTor {
	public class ProductReview {
	
		private Guid productreviewguid;
		private Guid productguid;
		private bool productreviewactive;
		private string productreviewname;
		private string productreviewemail;
		private string productreviewtext;
		private DateTime productreviewdate;
		private int productreviewrating;
		private int productrevieworder;

		public Guid ProductReviewGuid {
			get { return productreviewguid; }
			set { productreviewguid = value; }
		}
	
		public Guid ProductGuid {
			get { return productguid; }
			set { productguid = value; }
		}
	
		public bool ProductReviewActive {
			get { return productreviewactive; }
			set { productreviewactive = value; }
		}
	
		public string ProductReviewName {
			get { return productreviewname; }
			set { productreviewname  = value; }
		}
	
		public string ProductReviewEmail {
			get { return productreviewemail; }
			set { productreviewemail  = value; }
		}
	
		public string ProductReviewText {
			get { return productreviewtext; }
			set { productreviewtext  = value; }
		}
	
		public DateTime ProductReviewDate {
			get { return productreviewdate; }
			set { productreviewdate = value; }
		}
	
		public int ProductReviewOrder {
			get { return productrevieworder; }
			set { productrevieworder  = value; }
		}

		/// <summary>
		/// No range is enforced, so any int, including 0 or a negative value, is kept as given.
		/// </summary>
		public int ProductReviewRating {
			get { return productreviewrating; }
			set { productreviewrating  = value; }
		}
	}
}
