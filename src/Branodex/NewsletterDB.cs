/*
 * Maps each row of the dbo.Newsletters table to an object for LINQ to SQL, holding an identity
 * key, a date, active and sent flags and the HTML body. The date and both flags are non-nullable
 * and declared NOT NULL, so a new object carries DateTime.MinValue and false for them until they
 * are set. Setters raise PropertyChanging and PropertyChanged only when the value actually
 * changes.
 */
using System;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Branodex
{
	[Table(Name = "dbo.Newsletters")]
	public class NewsletterDB : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _NewsletterID;
		
		private System.DateTime _NewsletterDate;
		
		private bool _NewsletterActive;
		
		private string _NewsletterHtml;
		
		private bool _NewsletterSent;

		public NewsletterDB()
		{
		}

		[Column(Storage="_NewsletterID", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int NewsletterID
		{
			get
			{
				return this._NewsletterID;
			}
			set
			{
				if ((this._NewsletterID != value))
				{
					this.SendPropertyChanging();
					this._NewsletterID = value;
					this.SendPropertyChanged("NewsletterID");
				}
			}
		}
		
		/// <summary>
		/// The column type is Date, so any time of day in the assigned DateTime is dropped when
		/// stored. A reloaded value reads as midnight; for example, 14:30 on a given day comes back
		/// as 00:00 of that day.
		/// </summary>
		[Column(Storage="_NewsletterDate", DbType="Date NOT NULL")]
		public System.DateTime NewsletterDate
		{
			get
			{
				return this._NewsletterDate;
			}
			set
			{
				if ((this._NewsletterDate != value))
				{
					this.SendPropertyChanging();
					this._NewsletterDate = value;
					this.SendPropertyChanged("NewsletterDate");
				}
			}
		}
		
		[Column(Storage="_NewsletterActive", DbType="Bit NOT NULL")]
		public bool NewsletterActive
		{
			get
			{
				return this._NewsletterActive;
			}
			set
			{
				if ((this._NewsletterActive != value))
				{
					this.SendPropertyChanging();
					this._NewsletterActive = value;
					this.SendPropertyChanged("NewsletterActive");
				}
			}
		}
		
		[Column(Storage="_NewsletterHtml", DbType="NVarChar(MAX)")]
		public string NewsletterHtml
		{
			get
			{
				return this._NewsletterHtml;
			}
			set
			{
				if ((this._NewsletterHtml != value))
				{
					this.SendPropertyChanging();
					this._NewsletterHtml = value;
					this.SendPropertyChanged("NewsletterHtml");
				}
			}
		}
		
		/// <summary>
		/// Assigning false to a new object raises no events, because the field already holds false.
		/// </summary>
		[Column(Storage="_NewsletterSent", DbType="Bit NOT NULL")]
		public bool NewsletterSent
		{
			get
			{
				return this._NewsletterSent;
			}
			set
			{
				if ((this._NewsletterSent != value))
				{
					this.SendPropertyChanging();
					this._NewsletterSent = value;
					this.SendPropertyChanged("NewsletterSent");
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
		
		/// <summary>
		/// A new args object with the changed property's name is built on each call, whereas the
		/// changing notification reuses one shared object.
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
