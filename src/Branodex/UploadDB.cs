/*
 * Maps one row of the dbo.Upload table for a LINQ to SQL DataContext. The row holds a generated
 * key, two integer identifiers, a file location string and a date. The integers are plain columns;
 * this class declares no association. Every setter raises PropertyChanging, writes the field and
 * raises PropertyChanged, but only when the new value differs from the stored one.
 */
namespace Branodex
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Linq.Expressions;
    
    [global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Upload")]
    public class UploadDB : INotifyPropertyChanging, INotifyPropertyChanged
    {
        
        /// <summary>
        /// One empty-name argument object shared by all objects and setters of this class.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
        
        /// <summary>
        /// Stays 0 until an insert returns the database-assigned identity.
        /// </summary>
        private int _UploadID;
        
        private int _UploadTypeID;
        
        private string _UploadFileLocation;
        
        /// <summary>
        /// Non-nullable, so a new object holds DateTime.MinValue, which a SQL Server datetime
        /// column cannot store; set it before inserting.
        /// </summary>
        private System.DateTime _UploadDate;
        
        private int _UploadRelationID;
        
        public UploadDB()
        {
        }
        
        /// <summary>
        /// Excluded from INSERT statements and refreshed from the database after each insert
        /// through this setter.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UploadID", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
        public int UploadID
        {
            get
            {
                return this._UploadID;
            }
            set
            {
                if ((this._UploadID != value))
                {
                    this.SendPropertyChanging();
                    this._UploadID = value;
                    this.SendPropertyChanged("UploadID");
                }
            }
        }
        
        /// <summary>
        /// NOT NULL and not generated, so an unset object inserts 0 here.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UploadTypeID", DbType="Int NOT NULL")]
        public int UploadTypeID
        {
            get
            {
                return this._UploadTypeID;
            }
            set
            {
                if ((this._UploadTypeID != value))
                {
                    this.SendPropertyChanging();
                    this._UploadTypeID = value;
                    this.SendPropertyChanged("UploadTypeID");
                }
            }
        }
        
        /// <summary>
        /// CanBeNull=false declares the column non-nullable for the mapping, yet a new object still
        /// holds null here until the property is set, because the constructor sets nothing.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UploadFileLocation", DbType="NVarChar(150) NOT NULL", CanBeNull=false)]
        public string UploadFileLocation
        {
            get
            {
                return this._UploadFileLocation;
            }
            set
            {
                if ((this._UploadFileLocation != value))
                {
                    this.SendPropertyChanging();
                    this._UploadFileLocation = value;
                    this.SendPropertyChanged("UploadFileLocation");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UploadDate", DbType="DateTime NOT NULL")]
        public System.DateTime UploadDate
        {
            get
            {
                return this._UploadDate;
            }
            set
            {
                if ((this._UploadDate != value))
                {
                    this.SendPropertyChanging();
                    this._UploadDate = value;
                    this.SendPropertyChanged("UploadDate");
                }
            }
        }
        
        /// <summary>
        /// Plain integer column with no mapped relationship in this class; an unset object inserts
        /// 0.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UploadRelationID", DbType="Int NOT NULL")]
        public int UploadRelationID
        {
            get
            {
                return this._UploadRelationID;
            }
            set
            {
                if ((this._UploadRelationID != value))
                {
                    this.SendPropertyChanging();
                    this._UploadRelationID = value;
                    this.SendPropertyChanged("UploadRelationID");
                }
            }
        }
        
        public event PropertyChangingEventHandler PropertyChanging;
        
        public event PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Virtual hook raised before each field change; it does nothing when there are no
        /// subscribers.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }
        
        /// <summary>
        /// Sends the changed property's name after the write, with new arguments built on each
        /// call.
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
#pragma warning restore 1591
