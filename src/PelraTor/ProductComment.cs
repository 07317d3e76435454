/*
 * A plain mutable record for one comment: each property reads and writes its own private field
 * with no checks or conversion. A new instance keeps the defaults: Guid.Empty guids, false for
 * active, null strings, DateTime.MinValue for the date and 0 for order.
 */
using System;

namespace PelraTor {
	public class ProductComment {
	
		private Guid productcommentguid;
		private Guid productguid;
		private bool productcommentactive;
		private string productcommentname;
		private string productcommentemail;
		private string productcommenttext;
		private DateTime productcommentdate;
		private int productcommentorder;

		public Guid ProductCommentGuid {
			get { return productcommentguid; }
			set { productcommentguid = value; }
		}
	
		public Guid ProductGuid {
			get { return productguid; }
			set { productguid = value; }
		}
	
		public bool ProductCommentActive {
			get { return productcommentactive; }
			set { productcommentactive = value; }
		}
	
		public string ProductCommentName {
			get { return productcommentname; }
			set { productcommentname  = value; }
		}
	
		public string ProductCommentEmail {
			get { return productcommentemail; }
			set { productcommentemail  = value; }
		}
	
		public string ProductCommentText {
			get { return productcommenttext; }
			set { productcommenttext  = value; }
		}
	
		public DateTime ProductCommentDate {
			get { return productcommentdate; }
			set { productcommentdate = value; }
		}

		/// <summary>
		/// Stores any int as given. Nothing in this class sorts by it or keeps the values unique.
		/// </summary>
		public int ProductCommentOrder {
			get { return productcommentorder; }
			set { productcommentorder  = value; }
		}
	}
}
