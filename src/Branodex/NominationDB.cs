/*
 * Maps one row of the dbo.Nomination table to an object that a LINQ to SQL DataContext can query,
 * track and write back. The row holds three groups of data: details of the nominee, details of the
 * nominator, and the nomination itself (category, comment, description and date). Every property
 * stores its value in the private field named by its Column attribute. Every setter compares the
 * new value with the old one and, only if they differ, raises PropertyChanging, writes the field
 * and then raises PropertyChanged with the property name. The nominee and nominator groups use the
 * same column widths for matching fields, but the nominator group has no title column.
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
    /// Binds the class to this table, so a Table&lt;NominationDB&gt; taken from a DataContext reads
    /// rows from it and inserts rows into it.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Nomination")]
    public class NominationDB : INotifyPropertyChanging, INotifyPropertyChanged
    {
        
        /// <summary>
        /// Shared by every object and every setter, because the changing notification here never
        /// names the property being changed.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
        
        /// <summary>
        /// Identity key; it stays 0 on a new object until an insert brings back the value the
        /// database assigned.
        /// </summary>
        private int _NominationID;
        
        private string _NomineeName;
        
        private string _NomineeTitle;
        
        private string _NomineeCompany;
        
        private string _NomineeEmail;
        
        private string _NomineeAddress;
        
        private string _NomineeCity;
        
        private string _NomineeState;
        
        private string _NomineeZip;
        
        private string _NomineePhone;
        
        /// <summary>
        /// The fields from here to the nominator phone describe the person making the nomination,
        /// kept in separate columns from the nominee's fields above.
        /// </summary>
        private string _NominatorName;
        
        private string _NominatorEmail;
        
        private string _NominatorCompany;
        
        private string _NominatorAddress;
        
        private string _NominatorCity;
        
        private string _NominatorState;
        
        private string _NominatorZip;
        
        private string _NominatorPhone;
        
        /// <summary>
        /// Declared as only ten characters, far narrower than the name and address columns.
        /// </summary>
        private string _NominationCategory;
        
        /// <summary>
        /// Mapped to NVarChar(MAX) like the description, so neither the mapping nor this class sets
        /// a practical length limit.
        /// </summary>
        private string _NominationComment;
        
        private string _NominationDescription;
        
        /// <summary>
        /// Not nullable: a new object holds DateTime.MinValue here, which lies before the earliest
        /// value a SQL Server datetime column can store, so this must be set before the row is
        /// inserted.
        /// </summary>
        private System.DateTime _NominationDate;
        
        /// <summary>
        /// Sets nothing, so every string starts null, the key at 0 and the date at
        /// DateTime.MinValue.
        /// </summary>
        public NominationDB()
        {
        }
        
        /// <summary>
        /// IsDbGenerated leaves this column out of the INSERT, and AutoSync.OnInsert makes the
        /// DataContext write the generated identity back through this setter once the insert has
        /// run.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NominationID", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
        public int NominationID
        {
            get
            {
                return this._NominationID;
            }
            set
            {
                // Assigning the value already held skips both events, so the object is not
                // reported as changed; for example, assigning 12 twice notifies only the first
                // time.
                if ((this._NominationID != value))
                {
                    this.SendPropertyChanging();
                    this._NominationID = value;
                    this.SendPropertyChanged("NominationID");
                }
            }
        }
        
        /// <summary>
        /// The 50-character width is declared only for the mapping; this setter accepts longer
        /// strings and leaves the database to check them.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NomineeName", DbType="NVarChar(50)")]
        public string NomineeName
        {
            get
            {
                return this._NomineeName;
            }
            set
            {
                // String != compares contents, so reassigning an equal string raises nothing,
                // while switching between null and the empty string counts as a change.
                if ((this._NomineeName != value))
                {
                    // Raised before the write so a listener can still read the old name when it is
                    // notified.
                    this.SendPropertyChanging();
                    this._NomineeName = value;
                    // This literal must stay equal to the property name; listeners match on the
                    // string, not on the property.
                    this.SendPropertyChanged("NomineeName");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NomineeTitle", DbType="NVarChar(50)")]
        public string NomineeTitle
        {
            get
            {
                return this._NomineeTitle;
            }
            set
            {
                if ((this._NomineeTitle != value))
                {
                    this.SendPropertyChanging();
                    this._NomineeTitle = value;
                    this.SendPropertyChanged("NomineeTitle");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NomineeCompany", DbType="NVarChar(50)")]
        public string NomineeCompany
        {
            get
            {
                return this._NomineeCompany;
            }
            set
            {
                if ((this._NomineeCompany != value))
                {
                    this.SendPropertyChanging();
                    this._NomineeCompany = value;
                    this.SendPropertyChanged("NomineeCompany");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NomineeEmail", DbType="NVarChar(50)")]
        public string NomineeEmail
        {
            get
            {
                return this._NomineeEmail;
            }
            set
            {
                if ((this._NomineeEmail != value))
                {
                    this.SendPropertyChanging();
                    this._NomineeEmail = value;
                    this.SendPropertyChanged("NomineeEmail");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NomineeAddress", DbType="NVarChar(50)")]
        public string NomineeAddress
        {
            get
            {
                return this._NomineeAddress;
            }
            set
            {
                if ((this._NomineeAddress != value))
                {
                    this.SendPropertyChanging();
                    this._NomineeAddress = value;
                    this.SendPropertyChanged("NomineeAddress");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NomineeCity", DbType="NVarChar(50)")]
        public string NomineeCity
        {
            get
            {
                return this._NomineeCity;
            }
            set
            {
                if ((this._NomineeCity != value))
                {
                    this.SendPropertyChanging();
                    this._NomineeCity = value;
                    this.SendPropertyChanged("NomineeCity");
                }
            }
        }
        
        /// <summary>
        /// Ten characters for the state, the same width as the nominator's state column.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NomineeState", DbType="NVarChar(10)")]
        public string NomineeState
        {
            get
            {
                return this._NomineeState;
            }
            set
            {
                if ((this._NomineeState != value))
                {
                    this.SendPropertyChanging();
                    this._NomineeState = value;
                    this.SendPropertyChanged("NomineeState");
                }
            }
        }
        
        /// <summary>
        /// Fifteen characters, the same width as the nominator's zip column.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NomineeZip", DbType="NVarChar(15)")]
        public string NomineeZip
        {
            get
            {
                return this._NomineeZip;
            }
            set
            {
                if ((this._NomineeZip != value))
                {
                    this.SendPropertyChanging();
                    this._NomineeZip = value;
                    this.SendPropertyChanged("NomineeZip");
                }
            }
        }
        
        /// <summary>
        /// Twenty characters, wider than the zip column and narrower than the name column.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NomineePhone", DbType="NVarChar(20)")]
        public string NomineePhone
        {
            get
            {
                return this._NomineePhone;
            }
            set
            {
                if ((this._NomineePhone != value))
                {
                    this.SendPropertyChanging();
                    this._NomineePhone = value;
                    this.SendPropertyChanged("NomineePhone");
                }
            }
        }
        
        /// <summary>
        /// First property of the nominator group; it follows the same setter sequence as the
        /// nominee properties.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NominatorName", DbType="NVarChar(50)")]
        public string NominatorName
        {
            get
            {
                return this._NominatorName;
            }
            set
            {
                if ((this._NominatorName != value))
                {
                    this.SendPropertyChanging();
                    this._NominatorName = value;
                    this.SendPropertyChanged("NominatorName");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NominatorEmail", DbType="NVarChar(50)")]
        public string NominatorEmail
        {
            get
            {
                return this._NominatorEmail;
            }
            set
            {
                if ((this._NominatorEmail != value))
                {
                    this.SendPropertyChanging();
                    this._NominatorEmail = value;
                    this.SendPropertyChanged("NominatorEmail");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NominatorCompany", DbType="NVarChar(50)")]
        public string NominatorCompany
        {
            get
            {
                return this._NominatorCompany;
            }
            set
            {
                if ((this._NominatorCompany != value))
                {
                    this.SendPropertyChanging();
                    this._NominatorCompany = value;
                    this.SendPropertyChanged("NominatorCompany");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NominatorAddress", DbType="NVarChar(50)")]
        public string NominatorAddress
        {
            get
            {
                return this._NominatorAddress;
            }
            set
            {
                if ((this._NominatorAddress != value))
                {
                    this.SendPropertyChanging();
                    this._NominatorAddress = value;
                    this.SendPropertyChanged("NominatorAddress");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NominatorCity", DbType="NVarChar(50)")]
        public string NominatorCity
        {
            get
            {
                return this._NominatorCity;
            }
            set
            {
                if ((this._NominatorCity != value))
                {
                    this.SendPropertyChanging();
                    this._NominatorCity = value;
                    this.SendPropertyChanged("NominatorCity");
                }
            }
        }
        
        /// <summary>
        /// Same ten-character width as NomineeState.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NominatorState", DbType="NVarChar(10)")]
        public string NominatorState
        {
            get
            {
                return this._NominatorState;
            }
            set
            {
                if ((this._NominatorState != value))
                {
                    this.SendPropertyChanging();
                    this._NominatorState = value;
                    this.SendPropertyChanged("NominatorState");
                }
            }
        }
        
        /// <summary>
        /// Same fifteen-character width as NomineeZip.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NominatorZip", DbType="NVarChar(15)")]
        public string NominatorZip
        {
            get
            {
                return this._NominatorZip;
            }
            set
            {
                if ((this._NominatorZip != value))
                {
                    this.SendPropertyChanging();
                    this._NominatorZip = value;
                    this.SendPropertyChanged("NominatorZip");
                }
            }
        }
        
        /// <summary>
        /// Same twenty-character width as NomineePhone.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NominatorPhone", DbType="NVarChar(20)")]
        public string NominatorPhone
        {
            get
            {
                return this._NominatorPhone;
            }
            set
            {
                if ((this._NominatorPhone != value))
                {
                    this.SendPropertyChanging();
                    this._NominatorPhone = value;
                    this.SendPropertyChanged("NominatorPhone");
                }
            }
        }
        
        /// <summary>
        /// Ten characters at most by declaration; a longer category passes this setter and is
        /// checked only by the database on write.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NominationCategory", DbType="NVarChar(10)")]
        public string NominationCategory
        {
            get
            {
                return this._NominationCategory;
            }
            set
            {
                if ((this._NominationCategory != value))
                {
                    this.SendPropertyChanging();
                    this._NominationCategory = value;
                    this.SendPropertyChanged("NominationCategory");
                }
            }
        }
        
        /// <summary>
        /// Unbounded text column; a null here is stored as NULL, since this property has no
        /// CanBeNull setting.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NominationComment", DbType="NVarChar(MAX)")]
        public string NominationComment
        {
            get
            {
                return this._NominationComment;
            }
            set
            {
                if ((this._NominationComment != value))
                {
                    this.SendPropertyChanging();
                    this._NominationComment = value;
                    this.SendPropertyChanged("NominationComment");
                }
            }
        }
        
        /// <summary>
        /// Also unbounded; it is kept as a separate column from the comment and both may be set
        /// independently.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NominationDescription", DbType="NVarChar(MAX)")]
        public string NominationDescription
        {
            get
            {
                return this._NominationDescription;
            }
            set
            {
                if ((this._NominationDescription != value))
                {
                    this.SendPropertyChanging();
                    this._NominationDescription = value;
                    this.SendPropertyChanged("NominationDescription");
                }
            }
        }
        
        /// <summary>
        /// NOT NULL in the database matches the non-nullable DateTime field, so no null can reach
        /// this column from the object.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NominationDate", DbType="DateTime NOT NULL")]
        public System.DateTime NominationDate
        {
            get
            {
                return this._NominationDate;
            }
            set
            {
                // DateTime equality compares ticks only, so two values for the same instant that
                // differ only in Kind are treated as equal and raise no events.
                if ((this._NominationDate != value))
                {
                    // Raised before the field changes, so a listener still sees the previous date.
                    this.SendPropertyChanging();
                    this._NominationDate = value;
                    this.SendPropertyChanged("NominationDate");
                }
            }
        }
        
        /// <summary>
        /// Carries an empty property name on every raise, so a subscriber can tell only that this
        /// object is about to change.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;
        
        /// <summary>
        /// Carries the changed property's name, so a subscriber can react to a single field.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Virtual so a subclass can hook every change; when nothing is subscribed the call does
        /// nothing.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }
        
        /// <summary>
        /// Builds new arguments on each call because the name varies; like the changing method, it
        /// raises nothing when no one is subscribed.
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
