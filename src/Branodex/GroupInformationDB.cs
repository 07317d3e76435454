/*
 * Maps one row of the dbo.GroupInformation table to an object for LINQ to SQL: fifteen columns, an
 * identity key plus contact, address, date and free-text fields. Each property setter compares the
 * new value with its backing field and does nothing if they are equal. Otherwise it raises
 * PropertyChanging, stores the value, and then raises PropertyChanged with the property's name.
 * This lets a DataContext or a UI binding track edits. The two Send methods are the only place
 * either event is raised.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Branodex
{
	/// <summary>
	/// Each Column attribute's Storage names the private field, so LINQ to SQL fills and reads
	/// those fields directly when loading rows. Materializing an entity therefore does not run the
	/// setters or raise change events.
	/// </summary>
	[Table(Name="dbo.GroupInformation")]
	public class GroupInformationDB : INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// A single shared instance with an empty property name is passed to every PropertyChanging
		/// raise. A listener cannot learn from it which property is about to change, only that one
		/// is.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _GroupInformationID;
		
		private string _GroupInformationName;
		
		private string _GroupInformationTitle;
		
		private string _GroupInformationCompany;
		
		private string _GroupInformationEmail;
		
		private string _GroupInformationPhone;
		
		private string _GroupInformationCategory;
		
		private string _GroupInformationAddress;
		
		private string _GroupInformationAddress2;
		
		private string _GroupInformationCity;
		
		private string _GroupInformationState;
		
		private string _GroupInformationZip;
		
		private System.Nullable<System.DateTime> _GroupInformationDate;
		
		private string _GroupInformationFax;
		
		private string _GroupInformationOther;

		public GroupInformationDB()
		{
		}
		
		/// <summary>
		/// The database generates this key (IsDbGenerated), and AutoSync.OnInsert copies the
		/// generated value back into the field after an insert. A new, unsaved object holds the int
		/// default of 0 until then.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GroupInformationID", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int GroupInformationID
		{
			get
			{
				return this._GroupInformationID;
			}
			set
			{
				// The guard suppresses both events when nothing changes. For strings, != compares
				// contents, so assigning an equal string from a different instance raises nothing.
				if ((this._GroupInformationID != value))
				{
					// The order matters: PropertyChanging fires while the field still holds the
					// old value, so a tracker can capture the original before it is overwritten.
					// PropertyChanged fires only after the new value is stored.
					this.SendPropertyChanging();
					this._GroupInformationID = value;
					// The name is a string literal. Renaming the property without updating it
					// would make bindings listening for the new name miss the notification.
					this.SendPropertyChanged("GroupInformationID");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GroupInformationName", DbType="NVarChar(50)")]
		public string GroupInformationName
		{
			get
			{
				return this._GroupInformationName;
			}
			set
			{
				if ((this._GroupInformationName != value))
				{
					this.SendPropertyChanging();
					this._GroupInformationName = value;
					this.SendPropertyChanged("GroupInformationName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GroupInformationTitle", DbType="NVarChar(50)")]
		public string GroupInformationTitle
		{
			get
			{
				return this._GroupInformationTitle;
			}
			set
			{
				if ((this._GroupInformationTitle != value))
				{
					this.SendPropertyChanging();
					this._GroupInformationTitle = value;
					this.SendPropertyChanged("GroupInformationTitle");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GroupInformationCompany", DbType="NVarChar(50)")]
		public string GroupInformationCompany
		{
			get
			{
				return this._GroupInformationCompany;
			}
			set
			{
				if ((this._GroupInformationCompany != value))
				{
					this.SendPropertyChanging();
					this._GroupInformationCompany = value;
					this.SendPropertyChanged("GroupInformationCompany");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GroupInformationEmail", DbType="NVarChar(50)")]
		public string GroupInformationEmail
		{
			get
			{
				return this._GroupInformationEmail;
			}
			set
			{
				if ((this._GroupInformationEmail != value))
				{
					this.SendPropertyChanging();
					this._GroupInformationEmail = value;
					this.SendPropertyChanged("GroupInformationEmail");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GroupInformationPhone", DbType="NVarChar(50)")]
		public string GroupInformationPhone
		{
			get
			{
				return this._GroupInformationPhone;
			}
			set
			{
				if ((this._GroupInformationPhone != value))
				{
					this.SendPropertyChanging();
					this._GroupInformationPhone = value;
					this.SendPropertyChanged("GroupInformationPhone");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GroupInformationCategory", DbType="NVarChar(50)")]
		public string GroupInformationCategory
		{
			get
			{
				return this._GroupInformationCategory;
			}
			set
			{
				if ((this._GroupInformationCategory != value))
				{
					this.SendPropertyChanging();
					this._GroupInformationCategory = value;
					this.SendPropertyChanged("GroupInformationCategory");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GroupInformationAddress", DbType="NVarChar(50)")]
		public string GroupInformationAddress
		{
			get
			{
				return this._GroupInformationAddress;
			}
			set
			{
				if ((this._GroupInformationAddress != value))
				{
					this.SendPropertyChanging();
					this._GroupInformationAddress = value;
					this.SendPropertyChanged("GroupInformationAddress");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GroupInformationAddress2", DbType="NVarChar(50)")]
		public string GroupInformationAddress2
		{
			get
			{
				return this._GroupInformationAddress2;
			}
			set
			{
				if ((this._GroupInformationAddress2 != value))
				{
					this.SendPropertyChanging();
					this._GroupInformationAddress2 = value;
					this.SendPropertyChanged("GroupInformationAddress2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GroupInformationCity", DbType="NVarChar(50)")]
		public string GroupInformationCity
		{
			get
			{
				return this._GroupInformationCity;
			}
			set
			{
				if ((this._GroupInformationCity != value))
				{
					this.SendPropertyChanging();
					this._GroupInformationCity = value;
					this.SendPropertyChanged("GroupInformationCity");
				}
			}
		}
		
		/// <summary>
		/// State allows 5 characters, while most text columns here allow 50. The setter does not
		/// check length, so an over-long value is accepted in memory and only meets the column
		/// limit at the database.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GroupInformationState", DbType="NVarChar(5)")]
		public string GroupInformationState
		{
			get
			{
				return this._GroupInformationState;
			}
			set
			{
				if ((this._GroupInformationState != value))
				{
					this.SendPropertyChanging();
					this._GroupInformationState = value;
					this.SendPropertyChanged("GroupInformationState");
				}
			}
		}
		
		/// <summary>
		/// Zip is stored as text (20 characters), so leading zeros and letters survive, and no
		/// numeric check is made here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GroupInformationZip", DbType="NVarChar(20)")]
		public string GroupInformationZip
		{
			get
			{
				return this._GroupInformationZip;
			}
			set
			{
				if ((this._GroupInformationZip != value))
				{
					this.SendPropertyChanging();
					this._GroupInformationZip = value;
					this.SendPropertyChanged("GroupInformationZip");
				}
			}
		}
		
		/// <summary>
		/// The column has no NOT NULL, so null stands for a missing date.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GroupInformationDate", DbType="DateTime")]
		public System.Nullable<System.DateTime> GroupInformationDate
		{
			get
			{
				return this._GroupInformationDate;
			}
			set
			{
				// Nullable comparison is lifted: null against null is equal and raises nothing,
				// while null against a value is unequal and raises both events.
				if ((this._GroupInformationDate != value))
				{
					this.SendPropertyChanging();
					this._GroupInformationDate = value;
					this.SendPropertyChanged("GroupInformationDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GroupInformationFax", DbType="NVarChar(50)")]
		public string GroupInformationFax
		{
			get
			{
				return this._GroupInformationFax;
			}
			set
			{
				if ((this._GroupInformationFax != value))
				{
					this.SendPropertyChanging();
					this._GroupInformationFax = value;
					this.SendPropertyChanged("GroupInformationFax");
				}
			}
		}
		
		/// <summary>
		/// Other is the widest text column at 250 characters.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GroupInformationOther", DbType="NVarChar(250)")]
		public string GroupInformationOther
		{
			get
			{
				return this._GroupInformationOther;
			}
			set
			{
				if ((this._GroupInformationOther != value))
				{
					this.SendPropertyChanging();
					this._GroupInformationOther = value;
					this.SendPropertyChanged("GroupInformationOther");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// The method is protected virtual, so a derived class can change how changing
		/// notifications are sent. The null check skips raising when no handler is attached.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// A fresh PropertyChangedEventArgs carries the name each setter passes in. Unlike the
		/// changing event, listeners here learn exactly which property changed.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
