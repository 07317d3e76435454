/*
 * Maps one row of dbo.EventRegistration for LINQ to SQL: an identity key, contact and address
 * strings, card detail columns, the event id, a paid flag, a registration date, a total and a type
 * string. Each column property follows one setter pattern. An unchanged value is ignored.
 * Otherwise the partial Changing hook sees the new value, PropertyChanging fires, the backing
 * field is written, PropertyChanged fires with the property name and the partial Changed hook
 * runs. Nullable columns map to nullable or reference types and NOT NULL columns to value types,
 * so a new instance starts with nulls, zeros and false.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Linq.Expressions;
using System.ComponentModel;
using System;

namespace Branodex
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.EventRegistration")]
	public partial class EventRegistrationDBold : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One static args object reused for every PropertyChanging call across all instances, so
		/// no allocation happens per set, but handlers cannot learn from it which property changes.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _EventRegistrationsID;
		
		private string _EventRegistrationsFirstName;
		
		private string _EventRegistrationsLastName;
		
		private string _EventRegistrationsAddress;
		
		private string _EventRegistrationsCity;
		
		private string _EventRegistrationsState;
		
		private string _EventRegistrationsZip;
		
		private string _EventRegistrationsPhone;
		
		private string _EventRegistrationsEmail;
		
		private string _EventRegistrationsCCNumber;
		
		private string _EventRegistrationsCCType;
		
		/// <summary>
		/// Nullable because the Int column allows NULL; the month, year and Cvv values carry no
		/// range check here.
		/// </summary>
		private System.Nullable<int> _EventRegistrationsCCMonth;
		
		private System.Nullable<int> _EventRegistrationsCCYear;
		
		private System.Nullable<int> _EventRegistrationsCCCvv;
		
		private string _EventRegistrationsCCName;
		
		private int _EventRegistrationsEventID;
		
		private bool _EventRegistrationsIsPaid;
		
		/// <summary>
		/// DateTime? mirrors the nullable DateTime column, so an unset registration date is stored
		/// as NULL rather than a default date.
		/// </summary>
		private System.Nullable<System.DateTime> _EventRegistrationsDate;
		
		/// <summary>
		/// Plain decimal because the column is NOT NULL; a new instance holds 0 until assigned.
		/// </summary>
		private decimal _EventRegistrationTotal;
		
		private string _EventRegistrationType;
		
    #region Extensibility Method Definitions
    /// <summary>
    /// Partial hooks without an implementing declaration elsewhere are removed along with every
    /// call to them, so each setter's hook calls are free unless another part of the class supplies
    /// a body.
    /// </summary>
    partial void OnCreated();
    partial void OnEventRegistrationsIDChanging(int value);
    partial void OnEventRegistrationsIDChanged();
    partial void OnEventRegistrationsFirstNameChanging(string value);
    partial void OnEventRegistrationsFirstNameChanged();
    partial void OnEventRegistrationsLastNameChanging(string value);
    partial void OnEventRegistrationsLastNameChanged();
    partial void OnEventRegistrationsAddressChanging(string value);
    partial void OnEventRegistrationsAddressChanged();
    partial void OnEventRegistrationsCityChanging(string value);
    partial void OnEventRegistrationsCityChanged();
    partial void OnEventRegistrationsStateChanging(string value);
    partial void OnEventRegistrationsStateChanged();
    partial void OnEventRegistrationsZipChanging(string value);
    partial void OnEventRegistrationsZipChanged();
    partial void OnEventRegistrationsPhoneChanging(string value);
    partial void OnEventRegistrationsPhoneChanged();
    partial void OnEventRegistrationsEmailChanging(string value);
    partial void OnEventRegistrationsEmailChanged();
    partial void OnEventRegistrationsCCNumberChanging(string value);
    partial void OnEventRegistrationsCCNumberChanged();
    partial void OnEventRegistrationsCCTypeChanging(string value);
    partial void OnEventRegistrationsCCTypeChanged();
    partial void OnEventRegistrationsCCMonthChanging(System.Nullable<int> value);
    partial void OnEventRegistrationsCCMonthChanged();
    partial void OnEventRegistrationsCCYearChanging(System.Nullable<int> value);
    partial void OnEventRegistrationsCCYearChanged();
    partial void OnEventRegistrationsCCCvvChanging(System.Nullable<int> value);
    partial void OnEventRegistrationsCCCvvChanged();
    partial void OnEventRegistrationsCCNameChanging(string value);
    partial void OnEventRegistrationsCCNameChanged();
    partial void OnEventRegistrationsEventIDChanging(int value);
    partial void OnEventRegistrationsEventIDChanged();
    partial void OnEventRegistrationsIsPaidChanging(bool value);
    partial void OnEventRegistrationsIsPaidChanged();
    partial void OnEventRegistrationsDateChanging(System.Nullable<System.DateTime> value);
    partial void OnEventRegistrationsDateChanged();
    partial void OnEventRegistrationTotalChanging(decimal value);
    partial void OnEventRegistrationTotalChanged();
    partial void OnEventRegistrationTypeChanging(string value);
    partial void OnEventRegistrationTypeChanged();
    #endregion
		
		/// <summary>
		/// Only runs the OnCreated hook; every field keeps its default (0, null or false) until
		/// set.
		/// </summary>
		public EventRegistrationDBold()
		{
			OnCreated();
		}
		
		/// <summary>
		/// Through Storage, LINQ to SQL writes _EventRegistrationsID directly when materialising
		/// rows, skipping this setter and its events. The key is generated by the database, and
		/// AutoSync.OnInsert copies it back after insert.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventRegistrationsID", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int EventRegistrationsID
		{
			get
			{
				return this._EventRegistrationsID;
			}
			set
			{
				// The early equality check means assigning the current value triggers no hooks and
				// no notifications, so change tracking sees no modification.
				if ((this._EventRegistrationsID != value))
				{
					// The hook receives the new value while the field still holds the old one, so
					// an implementation can compare both.
					this.OnEventRegistrationsIDChanging(value);
					// Fired before assignment so a listener can capture the original value; moving
					// it after the write would expose only the new one.
					this.SendPropertyChanging();
					this._EventRegistrationsID = value;
					// The name string must match the property name exactly for listeners that
					// filter on PropertyName.
					this.SendPropertyChanged("EventRegistrationsID");
					this.OnEventRegistrationsIDChanged();
				}
			}
		}
		
		/// <summary>
		/// NVarChar(50) limits length only at the database; the setter accepts any length, and an
		/// over-long value is not rejected until it is saved.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventRegistrationsFirstName", DbType="NVarChar(50)")]
		public string EventRegistrationsFirstName
		{
			get
			{
				return this._EventRegistrationsFirstName;
			}
			set
			{
				// String != compares contents ordinally, so "Ann" over "Ann" is ignored, while ""
				// over null or "ann" over "Ann" counts as a change.
				if ((this._EventRegistrationsFirstName != value))
				{
					this.OnEventRegistrationsFirstNameChanging(value);
					this.SendPropertyChanging();
					this._EventRegistrationsFirstName = value;
					this.SendPropertyChanged("EventRegistrationsFirstName");
					this.OnEventRegistrationsFirstNameChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventRegistrationsLastName", DbType="NVarChar(50)")]
		public string EventRegistrationsLastName
		{
			get
			{
				return this._EventRegistrationsLastName;
			}
			set
			{
				if ((this._EventRegistrationsLastName != value))
				{
					this.OnEventRegistrationsLastNameChanging(value);
					this.SendPropertyChanging();
					this._EventRegistrationsLastName = value;
					this.SendPropertyChanged("EventRegistrationsLastName");
					this.OnEventRegistrationsLastNameChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventRegistrationsAddress", DbType="NVarChar(50)")]
		public string EventRegistrationsAddress
		{
			get
			{
				return this._EventRegistrationsAddress;
			}
			set
			{
				if ((this._EventRegistrationsAddress != value))
				{
					this.OnEventRegistrationsAddressChanging(value);
					this.SendPropertyChanging();
					this._EventRegistrationsAddress = value;
					this.SendPropertyChanged("EventRegistrationsAddress");
					this.OnEventRegistrationsAddressChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventRegistrationsCity", DbType="NVarChar(50)")]
		public string EventRegistrationsCity
		{
			get
			{
				return this._EventRegistrationsCity;
			}
			set
			{
				if ((this._EventRegistrationsCity != value))
				{
					this.OnEventRegistrationsCityChanging(value);
					this.SendPropertyChanging();
					this._EventRegistrationsCity = value;
					this.SendPropertyChanged("EventRegistrationsCity");
					this.OnEventRegistrationsCityChanged();
				}
			}
		}
		
		/// <summary>
		/// State, Zip and Phone are capped at 20 characters by their column types, not by this
		/// class.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventRegistrationsState", DbType="NVarChar(20)")]
		public string EventRegistrationsState
		{
			get
			{
				return this._EventRegistrationsState;
			}
			set
			{
				if ((this._EventRegistrationsState != value))
				{
					this.OnEventRegistrationsStateChanging(value);
					this.SendPropertyChanging();
					this._EventRegistrationsState = value;
					this.SendPropertyChanged("EventRegistrationsState");
					this.OnEventRegistrationsStateChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventRegistrationsZip", DbType="NVarChar(20)")]
		public string EventRegistrationsZip
		{
			get
			{
				return this._EventRegistrationsZip;
			}
			set
			{
				if ((this._EventRegistrationsZip != value))
				{
					this.OnEventRegistrationsZipChanging(value);
					this.SendPropertyChanging();
					this._EventRegistrationsZip = value;
					this.SendPropertyChanged("EventRegistrationsZip");
					this.OnEventRegistrationsZipChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventRegistrationsPhone", DbType="NVarChar(20)")]
		public string EventRegistrationsPhone
		{
			get
			{
				return this._EventRegistrationsPhone;
			}
			set
			{
				if ((this._EventRegistrationsPhone != value))
				{
					this.OnEventRegistrationsPhoneChanging(value);
					this.SendPropertyChanging();
					this._EventRegistrationsPhone = value;
					this.SendPropertyChanged("EventRegistrationsPhone");
					this.OnEventRegistrationsPhoneChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventRegistrationsEmail", DbType="NVarChar(50)")]
		public string EventRegistrationsEmail
		{
			get
			{
				return this._EventRegistrationsEmail;
			}
			set
			{
				if ((this._EventRegistrationsEmail != value))
				{
					this.OnEventRegistrationsEmailChanging(value);
					this.SendPropertyChanging();
					this._EventRegistrationsEmail = value;
					this.SendPropertyChanged("EventRegistrationsEmail");
					this.OnEventRegistrationsEmailChanged();
				}
			}
		}
		
		/// <summary>
		/// Kept as a string of up to 20 characters, so its contents are stored exactly as given.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventRegistrationsCCNumber", DbType="NVarChar(20)")]
		public string EventRegistrationsCCNumber
		{
			get
			{
				return this._EventRegistrationsCCNumber;
			}
			set
			{
				if ((this._EventRegistrationsCCNumber != value))
				{
					this.OnEventRegistrationsCCNumberChanging(value);
					this.SendPropertyChanging();
					this._EventRegistrationsCCNumber = value;
					this.SendPropertyChanged("EventRegistrationsCCNumber");
					this.OnEventRegistrationsCCNumberChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventRegistrationsCCType", DbType="NVarChar(10)")]
		public string EventRegistrationsCCType
		{
			get
			{
				return this._EventRegistrationsCCType;
			}
			set
			{
				if ((this._EventRegistrationsCCType != value))
				{
					this.OnEventRegistrationsCCTypeChanging(value);
					this.SendPropertyChanging();
					this._EventRegistrationsCCType = value;
					this.SendPropertyChanged("EventRegistrationsCCType");
					this.OnEventRegistrationsCCTypeChanged();
				}
			}
		}
		
		/// <summary>
		/// The month, year and Cvv columns are nullable Int, hence int? here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventRegistrationsCCMonth", DbType="Int")]
		public System.Nullable<int> EventRegistrationsCCMonth
		{
			get
			{
				return this._EventRegistrationsCCMonth;
			}
			set
			{
				// Nullable comparison treats two nulls as equal and null versus any number as
				// different. Setting null over null does nothing, while 5 over null raises both
				// events.
				if ((this._EventRegistrationsCCMonth != value))
				{
					this.OnEventRegistrationsCCMonthChanging(value);
					this.SendPropertyChanging();
					this._EventRegistrationsCCMonth = value;
					this.SendPropertyChanged("EventRegistrationsCCMonth");
					this.OnEventRegistrationsCCMonthChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventRegistrationsCCYear", DbType="Int")]
		public System.Nullable<int> EventRegistrationsCCYear
		{
			get
			{
				return this._EventRegistrationsCCYear;
			}
			set
			{
				if ((this._EventRegistrationsCCYear != value))
				{
					this.OnEventRegistrationsCCYearChanging(value);
					this.SendPropertyChanging();
					this._EventRegistrationsCCYear = value;
					this.SendPropertyChanged("EventRegistrationsCCYear");
					this.OnEventRegistrationsCCYearChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventRegistrationsCCCvv", DbType="Int")]
		public System.Nullable<int> EventRegistrationsCCCvv
		{
			get
			{
				return this._EventRegistrationsCCCvv;
			}
			set
			{
				if ((this._EventRegistrationsCCCvv != value))
				{
					this.OnEventRegistrationsCCCvvChanging(value);
					this.SendPropertyChanging();
					this._EventRegistrationsCCCvv = value;
					this.SendPropertyChanged("EventRegistrationsCCCvv");
					this.OnEventRegistrationsCCCvvChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventRegistrationsCCName", DbType="NVarChar(50)")]
		public string EventRegistrationsCCName
		{
			get
			{
				return this._EventRegistrationsCCName;
			}
			set
			{
				if ((this._EventRegistrationsCCName != value))
				{
					this.OnEventRegistrationsCCNameChanging(value);
					this.SendPropertyChanging();
					this._EventRegistrationsCCName = value;
					this.SendPropertyChanged("EventRegistrationsCCName");
					this.OnEventRegistrationsCCNameChanged();
				}
			}
		}
		
		/// <summary>
		/// NOT NULL int, so a new object holds 0 here until assigned, and 0 is what would be
		/// written on insert.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventRegistrationsEventID", DbType="Int NOT NULL")]
		public int EventRegistrationsEventID
		{
			get
			{
				return this._EventRegistrationsEventID;
			}
			set
			{
				if ((this._EventRegistrationsEventID != value))
				{
					this.OnEventRegistrationsEventIDChanging(value);
					this.SendPropertyChanging();
					this._EventRegistrationsEventID = value;
					this.SendPropertyChanged("EventRegistrationsEventID");
					this.OnEventRegistrationsEventIDChanged();
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL maps to bool, which defaults to false on a new instance.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventRegistrationsIsPaid", DbType="Bit NOT NULL")]
		public bool EventRegistrationsIsPaid
		{
			get
			{
				return this._EventRegistrationsIsPaid;
			}
			set
			{
				if ((this._EventRegistrationsIsPaid != value))
				{
					this.OnEventRegistrationsIsPaidChanging(value);
					this.SendPropertyChanging();
					this._EventRegistrationsIsPaid = value;
					this.SendPropertyChanged("EventRegistrationsIsPaid");
					this.OnEventRegistrationsIsPaidChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventRegistrationsDate", DbType="DateTime")]
		public System.Nullable<System.DateTime> EventRegistrationsDate
		{
			get
			{
				return this._EventRegistrationsDate;
			}
			set
			{
				// DateTime equality compares ticks only, so two values at the same instant with
				// different Kind count as equal and raise nothing.
				if ((this._EventRegistrationsDate != value))
				{
					this.OnEventRegistrationsDateChanging(value);
					this.SendPropertyChanging();
					this._EventRegistrationsDate = value;
					this.SendPropertyChanged("EventRegistrationsDate");
					this.OnEventRegistrationsDateChanged();
				}
			}
		}
		
		/// <summary>
		/// Decimal(18,2) allows 18 digits, two of them after the point.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventRegistrationTotal", DbType="Decimal(18,2) NOT NULL")]
		public decimal EventRegistrationTotal
		{
			get
			{
				return this._EventRegistrationTotal;
			}
			set
			{
				// Decimal equality ignores trailing zeros, so assigning 10.50m when the field
				// holds 10.5m is treated as no change.
				if ((this._EventRegistrationTotal != value))
				{
					this.OnEventRegistrationTotalChanging(value);
					this.SendPropertyChanging();
					this._EventRegistrationTotal = value;
					this.SendPropertyChanged("EventRegistrationTotal");
					this.OnEventRegistrationTotalChanged();
				}
			}
		}
		
		/// <summary>
		/// NVarChar(50) nullable column, so a missing type is stored as NULL.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventRegistrationType", DbType="NVarChar(50)")]
		public string EventRegistrationType
		{
			get
			{
				return this._EventRegistrationType;
			}
			set
			{
				if ((this._EventRegistrationType != value))
				{
					this.OnEventRegistrationTypeChanging(value);
					this.SendPropertyChanging();
					this._EventRegistrationType = value;
					this.SendPropertyChanged("EventRegistrationType");
					this.OnEventRegistrationTypeChanged();
				}
			}
		}
		
		/// <summary>
		/// Subscribing here is what lets a listener observe pending changes; with no subscribers
		/// the setters still store values but raise nothing.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Virtual so a subclass can change or suppress notification; every setter routes through
		/// this one method.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			// The null check skips the call when no handler is attached.
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Called after the field has been written, so handlers reading the property see the new
		/// value.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				// A fresh args object is built per call because each carries its own property
				// name.
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
