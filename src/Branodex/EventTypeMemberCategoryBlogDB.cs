/*
 * Maps four SQL Server tables (dbo.EventTypes, dbo.MemberCategories, dbo.BlogCategories and
 * dbo.Blogs) to LINQ to SQL entity classes, one class per table and one property per column. Each
 * Column attribute names a private field as Storage, so LINQ to SQL fills that field directly when
 * it reads a row, without running the setter or raising events. Setters that do run follow one
 * fixed order: compare, call the Changing hook, raise PropertyChanging, assign, raise
 * PropertyChanged, call the Changed hook. The two change events let a DataContext's change tracker
 * record the original state before an edit and learn which properties changed.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Data.Linq;
using System.Data.Linq.Mapping;
 

namespace Branodex
{
    [global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.EventTypes")]
	public partial class EventTypeDB : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared by every instance of the class. PropertyChanging is always raised with an empty
		/// property name, so listeners learn only that this object is about to change, not which
		/// property. One cached instance avoids an allocation per set.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Key storage. A new object holds 0 here until the database assigns the identity value on
		/// insert.
		/// </summary>
		private int _EventTypeID;
		
		private string _EventTypeTitle;
		
		private int _EventTypeOrder;
		
		private bool _EventTypeIsActive;

		/// <summary>
		/// OnCreated runs on every construction, including when LINQ to SQL builds an object from a
		/// row, before any columns are filled. If no other part of the partial class implements it,
		/// the compiler removes the call.
		/// </summary>
		public EventTypeDB()
		{
			OnCreated();
		}
		
		/// <summary>
		/// IsDbGenerated with an IDENTITY column means the database chooses the key on insert.
		/// AutoSync.OnInsert makes LINQ to SQL copy that generated value back into _EventTypeID
		/// after the insert, without going through this setter.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventTypeID", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int EventTypeID
		{
			get
			{
				return this._EventTypeID;
			}
			set
			{
				// Assigning the value already held does nothing: no hooks run and no events fire,
				// so the object is not marked as modified.
				if ((this._EventTypeID != value))
				{
					// The Changing hook runs while the field still holds the old value.
					// PropertyChanging must also come before the assignment so a tracker can
					// snapshot the original state. If these were moved after the write, the
					// original value would be lost.
					this.OnEventTypeIDChanging(value);
					this.SendPropertyChanging();
					this._EventTypeID = value;
					// PropertyChanged carries the property name, unlike PropertyChanging, which
					// goes out with an empty name.
					this.SendPropertyChanged("EventTypeID");
					this.OnEventTypeIDChanged();
				}
			}
		}
		
		/// <summary>
		/// No CanBeNull=false here, so null is a valid title and maps to SQL NULL. The setter does
		/// not check the 50-character column width.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventTypeTitle", DbType="NVarChar(50)")]
		public string EventTypeTitle
		{
			get
			{
				return this._EventTypeTitle;
			}
			set
			{
				// String != compares contents, not references. A new string with the same text
				// therefore raises no events, and null replaced by null is also no change.
				if ((this._EventTypeTitle != value))
				{
					this.OnEventTypeTitleChanging(value);
					this.SendPropertyChanging();
					this._EventTypeTitle = value;
					this.SendPropertyChanged("EventTypeTitle");
					this.OnEventTypeTitleChanged();
				}
			}
		}
		
		/// <summary>
		/// An Int NOT NULL column maps to a plain int, so a new object starts at 0 until it is set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventTypeOrder", DbType="Int NOT NULL")]
		public int EventTypeOrder
		{
			get
			{
				return this._EventTypeOrder;
			}
			set
			{
				if ((this._EventTypeOrder != value))
				{
					this.OnEventTypeOrderChanging(value);
					this.SendPropertyChanging();
					this._EventTypeOrder = value;
					this.SendPropertyChanged("EventTypeOrder");
					this.OnEventTypeOrderChanged();
				}
			}
		}
		
		/// <summary>
		/// A Bit NOT NULL column maps to a plain bool, so a new object starts as false.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventTypeIsActive", DbType="Bit NOT NULL")]
		public bool EventTypeIsActive
		{
			get
			{
				return this._EventTypeIsActive;
			}
			set
			{
				if ((this._EventTypeIsActive != value))
				{
					this.OnEventTypeIsActiveChanging(value);
					this.SendPropertyChanging();
					this._EventTypeIsActive = value;
					this.SendPropertyChanged("EventTypeIsActive");
					this.OnEventTypeIsActiveChanged();
				}
			}
		}
		
		/// <summary>
		/// A DataContext subscribes here to learn about edits before they happen.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Does nothing when no handler is attached, so objects not tracked by a DataContext pay
		/// only the null check.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// A new args object is built for each call because each one carries a different property
		/// name.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
        /// <summary>
        /// Declarations only, so each call in the setters costs nothing unless another part of the
        /// partial class supplies a body. Such a body must return void, and it runs on every real
        /// change made through the setter.
        /// </summary>
        partial void OnCreated();
        partial void OnEventTypeIDChanging(int value);
        partial void OnEventTypeIDChanged();
        partial void OnEventTypeTitleChanging(string value);
        partial void OnEventTypeTitleChanged();
        partial void OnEventTypeOrderChanging(int value);
        partial void OnEventTypeOrderChanged();
        partial void OnEventTypeIsActiveChanging(bool value);
        partial void OnEventTypeIsActiveChanged();
	}
	[global::System.Data.Linq.Mapping.TableAttribute(Name = "dbo.MemberCategories")]
	public partial class MemberCategoryDB : INotifyPropertyChanging, INotifyPropertyChanged
	{

		/// <summary>
		/// One cached instance serves all MemberCategoryDB objects and is used for every
		/// PropertyChanging raise.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		private int _MemberCategoryID;

		private string _MemberCategoryName;

		/// <summary>
		/// Nullable because the Int column allows NULL; a null here is stored as SQL NULL.
		/// </summary>
		private System.Nullable<int> _MemberCategoryParentID;

		private string _MemberCategoryImage;

		private string _MemberCategoryIcon;

		private string _MemberCategoryShortDescription;

		private string _MemberCategoryLongDescription;
		
		/// <summary>
		/// Nullable, so a category can have no order value at all. Null is distinct from 0.
		/// </summary>
		private System.Nullable<int> _MemberCategoryOrder;

		private string _MemberCategoryUrl;

		/// <summary>
		/// Three states, true, false or null, matching a nullable Bit column.
		/// </summary>
		private System.Nullable<bool> _MemberCategoryActive;
		
		private string _MemberCategoryType;

        /// <summary>
        /// Same construction path as the other classes: OnCreated runs before LINQ to SQL writes
        /// any column fields.
        /// </summary>
        public MemberCategoryDB()
		{
			OnCreated();
		}

		/// <summary>
		/// Database-assigned identity key, refreshed into _MemberCategoryID after insert by
		/// AutoSync.OnInsert.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_MemberCategoryID", AutoSync = AutoSync.OnInsert, DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
		public int MemberCategoryID
		{
			get
			{
				return this._MemberCategoryID;
			}
			set
			{
				if ((this._MemberCategoryID != value))
				{
					this.OnMemberCategoryIDChanging(value);
					this.SendPropertyChanging();
					this._MemberCategoryID = value;
					this.SendPropertyChanged("MemberCategoryID");
					this.OnMemberCategoryIDChanged();
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_MemberCategoryName", DbType = "NVarChar(100)")]
		public string MemberCategoryName
		{
			get
			{
				return this._MemberCategoryName;
			}
			set
			{
				if ((this._MemberCategoryName != value))
				{
					this.OnMemberCategoryNameChanging(value);
					this.SendPropertyChanging();
					this._MemberCategoryName = value;
					this.SendPropertyChanged("MemberCategoryName");
					this.OnMemberCategoryNameChanged();
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_MemberCategoryParentID", DbType = "Int")]
		public System.Nullable<int> MemberCategoryParentID
		{
			get
			{
				return this._MemberCategoryParentID;
			}
			set
			{
				// Comparison on Nullable<int> is lifted: null vs null is equal, so no events fire.
				// Null vs 5 is unequal, as is 3 vs 5; both changes run the full hook and event
				// sequence.
				if ((this._MemberCategoryParentID != value))
				{
					// The hook receives the new nullable value while _MemberCategoryParentID still
					// holds the old one.
					this.OnMemberCategoryParentIDChanging(value);
					this.SendPropertyChanging();
					this._MemberCategoryParentID = value;
					this.SendPropertyChanged("MemberCategoryParentID");
					this.OnMemberCategoryParentIDChanged();
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_MemberCategoryImage", DbType = "NVarChar(200)")]
		public string MemberCategoryImage
		{
			get
			{
				return this._MemberCategoryImage;
			}
			set
			{
				if ((this._MemberCategoryImage != value))
				{
					this.OnMemberCategoryImageChanging(value);
					this.SendPropertyChanging();
					this._MemberCategoryImage = value;
					this.SendPropertyChanged("MemberCategoryImage");
					this.OnMemberCategoryImageChanged();
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_MemberCategoryIcon", DbType = "NVarChar(200)")]
		public string MemberCategoryIcon
		{
			get
			{
				return this._MemberCategoryIcon;
			}
			set
			{
				if ((this._MemberCategoryIcon != value))
				{
					this.OnMemberCategoryIconChanging(value);
					this.SendPropertyChanging();
					this._MemberCategoryIcon = value;
					this.SendPropertyChanged("MemberCategoryIcon");
					this.OnMemberCategoryIconChanged();
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_MemberCategoryShortDescription", DbType = "NVarChar(250)")]
		public string MemberCategoryShortDescription
		{
			get
			{
				return this._MemberCategoryShortDescription;
			}
			set
			{
				if ((this._MemberCategoryShortDescription != value))
				{
					this.OnMemberCategoryShortDescriptionChanging(value);
					this.SendPropertyChanging();
					this._MemberCategoryShortDescription = value;
					this.SendPropertyChanged("MemberCategoryShortDescription");
					this.OnMemberCategoryShortDescriptionChanged();
				}
			}
		}

		/// <summary>
		/// NVarChar(MAX) has no practical length limit here, unlike the sized string columns around
		/// it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_MemberCategoryLongDescription", DbType = "NVarChar(MAX)")]
		public string MemberCategoryLongDescription
		{
			get
			{
				return this._MemberCategoryLongDescription;
			}
			set
			{
				if ((this._MemberCategoryLongDescription != value))
				{
					this.OnMemberCategoryLongDescriptionChanging(value);
					this.SendPropertyChanging();
					this._MemberCategoryLongDescription = value;
					this.SendPropertyChanged("MemberCategoryLongDescription");
					this.OnMemberCategoryLongDescriptionChanged();
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_MemberCategoryOrder", DbType = "Int")]
		public System.Nullable<int> MemberCategoryOrder
		{
			get
			{
				return this._MemberCategoryOrder;
			}
			set
			{
				if ((this._MemberCategoryOrder != value))
				{
					this.OnMemberCategoryOrderChanging(value);
					this.SendPropertyChanging();
					this._MemberCategoryOrder = value;
					this.SendPropertyChanged("MemberCategoryOrder");
					this.OnMemberCategoryOrderChanged();
				}
			}
		}

		/// <summary>
		/// NVarChar(100). The setter does not check length; an over-long value is only rejected by
		/// the database when changes are submitted.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_MemberCategoryUrl", DbType = "NVarChar(100)")]
		public string MemberCategoryUrl
		{
			get
			{
				return this._MemberCategoryUrl;
			}
			set
			{
				if ((this._MemberCategoryUrl != value))
				{
					this.OnMemberCategoryUrlChanging(value);
					this.SendPropertyChanging();
					this._MemberCategoryUrl = value;
					this.SendPropertyChanged("MemberCategoryUrl");
					this.OnMemberCategoryUrlChanged();
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_MemberCategoryActive", DbType = "Bit")]
		public System.Nullable<bool> MemberCategoryActive
		{
			get
			{
				return this._MemberCategoryActive;
			}
			set
			{
				// A change from null to false counts as a real change and raises both events, even
				// though both may read as "not active" to callers.
				if ((this._MemberCategoryActive != value))
				{
					this.OnMemberCategoryActiveChanging(value);
					this.SendPropertyChanging();
					this._MemberCategoryActive = value;
					this.SendPropertyChanged("MemberCategoryActive");
					this.OnMemberCategoryActiveChanged();
				}
			}
		}

		/// <summary>
		/// The narrowest column in this class at NVarChar(10). Null is still allowed, since
		/// CanBeNull is not set to false.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_MemberCategoryType", DbType = "NVarChar(10)")]
		public string MemberCategoryType
		{
			get
			{
				return this._MemberCategoryType;
			}
			set
			{
				if ((this._MemberCategoryType != value))
				{
					this.OnMemberCategoryTypeChanging(value);
					this.SendPropertyChanging();
					this._MemberCategoryType = value;
					this.SendPropertyChanged("MemberCategoryType");
					this.OnMemberCategoryTypeChanged();
				}
			}
		}

        /// <summary>
        /// Raised with the shared empty-name args before each field write.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Sends the cached args object, so every PropertyChanging handler sees an empty property
		/// name.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}

		/// <summary>
		/// Fires after the field has been assigned, so handlers read the new value.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		/// <summary>
		/// Changing hooks receive the same type as their property, including Nullable forms.
		/// Changed hooks take no argument and read the property instead.
		/// </summary>
		partial void OnCreated();
		partial void OnMemberCategoryIDChanging(int value);
		partial void OnMemberCategoryIDChanged();
		partial void OnMemberCategoryNameChanging(string value);
		partial void OnMemberCategoryNameChanged();
		partial void OnMemberCategoryParentIDChanging(System.Nullable<int> value);
		partial void OnMemberCategoryParentIDChanged();
		partial void OnMemberCategoryImageChanging(string value);
		partial void OnMemberCategoryImageChanged();
		partial void OnMemberCategoryIconChanging(string value);
		partial void OnMemberCategoryIconChanged();
		partial void OnMemberCategoryShortDescriptionChanging(string value);
		partial void OnMemberCategoryShortDescriptionChanged();
		partial void OnMemberCategoryLongDescriptionChanging(string value);
		partial void OnMemberCategoryLongDescriptionChanged();
		partial void OnMemberCategoryOrderChanging(System.Nullable<int> value);
		partial void OnMemberCategoryOrderChanged();
		partial void OnMemberCategoryUrlChanging(string value);
		partial void OnMemberCategoryUrlChanged();
		partial void OnMemberCategoryActiveChanging(System.Nullable<bool> value);
		partial void OnMemberCategoryActiveChanged();
		partial void OnMemberCategoryTypeChanging(string value);
		partial void OnMemberCategoryTypeChanged();
	}
    [global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.BlogCategories")]
	public partial class BlogCategoryDB : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Cached args shared by every BlogCategoryDB for its PropertyChanging raises.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _BlogCategoryID;
		
		/// <summary>
		/// The field and property are named BlogCategory1, but the mapped column is BlogCategory,
		/// set through Name in the attribute on the property.
		/// </summary>
		private string _BlogCategory1;
		
		private string _BlogCategoryDescription;
		
		/// <summary>
		/// A plain bool because the column is Bit NOT NULL; new objects start as false.
		/// </summary>
		private bool _BlogCategoryActive;
		
		private int _BlogCategoryOrder;

		/// <summary>
		/// OnCreated runs here as in the other entity classes, before any column data is loaded.
		/// </summary>
		public BlogCategoryDB()
		{
			OnCreated();
		}
		
		/// <summary>
		/// Identity key. A new object holds 0 until the insert, when AutoSync.OnInsert copies back
		/// the database's value.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BlogCategoryID", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int BlogCategoryID
		{
			get
			{
				return this._BlogCategoryID;
			}
			set
			{
				if ((this._BlogCategoryID != value))
				{
					this.OnBlogCategoryIDChanging(value);
					this.SendPropertyChanging();
					this._BlogCategoryID = value;
					this.SendPropertyChanged("BlogCategoryID");
					this.OnBlogCategoryIDChanged();
				}
			}
		}
		
		/// <summary>
		/// Name maps this property to the column BlogCategory. CanBeNull=false declares the column
		/// NOT NULL, yet the setter itself still accepts null without complaint.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="BlogCategory", Storage="_BlogCategory1", DbType="NVarChar(30) NOT NULL", CanBeNull=false)]
		public string BlogCategory1
		{
			get
			{
				return this._BlogCategory1;
			}
			set
			{
				if ((this._BlogCategory1 != value))
				{
					this.OnBlogCategory1Changing(value);
					this.SendPropertyChanging();
					this._BlogCategory1 = value;
					// The event reports the property name BlogCategory1, not the column name, so
					// bindings and listeners must use BlogCategory1.
					this.SendPropertyChanged("BlogCategory1");
					this.OnBlogCategory1Changed();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BlogCategoryDescription", DbType="NVarChar(200)")]
		public string BlogCategoryDescription
		{
			get
			{
				return this._BlogCategoryDescription;
			}
			set
			{
				if ((this._BlogCategoryDescription != value))
				{
					this.OnBlogCategoryDescriptionChanging(value);
					this.SendPropertyChanging();
					this._BlogCategoryDescription = value;
					this.SendPropertyChanged("BlogCategoryDescription");
					this.OnBlogCategoryDescriptionChanged();
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL maps to a non-nullable bool, so unlike MemberCategoryActive there is no
		/// null state.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BlogCategoryActive", DbType="Bit NOT NULL")]
		public bool BlogCategoryActive
		{
			get
			{
				return this._BlogCategoryActive;
			}
			set
			{
				if ((this._BlogCategoryActive != value))
				{
					this.OnBlogCategoryActiveChanging(value);
					this.SendPropertyChanging();
					this._BlogCategoryActive = value;
					this.SendPropertyChanged("BlogCategoryActive");
					this.OnBlogCategoryActiveChanged();
				}
			}
		}
		
		/// <summary>
		/// Non-nullable int, defaulting to 0 on new objects.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BlogCategoryOrder", DbType="Int NOT NULL")]
		public int BlogCategoryOrder
		{
			get
			{
				return this._BlogCategoryOrder;
			}
			set
			{
				if ((this._BlogCategoryOrder != value))
				{
					this.OnBlogCategoryOrderChanging(value);
					this.SendPropertyChanging();
					this._BlogCategoryOrder = value;
					this.SendPropertyChanged("BlogCategoryOrder");
					this.OnBlogCategoryOrderChanged();
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// No-op when nothing is subscribed; otherwise it sends the shared empty-name args.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Builds fresh args carrying the name passed by the setter.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
        /// <summary>
        /// Hook declarations for this class; an unimplemented one is removed together with its
        /// calls.
        /// </summary>
        partial void OnCreated();
        partial void OnBlogCategoryIDChanging(int value);
        partial void OnBlogCategoryIDChanged();
        partial void OnBlogCategory1Changing(string value);
        partial void OnBlogCategory1Changed();
        partial void OnBlogCategoryDescriptionChanging(string value);
        partial void OnBlogCategoryDescriptionChanged();
        partial void OnBlogCategoryActiveChanging(bool value);
        partial void OnBlogCategoryActiveChanged();
        partial void OnBlogCategoryOrderChanging(int value);
        partial void OnBlogCategoryOrderChanged();
	}

    [global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Blogs")]
	public partial class BlogDB : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Cached args shared by every BlogDB for its PropertyChanging raises.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _BlogID;
		
		private string _BlogHeading;
		
		private string _BlogQuote;
		
		private string _BlogWriter;
		
		private string _BlogAvatar;
		
		private string _BlogEmail;
		
		/// <summary>
		/// Nullable Bit, so an approval state can be true, false or unset (null).
		/// </summary>
		private System.Nullable<bool> _BlogApproved;
		
		private System.Nullable<int> _BlogOrder;
		
		/// <summary>
		/// Nullable DateTime, so a blog can be stored with no date; null maps to SQL NULL.
		/// </summary>
		private System.Nullable<System.DateTime> _BlogDate;
		
		private string _BlogImageCaption;
		
		private string _BlogImage;
		
		/// <summary>
		/// Non-nullable int, so a new BlogDB starts with 0 views until set.
		/// </summary>
		private int _BlogViews;

        /// <summary>
        /// OnCreated runs before LINQ to SQL loads any column values into the fields.
        /// </summary>
        public BlogDB()
		{
			OnCreated();
		}
		
		/// <summary>
		/// Identity key, filled from the database after insert through AutoSync.OnInsert.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BlogID", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int BlogID
		{
			get
			{
				return this._BlogID;
			}
			set
			{
				if ((this._BlogID != value))
				{
					this.OnBlogIDChanging(value);
					this.SendPropertyChanging();
					this._BlogID = value;
					this.SendPropertyChanged("BlogID");
					this.OnBlogIDChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BlogHeading", DbType="NVarChar(200)")]
		public string BlogHeading
		{
			get
			{
				return this._BlogHeading;
			}
			set
			{
				if ((this._BlogHeading != value))
				{
					this.OnBlogHeadingChanging(value);
					this.SendPropertyChanging();
					this._BlogHeading = value;
					this.SendPropertyChanged("BlogHeading");
					this.OnBlogHeadingChanged();
				}
			}
		}
		
		/// <summary>
		/// NVarChar(MAX), so long text fits without a width limit on this side.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BlogQuote", DbType="NVarChar(MAX)")]
		public string BlogQuote
		{
			get
			{
				return this._BlogQuote;
			}
			set
			{
				if ((this._BlogQuote != value))
				{
					this.OnBlogQuoteChanging(value);
					this.SendPropertyChanging();
					this._BlogQuote = value;
					this.SendPropertyChanged("BlogQuote");
					this.OnBlogQuoteChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BlogWriter", DbType="NVarChar(50)")]
		public string BlogWriter
		{
			get
			{
				return this._BlogWriter;
			}
			set
			{
				if ((this._BlogWriter != value))
				{
					this.OnBlogWriterChanging(value);
					this.SendPropertyChanging();
					this._BlogWriter = value;
					this.SendPropertyChanged("BlogWriter");
					this.OnBlogWriterChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BlogAvatar", DbType="NVarChar(150)")]
		public string BlogAvatar
		{
			get
			{
				return this._BlogAvatar;
			}
			set
			{
				if ((this._BlogAvatar != value))
				{
					this.OnBlogAvatarChanging(value);
					this.SendPropertyChanging();
					this._BlogAvatar = value;
					this.SendPropertyChanged("BlogAvatar");
					this.OnBlogAvatarChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BlogEmail", DbType="NVarChar(150)")]
		public string BlogEmail
		{
			get
			{
				return this._BlogEmail;
			}
			set
			{
				if ((this._BlogEmail != value))
				{
					this.OnBlogEmailChanging(value);
					this.SendPropertyChanging();
					this._BlogEmail = value;
					this.SendPropertyChanged("BlogEmail");
					this.OnBlogEmailChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BlogApproved", DbType="Bit")]
		public System.Nullable<bool> BlogApproved
		{
			get
			{
				return this._BlogApproved;
			}
			set
			{
				if ((this._BlogApproved != value))
				{
					this.OnBlogApprovedChanging(value);
					this.SendPropertyChanging();
					this._BlogApproved = value;
					this.SendPropertyChanged("BlogApproved");
					this.OnBlogApprovedChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BlogOrder", DbType="Int")]
		public System.Nullable<int> BlogOrder
		{
			get
			{
				return this._BlogOrder;
			}
			set
			{
				if ((this._BlogOrder != value))
				{
					this.OnBlogOrderChanging(value);
					this.SendPropertyChanging();
					this._BlogOrder = value;
					this.SendPropertyChanged("BlogOrder");
					this.OnBlogOrderChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BlogDate", DbType="DateTime")]
		public System.Nullable<System.DateTime> BlogDate
		{
			get
			{
				return this._BlogDate;
			}
			set
			{
				// Lifted DateTime comparison looks only at ticks. Two values for the same instant
				// with different DateTimeKind compare equal, so such an assignment raises no
				// events and is not saved. Null vs any date counts as a change.
				if ((this._BlogDate != value))
				{
					this.OnBlogDateChanging(value);
					this.SendPropertyChanging();
					this._BlogDate = value;
					this.SendPropertyChanged("BlogDate");
					this.OnBlogDateChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BlogImageCaption", DbType="NVarChar(150)")]
		public string BlogImageCaption
		{
			get
			{
				return this._BlogImageCaption;
			}
			set
			{
				if ((this._BlogImageCaption != value))
				{
					this.OnBlogImageCaptionChanging(value);
					this.SendPropertyChanging();
					this._BlogImageCaption = value;
					this.SendPropertyChanged("BlogImageCaption");
					this.OnBlogImageCaptionChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BlogImage", DbType="NVarChar(150)")]
		public string BlogImage
		{
			get
			{
				return this._BlogImage;
			}
			set
			{
				if ((this._BlogImage != value))
				{
					this.OnBlogImageChanging(value);
					this.SendPropertyChanging();
					this._BlogImage = value;
					this.SendPropertyChanged("BlogImage");
					this.OnBlogImageChanged();
				}
			}
		}
		
		/// <summary>
		/// Int NOT NULL; the setter accepts any int, including negatives, without checks.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BlogViews", DbType="Int NOT NULL")]
		public int BlogViews
		{
			get
			{
				return this._BlogViews;
			}
			set
			{
				// The setter fires events only when the count actually differs, so writing back
				// the same number does not mark the row as modified.
				if ((this._BlogViews != value))
				{
					this.OnBlogViewsChanging(value);
					this.SendPropertyChanging();
					this._BlogViews = value;
					this.SendPropertyChanged("BlogViews");
					this.OnBlogViewsChanged();
				}
			}
		}
		
		/// <summary>
		/// Raised with the cached empty-name args before any field write.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Does nothing when no handler is attached; otherwise it passes the shared empty-name
		/// args.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Creates a new args object per call, carrying the name passed by the setter.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
        /// <summary>
        /// Each Changing hook can inspect the incoming value while the old one is still stored. The
        /// matching Changed hook runs after both events have fired.
        /// </summary>
        partial void OnCreated();
        partial void OnBlogIDChanging(int value);
        partial void OnBlogIDChanged();
        partial void OnBlogHeadingChanging(string value);
        partial void OnBlogHeadingChanged();
        partial void OnBlogQuoteChanging(string value);
        partial void OnBlogQuoteChanged();
        partial void OnBlogWriterChanging(string value);
        partial void OnBlogWriterChanged();
        partial void OnBlogAvatarChanging(string value);
        partial void OnBlogAvatarChanged();
        partial void OnBlogEmailChanging(string value);
        partial void OnBlogEmailChanged();
        partial void OnBlogApprovedChanging(System.Nullable<bool> value);
        partial void OnBlogApprovedChanged();
        partial void OnBlogOrderChanging(System.Nullable<int> value);
        partial void OnBlogOrderChanged();
        partial void OnBlogDateChanging(System.Nullable<System.DateTime> value);
        partial void OnBlogDateChanged();
        partial void OnBlogImageCaptionChanging(string value);
        partial void OnBlogImageCaptionChanged();
        partial void OnBlogImageChanging(string value);
        partial void OnBlogImageChanged();
        partial void OnBlogViewsChanging(int value);
        partial void OnBlogViewsChanged();
    }
}
