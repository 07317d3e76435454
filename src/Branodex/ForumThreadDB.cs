/*
 * Maps each row of the dbo.ForumThreads table to an object for LINQ to SQL. A row holds a thread's
 * forum, title, creator, view and reply counts, a sticky flag, and details of its most recent
 * post. Each setter compares the new value with its backing field and, only if they differ, raises
 * PropertyChanging, stores the value and raises PropertyChanged with the property name. LINQ to
 * SQL writes the private fields named in Storage directly when loading rows, so these events fire
 * only for changes made after loading. Nothing here keeps the counts or the last-post columns in
 * step with the posts; they change only when assigned.
 */
using System;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Branodex
{
	[Table(Name = "dbo.ForumThreads")]
	public class ForumThreadDB : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _ThreadID;
		
		private int _ForumID;
		
		private string _Title;
		
		private System.Nullable<System.DateTime> _DateCreated;
		
		private System.Nullable<System.Guid> _UserCreatedID;
		
		private System.Nullable<int> _NumViews;
		
		private System.Nullable<bool> _IsSticky;
		
		private System.Nullable<System.DateTime> _LastPostDate;
		
		private string _LastPostUsername;
		
		private System.Nullable<System.Guid> _LastPostUserID;
		
		private System.Nullable<int> _NumReplys;
		
		private string _UserCreatedUsername;

		public ForumThreadDB()
		{
		}

		[Column(Storage="_ThreadID", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int ThreadID
		{
			get
			{
				return this._ThreadID;
			}
			set
			{
				if ((this._ThreadID != value))
				{
					this.SendPropertyChanging();
					this._ThreadID = value;
					this.SendPropertyChanged("ThreadID");
				}
			}
		}
		
		/// <summary>
		/// Unlike the other references, ForumID is a NOT NULL plain int. A thread created without
		/// assigning it carries 0 into the insert.
		/// </summary>
		[Column(Storage="_ForumID", DbType="Int NOT NULL")]
		public int ForumID
		{
			get
			{
				return this._ForumID;
			}
			set
			{
				if ((this._ForumID != value))
				{
					this.SendPropertyChanging();
					this._ForumID = value;
					this.SendPropertyChanged("ForumID");
				}
			}
		}
		
		[Column(Storage="_Title", DbType="NVarChar(150)")]
		public string Title
		{
			get
			{
				return this._Title;
			}
			set
			{
				if ((this._Title != value))
				{
					this.SendPropertyChanging();
					this._Title = value;
					this.SendPropertyChanged("Title");
				}
			}
		}
		
		[Column(Storage="_DateCreated", DbType="DateTime")]
		public System.Nullable<System.DateTime> DateCreated
		{
			get
			{
				return this._DateCreated;
			}
			set
			{
				if ((this._DateCreated != value))
				{
					this.SendPropertyChanging();
					this._DateCreated = value;
					this.SendPropertyChanged("DateCreated");
				}
			}
		}
		
		[Column(Storage="_UserCreatedID", DbType="UniqueIdentifier")]
		public System.Nullable<System.Guid> UserCreatedID
		{
			get
			{
				return this._UserCreatedID;
			}
			set
			{
				if ((this._UserCreatedID != value))
				{
					this.SendPropertyChanging();
					this._UserCreatedID = value;
					this.SendPropertyChanged("UserCreatedID");
				}
			}
		}
		
		/// <summary>
		/// Null and 0 are distinct here, so raising the count from null to 0 fires both events.
		/// Adding 1 to a null NumViews yields null, so a count must be given a starting value
		/// before increments change it.
		/// </summary>
		[Column(Storage="_NumViews", DbType="Int")]
		public System.Nullable<int> NumViews
		{
			get
			{
				return this._NumViews;
			}
			set
			{
				if ((this._NumViews != value))
				{
					this.SendPropertyChanging();
					this._NumViews = value;
					this.SendPropertyChanged("NumViews");
				}
			}
		}
		
		/// <summary>
		/// IsSticky has three states: null, false and true. Null is not equal to false, so setting
		/// false on a null value raises the events.
		/// </summary>
		[Column(Storage="_IsSticky", DbType="Bit")]
		public System.Nullable<bool> IsSticky
		{
			get
			{
				return this._IsSticky;
			}
			set
			{
				if ((this._IsSticky != value))
				{
					this.SendPropertyChanging();
					this._IsSticky = value;
					this.SendPropertyChanged("IsSticky");
				}
			}
		}
		
		/// <summary>
		/// LastPostDate, LastPostUsername and LastPostUserID are independent columns, and each
		/// setter raises its own pair of events. Updating all three produces three PropertyChanging
		/// and three PropertyChanged notifications.
		/// </summary>
		[Column(Storage="_LastPostDate", DbType="DateTime")]
		public System.Nullable<System.DateTime> LastPostDate
		{
			get
			{
				return this._LastPostDate;
			}
			set
			{
				if ((this._LastPostDate != value))
				{
					this.SendPropertyChanging();
					this._LastPostDate = value;
					this.SendPropertyChanged("LastPostDate");
				}
			}
		}
		
		/// <summary>
		/// The setter accepts a string of any length. The 50-character limit belongs to the
		/// NVarChar(50) column, so longer names are checked only by the database when changes are
		/// submitted.
		/// </summary>
		[Column(Storage="_LastPostUsername", DbType="NVarChar(50)")]
		public string LastPostUsername
		{
			get
			{
				return this._LastPostUsername;
			}
			set
			{
				if ((this._LastPostUsername != value))
				{
					this.SendPropertyChanging();
					this._LastPostUsername = value;
					this.SendPropertyChanged("LastPostUsername");
				}
			}
		}
		
		[Column(Storage="_LastPostUserID", DbType="UniqueIdentifier")]
		public System.Nullable<System.Guid> LastPostUserID
		{
			get
			{
				return this._LastPostUserID;
			}
			set
			{
				if ((this._LastPostUserID != value))
				{
					this.SendPropertyChanging();
					this._LastPostUserID = value;
					this.SendPropertyChanged("LastPostUserID");
				}
			}
		}
		
		[Column(Storage="_NumReplys", DbType="Int")]
		public System.Nullable<int> NumReplys
		{
			get
			{
				return this._NumReplys;
			}
			set
			{
				if ((this._NumReplys != value))
				{
					this.SendPropertyChanging();
					this._NumReplys = value;
					this.SendPropertyChanged("NumReplys");
				}
			}
		}
		
		[Column(Storage="_UserCreatedUsername", DbType="NVarChar(50)")]
		public string UserCreatedUsername
		{
			get
			{
				return this._UserCreatedUsername;
			}
			set
			{
				if ((this._UserCreatedUsername != value))
				{
					this.SendPropertyChanging();
					this._UserCreatedUsername = value;
					this.SendPropertyChanged("UserCreatedUsername");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
