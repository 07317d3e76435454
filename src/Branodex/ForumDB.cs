/*
 * Maps each row of the dbo.Forums table to an object that LINQ to SQL can query, insert and
 * update. Every mapped property keeps its value in a private backing field. Each setter raises
 * PropertyChanging before storing a different value and PropertyChanged after it, so a change
 * tracker learns of edits without comparing whole objects. Assigning the value already held raises
 * neither event.
 */
using System;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Branodex
{
	[Table(Name = "dbo.Forums")]
	public class ForumDB : INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// One shared instance with an empty property name goes to every PropertyChanging handler,
		/// so handlers learn that an object is about to change but not which property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _ForumID;
		
		private string _Name;
		
		private string _Description;
		
		private System.Nullable<int> _ForumHeaderID;

		public ForumDB()
		{
		}

		/// <summary>
		/// The database assigns this identity value, and AutoSync.OnInsert makes LINQ to SQL copy
		/// it back into _ForumID after an insert. Until then a new forum holds 0.
		/// </summary>
		[Column(Storage="_ForumID", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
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
		
		[Column(Storage="_Name", DbType="NVarChar(150)")]
		public string Name
		{
			get
			{
				return this._Name;
			}
			set
			{
				if ((this._Name != value))
				{
					this.SendPropertyChanging();
					this._Name = value;
					this.SendPropertyChanged("Name");
				}
			}
		}
		
		[Column(Storage="_Description", DbType="NVarChar(250)")]
		public string Description
		{
			get
			{
				return this._Description;
			}
			set
			{
				if ((this._Description != value))
				{
					this.SendPropertyChanging();
					this._Description = value;
					this.SendPropertyChanged("Description");
				}
			}
		}
		
		[Column(Storage="_ForumHeaderID", DbType="Int")]
		public System.Nullable<int> ForumHeaderID
		{
			get
			{
				return this._ForumHeaderID;
			}
			set
			{
				// A Nullable comparison: null against null counts as equal and raises nothing,
				// while null against 5 raises both events.
				if ((this._ForumHeaderID != value))
				{
					this.SendPropertyChanging();
					this._ForumHeaderID = value;
					this.SendPropertyChanged("ForumHeaderID");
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
