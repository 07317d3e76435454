/*
 * Holds one blog category's data as plain get/set properties, with no validation or behaviour of
 * its own.
 */
using System;
using System.Web;
using System.Xml.XPath;

namespace Branodex
{
    public class BlogCategory
    {
		/// <summary>
		/// Guid fields default to Guid.Empty when never set, and string fields default to null.
		/// </summary>
		private Guid _BlogCategoryGuid;

		public Guid BlogCategoryGuid
		{
			get { return _BlogCategoryGuid; }
			set { _BlogCategoryGuid = value; }
		}
		private Guid _BlogParentCategoryGuid;

		public Guid BlogParentCategoryGuid
		{
			get { return _BlogParentCategoryGuid; }
			set { _BlogParentCategoryGuid = value; }
		}
		private string _BlogCategoryName;

		public string BlogCategoryName
		{
			get { return _BlogCategoryName; }
			set { _BlogCategoryName = value; }
		}
		private bool _BlogCategoryActive;

		public bool BlogCategoryActive
		{
			get { return _BlogCategoryActive; }
			set { _BlogCategoryActive = value; }
		}
		/// <summary>
		/// Defaults to 0 when never set, and nothing here enforces uniqueness or a range.
		/// </summary>
		private int _BlogCategoryOrder;

		public int BlogCategoryOrder
		{
			get { return _BlogCategoryOrder; }
			set { _BlogCategoryOrder = value; }
		}
		private string _BlogCategoryShortDescription;

		public string BlogCategoryShortDescription
		{
			get { return _BlogCategoryShortDescription; }
			set { _BlogCategoryShortDescription = value; }
		}
		private string _BlogCategoryLongDescription;

		public string BlogCategoryLongDescription
		{
			get { return _BlogCategoryLongDescription; }
			set { _BlogCategoryLongDescription = value; }
		}
		private string _BlogCategoryImage;

		public string BlogCategoryImage
		{
			get { return _BlogCategoryImage; }
			set { _BlogCategoryImage = value; }
		}
		private string _BlogCategoryIcon;

		public string BlogCategoryIcon
		{
			get { return _BlogCategoryIcon; }
			set { _BlogCategoryIcon = value; }
		}

	}
}
