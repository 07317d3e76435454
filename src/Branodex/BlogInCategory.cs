using System;

namespace Branodex
{
    /// <summary>
    /// Plain data holder for one link between a blog post and a category in blogincategories.xml.
    /// </summary>
    public class BlogInCategory
    {
		private Guid _BlogInCategoryGuid;

		public Guid BlogInCategoryGuid
		{
			get { return _BlogInCategoryGuid; }
			set { _BlogInCategoryGuid = value; }
		}
		private Guid _BlogCategoryGuid;

		public Guid BlogCategoryGuid
		{
			get { return _BlogCategoryGuid; }
			set { _BlogCategoryGuid = value; }
		}
		private Guid _BlogGuid;

		public Guid BlogGuid
		{
			get { return _BlogGuid; }
			set { _BlogGuid = value; }
		}
	}
}
