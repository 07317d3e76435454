/*
 * Maps each row of the dbo.ForumPost table to an object for LINQ to SQL. Its columns hold the
 * owning thread, title, posting time, poster, two unlimited-length text bodies and an image
 * number. Setters raise PropertyChanging and then PropertyChanged only when the new value differs
 * from the stored one. LINQ to SQL fills the private fields named in Storage directly when it
 * reads rows. Every column except the identity key is nullable, so a post may lack a thread, date
 * or poster.
 */
using System;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Branodex
{
	[Table(Name = "dbo.ForumPost")]
	public class ForumPostDB : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _PostID;
		
		private System.Nullable<int> _ThreadID;
		
		private string _Title;
		
		private System.Nullable<System.DateTime> _DatePosted;
		
		private System.Nullable<System.Guid> _UserPostedID;
		
		private string _Code;
		
		private string _Text;
		
		private System.Nullable<int> _ImageID;

		public ForumPostDB()
		{
		}

		/// <summary>
		/// The database assigns PostID on insert, and AutoSync.OnInsert copies it back into _PostID
		/// afterwards. Before that a new post holds 0.
		/// </summary>
		[Column(Storage="_PostID", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int PostID
		{
			get
			{
				return this._PostID;
			}
			set
			{
				if ((this._PostID != value))
				{
					this.SendPropertyChanging();
					this._PostID = value;
					this.SendPropertyChanged("PostID");
				}
			}
		}
		
		/// <summary>
		/// ThreadID is a plain nullable column with no association declared here, so loading a post
		/// does not load its thread.
		/// </summary>
		[Column(Storage="_ThreadID", DbType="Int")]
		public System.Nullable<int> ThreadID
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
		
		[Column(Storage="_DatePosted", DbType="DateTime")]
		public System.Nullable<System.DateTime> DatePosted
		{
			get
			{
				return this._DatePosted;
			}
			set
			{
				// Setting null when the date is already null raises no events. Setting null when a
				// date is held does raise them, and so does any date when null is held.
				if ((this._DatePosted != value))
				{
					this.SendPropertyChanging();
					this._DatePosted = value;
					this.SendPropertyChanged("DatePosted");
				}
			}
		}
		
		[Column(Storage="_UserPostedID", DbType="UniqueIdentifier")]
		public System.Nullable<System.Guid> UserPostedID
		{
			get
			{
				return this._UserPostedID;
			}
			set
			{
				if ((this._UserPostedID != value))
				{
					this.SendPropertyChanging();
					this._UserPostedID = value;
					this.SendPropertyChanged("UserPostedID");
				}
			}
		}
		
		[Column(Storage="_Code", DbType="NVarChar(MAX)")]
		public string Code
		{
			get
			{
				return this._Code;
			}
			set
			{
				// String inequality compares contents, so assigning an equal but separate string
				// raises no events.
				if ((this._Code != value))
				{
					this.SendPropertyChanging();
					this._Code = value;
					this.SendPropertyChanged("Code");
				}
			}
		}
		
		[Column(Storage="_Text", DbType="NVarChar(MAX)")]
		public string Text
		{
			get
			{
				return this._Text;
			}
			set
			{
				if ((this._Text != value))
				{
					this.SendPropertyChanging();
					this._Text = value;
					this.SendPropertyChanged("Text");
				}
			}
		}
		
		[Column(Storage="_ImageID", DbType="Int")]
		public System.Nullable<int> ImageID
		{
			get
			{
				return this._ImageID;
			}
			set
			{
				if ((this._ImageID != value))
				{
					this.SendPropertyChanging();
					this._ImageID = value;
					this.SendPropertyChanged("ImageID");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				// The same empty-name args object is passed whichever property changes.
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
