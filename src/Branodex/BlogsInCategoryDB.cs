/*
 * Maps one row of the dbo.BlogsInCategories table for LINQ to SQL, holding three integer columns:
 * an identity key plus BlogCategoryID and BlogID. Every property setter follows the same sequence.
 * If the value is unchanged it does nothing. Otherwise it calls the partial Changing hook, raises
 * PropertyChanging, stores the value, raises PropertyChanged with the property name and calls the
 * Changed hook.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Linq.Expressions;
using System.ComponentModel;
using System;

namespace Branodex
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.BlogsInCategories")]
	public partial class BlogsInCategoryDB : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One static args instance is passed for every PropertyChanging notification on every row,
		/// so listeners learn that this object is about to change but not which property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _BlogInCategoryID;
		
		private int _BlogCategoryID;
		
		private int _BlogID;
		
    #region Extensibility Method Definitions
    /// <summary>
    /// Partial hooks that no other part of the class implements are dropped together with their
    /// calls, so they cost nothing unless a body is supplied.
    /// </summary>
    partial void OnCreated();
    partial void OnBlogInCategoryIDChanging(int value);
    partial void OnBlogInCategoryIDChanged();
    partial void OnBlogCategoryIDChanging(int value);
    partial void OnBlogCategoryIDChanged();
    partial void OnBlogIDChanging(int value);
    partial void OnBlogIDChanged();
    #endregion
		
		public BlogsInCategoryDB()
		{
			OnCreated();
		}
		
		/// <summary>
		/// Through Storage, LINQ to SQL reads and writes _BlogInCategoryID directly and bypasses
		/// this setter when loading rows. The database assigns the identity on insert, and
		/// AutoSync.OnInsert copies it back, so a new object reads 0 until then.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BlogInCategoryID", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int BlogInCategoryID
		{
			get
			{
				return this._BlogInCategoryID;
			}
			set
			{
				if ((this._BlogInCategoryID != value))
				{
					this.OnBlogInCategoryIDChanging(value);
					// Raised before the field is overwritten, so a listener can still read the old
					// value; raising it after assignment would lose it.
					this.SendPropertyChanging();
					this._BlogInCategoryID = value;
					this.SendPropertyChanged("BlogInCategoryID");
					this.OnBlogInCategoryIDChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BlogCategoryID", DbType="Int NOT NULL")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BlogID", DbType="Int NOT NULL")]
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
