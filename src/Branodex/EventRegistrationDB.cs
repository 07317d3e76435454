/*
 * Maps one row of the dbo.EventRegistration table to a LINQ to SQL entity, with one private field
 * and one public property per column. Every setter follows the same pattern: it compares the new
 * value with the stored one, raises PropertyChanging, writes the field, then raises
 * PropertyChanged with the property's name. This lets a DataContext, or any other listener, see
 * the old value before a change and the new value after it. Assigning a value equal to the current
 * one changes nothing and raises no events.
 */
using System;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Branodex
{
	/// <summary>
	/// LINQ to SQL binds the class to this table by the attribute alone, so renaming the class does
	/// not change the table it reads or writes.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.EventRegistration")]
	public class EventRegistrationDB : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One instance is created once and passed to every PropertyChanging call, so raising the
		/// event allocates nothing. The same object arrives for whichever property is changing, so
		/// handlers learn the property name only from the later PropertyChanged event.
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
		/// Nullable so that a NULL in the Int column can be read back; a plain int could not hold
		/// it.
		/// </summary>
		private System.Nullable<int> _EventRegistrationsCCMonth;
		
		private System.Nullable<int> _EventRegistrationsCCYear;
		
		private System.Nullable<int> _EventRegistrationsCCCvv;
		
		private string _EventRegistrationsCCName;
		
		/// <summary>
		/// Non-nullable int, so a new instance carries 0 here until a caller sets it.
		/// </summary>
		private int _EventRegistrationsEventID;
		
		private bool _EventRegistrationsIsPaid;
		
		private System.Nullable<System.DateTime> _EventRegistrationsDate;
		
		/// <summary>
		/// Starts at 0m on a new instance; the column is NOT NULL, so it always holds some value.
		/// </summary>
		private decimal _EventRegistrationTotal;
		
		private bool _EventRegistrationOption1Enabled;
		
		private string _EventRegistrationOption1;
		
		private string _EventRegistrationOption1Value;
		
		private bool _EventRegistrationOption2Enabled;
		
		private string _EventRegistrationOption2;
		
		private string _EventRegistrationOption2Value;
		
		private bool _EventRegistrationQuestionEnabled;
		
		private string _EventRegistrationQuestion;
		
		private string _EventRegistrationAnswer;

		private string _EventName;

		/// <summary>
		/// Does nothing, so every field keeps its language default: ints and decimals 0, bools
		/// false, strings and nullables null.
		/// </summary>
		public EventRegistrationDB()
		{
		}
		
		/// <summary>
		/// Storage names the field that LINQ to SQL reads and writes directly when it loads a row,
		/// so that load raises no change events. IsDbGenerated with AutoSync.OnInsert means the
		/// database assigns the key on insert and the new value is copied back into this field
		/// afterward. Whatever the object held before the insert is replaced.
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
				// For strings, != compares text, not references, so assigning an equal string
				// built elsewhere raises no events. Null to "" counts as a change, and null to
				// null does not.
				if ((this._EventRegistrationsID != value))
				{
					// PropertyChanging has to come before the write, so a listener can still read
					// the old value. PropertyChanged comes after, when the new value is in place.
					// Reversing them would show listeners the new value in both events.
					this.SendPropertyChanging();
					this._EventRegistrationsID = value;
					this.SendPropertyChanged("EventRegistrationsID");
				}
			}
		}
		
		/// <summary>
		/// NVarChar(50) allows up to 50 characters in the database. The setter does not check
		/// length, so the limit applies only when the row is written.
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
				if ((this._EventRegistrationsFirstName != value))
				{
					this.SendPropertyChanging();
					this._EventRegistrationsFirstName = value;
					this.SendPropertyChanged("EventRegistrationsFirstName");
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
					this.SendPropertyChanging();
					this._EventRegistrationsLastName = value;
					this.SendPropertyChanged("EventRegistrationsLastName");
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
					this.SendPropertyChanging();
					this._EventRegistrationsAddress = value;
					this.SendPropertyChanged("EventRegistrationsAddress");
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
					this.SendPropertyChanging();
					this._EventRegistrationsCity = value;
					this.SendPropertyChanged("EventRegistrationsCity");
				}
			}
		}
		
		/// <summary>
		/// A shorter limit of 20 characters than the name and address columns; the setter enforces
		/// none of it.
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
					this.SendPropertyChanging();
					this._EventRegistrationsState = value;
					this.SendPropertyChanged("EventRegistrationsState");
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
					this.SendPropertyChanging();
					this._EventRegistrationsZip = value;
					this.SendPropertyChanged("EventRegistrationsZip");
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
					this.SendPropertyChanging();
					this._EventRegistrationsPhone = value;
					this.SendPropertyChanged("EventRegistrationsPhone");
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
					this.SendPropertyChanging();
					this._EventRegistrationsEmail = value;
					this.SendPropertyChanged("EventRegistrationsEmail");
				}
			}
		}
		
		/// <summary>
		/// Stored as text of up to 20 characters, so leading zeros survive where an integer column
		/// would drop them.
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
					this.SendPropertyChanging();
					this._EventRegistrationsCCNumber = value;
					this.SendPropertyChanged("EventRegistrationsCCNumber");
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
					this.SendPropertyChanging();
					this._EventRegistrationsCCType = value;
					this.SendPropertyChanged("EventRegistrationsCCType");
				}
			}
		}
		
		/// <summary>
		/// != on Nullable&lt;int&gt; is lifted: null against null counts as equal, and null against
		/// a number does not. Setting 3 when the field holds null raises both events. Setting null
		/// again when it already holds null raises none.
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
				if ((this._EventRegistrationsCCMonth != value))
				{
					this.SendPropertyChanging();
					this._EventRegistrationsCCMonth = value;
					this.SendPropertyChanged("EventRegistrationsCCMonth");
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
					this.SendPropertyChanging();
					this._EventRegistrationsCCYear = value;
					this.SendPropertyChanged("EventRegistrationsCCYear");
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
					this.SendPropertyChanging();
					this._EventRegistrationsCCCvv = value;
					this.SendPropertyChanged("EventRegistrationsCCCvv");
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
					this.SendPropertyChanging();
					this._EventRegistrationsCCName = value;
					this.SendPropertyChanged("EventRegistrationsCCName");
				}
			}
		}
		
		/// <summary>
		/// NOT NULL column with no Storage-side default, so an instance inserted without setting
		/// this writes 0.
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
					this.SendPropertyChanging();
					this._EventRegistrationsEventID = value;
					this.SendPropertyChanged("EventRegistrationsEventID");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL maps to a plain bool, so an unset registration is written as false.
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
					this.SendPropertyChanging();
					this._EventRegistrationsIsPaid = value;
					this.SendPropertyChanged("EventRegistrationsIsPaid");
				}
			}
		}
		
		/// <summary>
		/// Nullable, unlike the Total and IsPaid columns, so a row may have no date. The nullable
		/// != comparison applies here as it does for CCMonth.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventRegistrationsDate", DbType="DateTime")]
		public System.Nullable<System.DateTime> EventRegistrationsDate
		{
			get
			{
				return this._EventRegistrationsDate;
			}
			set
			{
				if ((this._EventRegistrationsDate != value))
				{
					this.SendPropertyChanging();
					this._EventRegistrationsDate = value;
					this.SendPropertyChanged("EventRegistrationsDate");
				}
			}
		}
		
		/// <summary>
		/// Decimal(18,2) holds two places after the point and up to 16 digits before it. The C#
		/// decimal can carry more precision than the column keeps.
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
				if ((this._EventRegistrationTotal != value))
				{
					this.SendPropertyChanging();
					this._EventRegistrationTotal = value;
					this.SendPropertyChanged("EventRegistrationTotal");
				}
			}
		}
		
		/// <summary>
		/// Option1Enabled, Option1 and Option1Value are separate columns. Nothing in this class
		/// ties the flag to the other two, so each can be set on its own.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventRegistrationOption1Enabled", DbType="Bit NOT NULL")]
		public bool EventRegistrationOption1Enabled
		{
			get
			{
				return this._EventRegistrationOption1Enabled;
			}
			set
			{
				if ((this._EventRegistrationOption1Enabled != value))
				{
					this.SendPropertyChanging();
					this._EventRegistrationOption1Enabled = value;
					this.SendPropertyChanged("EventRegistrationOption1Enabled");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventRegistrationOption1", DbType="NVarChar(50)")]
		public string EventRegistrationOption1
		{
			get
			{
				return this._EventRegistrationOption1;
			}
			set
			{
				if ((this._EventRegistrationOption1 != value))
				{
					this.SendPropertyChanging();
					this._EventRegistrationOption1 = value;
					this.SendPropertyChanged("EventRegistrationOption1");
				}
			}
		}
		
		/// <summary>
		/// NVarChar(MAX) sets no fixed length limit, unlike the 50-character Option1 column beside
		/// it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventRegistrationOption1Value", DbType="NVarChar(MAX)")]
		public string EventRegistrationOption1Value
		{
			get
			{
				return this._EventRegistrationOption1Value;
			}
			set
			{
				if ((this._EventRegistrationOption1Value != value))
				{
					this.SendPropertyChanging();
					this._EventRegistrationOption1Value = value;
					this.SendPropertyChanged("EventRegistrationOption1Value");
				}
			}
		}
		
		/// <summary>
		/// Mirrors Option1Enabled, and it is likewise independent of the Option2 text columns.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventRegistrationOption2Enabled", DbType="Bit NOT NULL")]
		public bool EventRegistrationOption2Enabled
		{
			get
			{
				return this._EventRegistrationOption2Enabled;
			}
			set
			{
				if ((this._EventRegistrationOption2Enabled != value))
				{
					this.SendPropertyChanging();
					this._EventRegistrationOption2Enabled = value;
					this.SendPropertyChanged("EventRegistrationOption2Enabled");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventRegistrationOption2", DbType="NVarChar(50)")]
		public string EventRegistrationOption2
		{
			get
			{
				return this._EventRegistrationOption2;
			}
			set
			{
				if ((this._EventRegistrationOption2 != value))
				{
					this.SendPropertyChanging();
					this._EventRegistrationOption2 = value;
					this.SendPropertyChanged("EventRegistrationOption2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventRegistrationOption2Value", DbType="NVarChar(MAX)")]
		public string EventRegistrationOption2Value
		{
			get
			{
				return this._EventRegistrationOption2Value;
			}
			set
			{
				if ((this._EventRegistrationOption2Value != value))
				{
					this.SendPropertyChanging();
					this._EventRegistrationOption2Value = value;
					this.SendPropertyChanged("EventRegistrationOption2Value");
				}
			}
		}
		
		/// <summary>
		/// Like the option flags, this bool is stored on its own and does not clear or require
		/// EventRegistrationQuestion or EventRegistrationAnswer.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventRegistrationQuestionEnabled", DbType="Bit NOT NULL")]
		public bool EventRegistrationQuestionEnabled
		{
			get
			{
				return this._EventRegistrationQuestionEnabled;
			}
			set
			{
				if ((this._EventRegistrationQuestionEnabled != value))
				{
					this.SendPropertyChanging();
					this._EventRegistrationQuestionEnabled = value;
					this.SendPropertyChanged("EventRegistrationQuestionEnabled");
				}
			}
		}
		
		/// <summary>
		/// The question text is capped at 100 characters, but the answer column below is
		/// NVarChar(MAX).
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventRegistrationQuestion", DbType="NVarChar(100)")]
		public string EventRegistrationQuestion
		{
			get
			{
				return this._EventRegistrationQuestion;
			}
			set
			{
				if ((this._EventRegistrationQuestion != value))
				{
					this.SendPropertyChanging();
					this._EventRegistrationQuestion = value;
					this.SendPropertyChanged("EventRegistrationQuestion");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventRegistrationAnswer", DbType="NVarChar(MAX)")]
		public string EventRegistrationAnswer
		{
			get
			{
				return this._EventRegistrationAnswer;
			}
			set
			{
				if ((this._EventRegistrationAnswer != value))
				{
					this.SendPropertyChanging();
					this._EventRegistrationAnswer = value;
					this.SendPropertyChanged("EventRegistrationAnswer");
				}
			}
		}
		
		/// <summary>
		/// Mapped like every other column, so LINQ to SQL expects an EventName column in
		/// dbo.EventRegistration when it reads or writes this entity.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventName", DbType="NVarChar(150)")]
		public string EventName
		{
			get
			{
				return this._EventName;
			}
			set
			{
				if ((this._EventName != value))
				{
					this.SendPropertyChanging();
					this._EventName = value;
					this.SendPropertyChanged("EventName");
				}
			}
		}

		/// <summary>
		/// Raised by every property setter before its field changes, and only when the value
		/// actually differs.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		/// <summary>
		/// Raised after each real change with the exact property name, which lets handlers decide
		/// which property to refresh.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Checks for subscribers first, so a change on an object with no listeners costs only the
		/// comparison and the field write. It is virtual, so a subclass can change or suppress the
		/// notification for every property at once.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Builds a new PropertyChangedEventArgs per call because it carries the property name,
		/// unlike the shared changing args. The setters pass names as literal strings, so renaming
		/// a property without updating its string leaves listeners receiving the old name.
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
