/*
 * Maps one row of dbo.EventRunningTypes for LINQ to SQL: a database-assigned identity key and an
 * optional description of up to 50 characters. Each setter ignores an unchanged value. Otherwise
 * it runs the partial Changing hook, PropertyChanging, the field write, PropertyChanged with the
 * property name and the partial Changed hook, in that order.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Linq.Expressions;
using System.ComponentModel;
using System;

namespace Branodex
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.EventRunningTypes")]
	public partial class EventRunningTypeDB : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared by all instances and all properties, so PropertyChanging handlers cannot tell
		/// which column is changing from these args.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _EventRunningTypeID;
		
		private string _EventRunningTypeDescription;
		
    #region Extensibility Method Definitions
    partial void OnCreated();
    partial void OnEventRunningTypeIDChanging(int value);
    partial void OnEventRunningTypeIDChanged();
    partial void OnEventRunningTypeDescriptionChanging(string value);
    partial void OnEventRunningTypeDescriptionChanged();
    #endregion
		
		public EventRunningTypeDB()
		{
			OnCreated();
		}
		
		/// <summary>
		/// Storage lets LINQ to SQL fill _EventRunningTypeID directly without raising events. The
		/// key is generated by the database and copied back after insert, so it stays 0 on a new
		/// object until then.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventRunningTypeID", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int EventRunningTypeID
		{
			get
			{
				return this._EventRunningTypeID;
			}
			set
			{
				if ((this._EventRunningTypeID != value))
				{
					this.OnEventRunningTypeIDChanging(value);
					this.SendPropertyChanging();
					this._EventRunningTypeID = value;
					this.SendPropertyChanged("EventRunningTypeID");
					this.OnEventRunningTypeIDChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventRunningTypeDescription", DbType="NVarChar(50)")]
		public string EventRunningTypeDescription
		{
			get
			{
				return this._EventRunningTypeDescription;
			}
			set
			{
				// String inequality compares contents, so assigning an equal string does nothing,
				// but replacing null with "" counts as a change and raises both events.
				if ((this._EventRunningTypeDescription != value))
				{
					this.OnEventRunningTypeDescriptionChanging(value);
					this.SendPropertyChanging();
					this._EventRunningTypeDescription = value;
					this.SendPropertyChanged("EventRunningTypeDescription");
					this.OnEventRunningTypeDescriptionChanged();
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
