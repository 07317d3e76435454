/*
 * Maps one row of the dbo.MemberApplication table to an object that a LINQ to SQL DataContext can
 * query, track and write back. Each mapped property keeps its value in the private field named by
 * its Column attribute's Storage. Every setter follows the same sequence: compare with the stored
 * value, raise PropertyChanging, write the field, then raise PropertyChanged with the property's
 * name. Both events are raised only from the two protected methods at the end. Because the write
 * sits between them, a listener sees the old value on the first event and the new one on the
 * second.
 */
namespace Branodex
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Linq.Expressions;
    
    /// <summary>
    /// Binds the class to this table, so a Table&lt;MemberApplicationDB&gt; taken from a
    /// DataContext reads rows from it and inserts rows into it.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.MemberApplication")]
    public class MemberApplicationDB : INotifyPropertyChanging, INotifyPropertyChanged
    {
        
        /// <summary>
        /// One instance shared by all objects of this class and all setters; the changing event
        /// here never names a property, so a single allocation serves every notification.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
        
        /// <summary>
        /// Holds the identity key; it stays 0 on a new object until the database assigns a value on
        /// insert.
        /// </summary>
        private int _MemberApplicationID;
        
        private string _MemberApplicationName;
        
        private string _MemberApplicationTitle;
        
        private string _MemberApplicationCompany;
        
        private string _MemberApplicationEmail;
        
        private string _MemberApplicationPhone;
        
        private string _MemberApplicationCategory;
        
        private string _MemberApplicationAddress;
        
        private string _MemberApplicationAddress2;
        
        private string _MemberApplicationCity;
        
        private string _MemberApplicationState;
        
        private string _MemberApplicationZip;
        
        /// <summary>
        /// Nullable so an application row can carry no date at all; null is written as a database
        /// NULL.
        /// </summary>
        private System.Nullable<System.DateTime> _MemberApplicationDate;
        
        /// <summary>
        /// Sets nothing, so a new object starts with every string null, the key at 0 and the date
        /// null.
        /// </summary>
        public MemberApplicationDB()
        {
        }
        
        /// <summary>
        /// IsDbGenerated keeps this column out of the INSERT, and AutoSync.OnInsert has the
        /// DataContext copy the generated identity back into the property afterwards, which runs
        /// this setter and raises both events.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MemberApplicationID", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
        public int MemberApplicationID
        {
            get
            {
                return this._MemberApplicationID;
            }
            set
            {
                // Assigning the value already held raises no events and does not count as a
                // change; setting 5 when the field already holds 5 skips the whole block.
                if ((this._MemberApplicationID != value))
                {
                    // Raised before the write so that a listener can still read the old key at
                    // that moment.
                    this.SendPropertyChanging();
                    this._MemberApplicationID = value;
                    // The string must match the property name exactly; if the property is renamed
                    // and this literal is not, listeners receive a name that no longer exists.
                    this.SendPropertyChanged("MemberApplicationID");
                }
            }
        }
        
        /// <summary>
        /// The 50-character limit is declared only for the mapping; this setter accepts a string of
        /// any length and passes it on unchanged to the database.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MemberApplicationName", DbType="NVarChar(50)")]
        public string MemberApplicationName
        {
            get
            {
                return this._MemberApplicationName;
            }
            set
            {
                // String != compares contents, not references, so an equal string built elsewhere
                // counts as no change; null and the empty string count as different values.
                if ((this._MemberApplicationName != value))
                {
                    this.SendPropertyChanging();
                    this._MemberApplicationName = value;
                    this.SendPropertyChanged("MemberApplicationName");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MemberApplicationTitle", DbType="NVarChar(50)")]
        public string MemberApplicationTitle
        {
            get
            {
                return this._MemberApplicationTitle;
            }
            set
            {
                if ((this._MemberApplicationTitle != value))
                {
                    this.SendPropertyChanging();
                    this._MemberApplicationTitle = value;
                    this.SendPropertyChanged("MemberApplicationTitle");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MemberApplicationCompany", DbType="NVarChar(50)")]
        public string MemberApplicationCompany
        {
            get
            {
                return this._MemberApplicationCompany;
            }
            set
            {
                if ((this._MemberApplicationCompany != value))
                {
                    this.SendPropertyChanging();
                    this._MemberApplicationCompany = value;
                    this.SendPropertyChanged("MemberApplicationCompany");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MemberApplicationEmail", DbType="NVarChar(50)")]
        public string MemberApplicationEmail
        {
            get
            {
                return this._MemberApplicationEmail;
            }
            set
            {
                if ((this._MemberApplicationEmail != value))
                {
                    this.SendPropertyChanging();
                    this._MemberApplicationEmail = value;
                    this.SendPropertyChanged("MemberApplicationEmail");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MemberApplicationPhone", DbType="NVarChar(50)")]
        public string MemberApplicationPhone
        {
            get
            {
                return this._MemberApplicationPhone;
            }
            set
            {
                if ((this._MemberApplicationPhone != value))
                {
                    this.SendPropertyChanging();
                    this._MemberApplicationPhone = value;
                    this.SendPropertyChanged("MemberApplicationPhone");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MemberApplicationCategory", DbType="NVarChar(50)")]
        public string MemberApplicationCategory
        {
            get
            {
                return this._MemberApplicationCategory;
            }
            set
            {
                if ((this._MemberApplicationCategory != value))
                {
                    this.SendPropertyChanging();
                    this._MemberApplicationCategory = value;
                    this.SendPropertyChanged("MemberApplicationCategory");
                }
            }
        }
        
        /// <summary>
        /// Same 50-character declaration as the other text columns; no trimming or length check
        /// happens in this class.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MemberApplicationAddress", DbType="NVarChar(50)")]
        public string MemberApplicationAddress
        {
            get
            {
                return this._MemberApplicationAddress;
            }
            set
            {
                if ((this._MemberApplicationAddress != value))
                {
                    this.SendPropertyChanging();
                    this._MemberApplicationAddress = value;
                    this.SendPropertyChanged("MemberApplicationAddress");
                }
            }
        }
        
        /// <summary>
        /// Mapped as its own column, independent of the first address line; either may stay null.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MemberApplicationAddress2", DbType="NVarChar(50)")]
        public string MemberApplicationAddress2
        {
            get
            {
                return this._MemberApplicationAddress2;
            }
            set
            {
                if ((this._MemberApplicationAddress2 != value))
                {
                    this.SendPropertyChanging();
                    this._MemberApplicationAddress2 = value;
                    this.SendPropertyChanged("MemberApplicationAddress2");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MemberApplicationCity", DbType="NVarChar(50)")]
        public string MemberApplicationCity
        {
            get
            {
                return this._MemberApplicationCity;
            }
            set
            {
                if ((this._MemberApplicationCity != value))
                {
                    this.SendPropertyChanging();
                    this._MemberApplicationCity = value;
                    this.SendPropertyChanged("MemberApplicationCity");
                }
            }
        }
        
        /// <summary>
        /// Narrower than the other text columns at five characters; a six-character value still
        /// passes the setter and is checked only when the database receives the row.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MemberApplicationState", DbType="NVarChar(5)")]
        public string MemberApplicationState
        {
            get
            {
                return this._MemberApplicationState;
            }
            set
            {
                if ((this._MemberApplicationState != value))
                {
                    this.SendPropertyChanging();
                    this._MemberApplicationState = value;
                    this.SendPropertyChanged("MemberApplicationState");
                }
            }
        }
        
        /// <summary>
        /// Declared as twenty characters, wider than the state column.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MemberApplicationZip", DbType="NVarChar(20)")]
        public string MemberApplicationZip
        {
            get
            {
                return this._MemberApplicationZip;
            }
            set
            {
                if ((this._MemberApplicationZip != value))
                {
                    this.SendPropertyChanging();
                    this._MemberApplicationZip = value;
                    this.SendPropertyChanged("MemberApplicationZip");
                }
            }
        }
        
        /// <summary>
        /// Mapped without NOT NULL, which matches the nullable field type.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MemberApplicationDate", DbType="DateTime")]
        public System.Nullable<System.DateTime> MemberApplicationDate
        {
            get
            {
                return this._MemberApplicationDate;
            }
            set
            {
                // Comparison on Nullable<DateTime> is lifted: null against null is equal and
                // raises nothing, null against a value counts as a change, and two set values
                // compare by ticks, so assigning the same instant again is skipped.
                if ((this._MemberApplicationDate != value))
                {
                    this.SendPropertyChanging();
                    this._MemberApplicationDate = value;
                    this.SendPropertyChanged("MemberApplicationDate");
                }
            }
        }
        
        /// <summary>
        /// Raised with an empty property name, so a subscriber learns only that this object is
        /// about to change, not which property.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;
        
        /// <summary>
        /// Raised after the field is written and carries the exact property name, such as
        /// "MemberApplicationZip".
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Virtual so a subclass can add work before every change; when nothing is subscribed it
        /// does nothing.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                // Passes the shared empty-name argument object rather than a new one per call.
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }
        
        /// <summary>
        /// Allocates new event arguments on each call, unlike the changing side, because the
        /// property name differs from call to call.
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
