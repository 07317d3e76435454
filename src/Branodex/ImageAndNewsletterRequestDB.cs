/*
 * Maps four SQL Server tables to LINQ to SQL entity classes: image records, link rows that pair an
 * image with an image request, the image requests themselves with contact and response fields, and
 * newsletter sign-ups. Each column is a private field exposed through a property whose Column
 * attribute names that field as Storage, so the DataContext fills the field directly when it loads
 * rows. Every setter runs the same steps: compare, raise PropertyChanging, store, raise
 * PropertyChanged with the property name. The classes share no state, and images and requests are
 * linked only through plain integer columns, with no Association mapping.
 */
using System;
using System.Data.Linq.Mapping;
using System.Data.Linq;
using System.ComponentModel;

namespace Branodex
{
    /// <summary>
    /// A specific image request object type
    /// </summary>    
    [Table(Name = "dbo.ImageRequestImages")]
    public class ImageRequestImageDB : INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// LINQ to SQL calls this public parameterless constructor when it turns a result row into
        /// an object, so it must stay parameterless even if other constructors are added.
        /// </summary>
        public ImageRequestImageDB()
        {
        }

        /// <summary>
        /// Backing field for the identity key; on a new object it stays 0 until the row is inserted
        /// and the generated value is copied back.
        /// </summary>
        private int _ImageRequestImageID;

        private string _ImageRequestImageLocation;

        /// <summary>
        /// The column is Int NOT NULL, so an image whose order is never set is written with 0
        /// rather than NULL.
        /// </summary>
        private int _ImageRequestImageOrder;

        private string _ImageRequestImageAlternateText;

        private string _ImageRequestImageTitle;

        /// <summary>
        /// A bool defaults to false, so an image never marked active is stored as 0 in the Bit NOT
        /// NULL column.
        /// </summary>
        private bool _ImageRequestImageIsActive;

        private string _ImageRequestImageDescription;

        /// <summary>
        /// One static argument object with an empty property name is passed to every
        /// PropertyChanging event of this class. This avoids an allocation per set, but handlers
        /// can't tell from it which property is about to change.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        /// <summary>
        /// IsDbGenerated marks the key as produced by the IDENTITY column. AutoSync.OnInsert has
        /// the DataContext copy the generated number into this field after the insert, so the new
        /// ID can be read straight after SubmitChanges.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ImageRequestImageID", AutoSync = AutoSync.OnInsert, DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int ImageRequestImageID
        {
            get
            {
                return this._ImageRequestImageID;
            }
            set
            {
                // The guard skips both events when the value is unchanged, so assigning the same
                // ID again doesn't mark the entity as modified.
                if ((this._ImageRequestImageID != value))
                {
                    // Raised before the field is overwritten so a listener such as a DataContext
                    // can record the original value first. Moving this call after the assignment
                    // would hand listeners the new value instead.
                    this.SendPropertyChanging();
                    this._ImageRequestImageID = value;
                    this.SendPropertyChanged("ImageRequestImageID");
                }
            }
        }

        /// <summary>
        /// Nothing here checks the NVarChar(100) limit. The setter accepts any length, and a longer
        /// string only meets the column width when the row reaches the database.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ImageRequestImageLocation", DbType = "NVarChar(100)")]
        public string ImageRequestImageLocation
        {
            get
            {
                return this._ImageRequestImageLocation;
            }
            set
            {
                // For strings, != compares content, not reference. Setting "a.jpg" over an equal
                // "a.jpg" raises no events, while switching between null and "" raises both,
                // because those count as different values.
                if ((this._ImageRequestImageLocation != value))
                {
                    this.SendPropertyChanging();
                    this._ImageRequestImageLocation = value;
                    this.SendPropertyChanged("ImageRequestImageLocation");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ImageRequestImageOrder", DbType = "Int NOT NULL")]
        public int ImageRequestImageOrder
        {
            get
            {
                return this._ImageRequestImageOrder;
            }
            set
            {
                if ((this._ImageRequestImageOrder != value))
                {
                    this.SendPropertyChanging();
                    this._ImageRequestImageOrder = value;
                    this.SendPropertyChanged("ImageRequestImageOrder");
                }
            }
        }

        /// <summary>
        /// Alternate text and title below both share the NVarChar(50) width, which is half that of
        /// the location column.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ImageRequestImageAlternateText", DbType = "NVarChar(50)")]
        public string ImageRequestImageAlternateText
        {
            get
            {
                return this._ImageRequestImageAlternateText;
            }
            set
            {
                if ((this._ImageRequestImageAlternateText != value))
                {
                    this.SendPropertyChanging();
                    this._ImageRequestImageAlternateText = value;
                    this.SendPropertyChanged("ImageRequestImageAlternateText");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ImageRequestImageTitle", DbType = "NVarChar(50)")]
        public string ImageRequestImageTitle
        {
            get
            {
                return this._ImageRequestImageTitle;
            }
            set
            {
                if ((this._ImageRequestImageTitle != value))
                {
                    this.SendPropertyChanging();
                    this._ImageRequestImageTitle = value;
                    this.SendPropertyChanged("ImageRequestImageTitle");
                }
            }
        }

        /// <summary>
        /// Bit NOT NULL maps straight to bool; with no nullable type, the column can never be read
        /// back as NULL.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ImageRequestImageIsActive", DbType = "Bit NOT NULL")]
        public bool ImageRequestImageIsActive
        {
            get
            {
                return this._ImageRequestImageIsActive;
            }
            set
            {
                if ((this._ImageRequestImageIsActive != value))
                {
                    this.SendPropertyChanging();
                    this._ImageRequestImageIsActive = value;
                    this.SendPropertyChanged("ImageRequestImageIsActive");
                }
            }
        }

        /// <summary>
        /// NVarChar(MAX) gives the description no fixed length, unlike the other text columns in
        /// this class.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ImageRequestImageDescription", DbType = "NVarChar(MAX)")]
        public string ImageRequestImageDescription
        {
            get
            {
                return this._ImageRequestImageDescription;
            }
            set
            {
                // Same content comparison as the other string setters: null and empty text are
                // treated as a change.
                if ((this._ImageRequestImageDescription != value))
                {
                    this.SendPropertyChanging();
                    this._ImageRequestImageDescription = value;
                    this.SendPropertyChanged("ImageRequestImageDescription");
                }
            }
        }

        /// <summary>
        /// Subscribers receive the shared empty-name arguments, once per real change and never for
        /// a same-value assignment.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Protected and virtual so a derived class can change how the pre-change notice is sent.
        /// When no handler is attached, the null check makes the call do nothing.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        /// <summary>
        /// A new arguments object carrying the property name is built on each call. Listeners
        /// therefore learn exactly which property changed, which the changing event doesn't tell
        /// them.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// A specific image request object type
    /// </summary>    
    [Table(Name = "dbo.ImageRequestItems")]
    public class ImageRequestItemDB : INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// Required parameterless constructor used when rows of the link table are loaded.
        /// </summary>
        public ImageRequestItemDB()
        {
        }

        /// <summary>
        /// Identity key of the link row itself. It is separate from the two IDs it links.
        /// </summary>
        private int _ImageRequestItemsID;

        /// <summary>
        /// Holds the key of an ImageRequestImages row. No association is mapped, so the link exists
        /// only as this number and must be matched by hand in queries or joins.
        /// </summary>
        private int _ImageRequestImagesID;

        /// <summary>
        /// Holds the key of an ImageRequest row. Each row of this table pairs one image with one
        /// request. For example, request 5 shown with images 12 and 13 needs two rows, (5, 12) and
        /// (5, 13).
        /// </summary>
        private int _ImageRequestID;

        /// <summary>
        /// Each entity class keeps its own static instance of these empty-name arguments; the
        /// classes don't share one.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
        /// <summary>
        /// Only this key is IDENTITY. The two link columns below are ordinary integers that the
        /// caller must fill in before inserting.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ImageRequestItemsID", AutoSync = AutoSync.OnInsert, DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int ImageRequestItemsID
        {
            get
            {
                return this._ImageRequestItemsID;
            }
            set
            {
                if ((this._ImageRequestItemsID != value))
                {
                    this.SendPropertyChanging();
                    this._ImageRequestItemsID = value;
                    this.SendPropertyChanged("ImageRequestItemsID");
                }
            }
        }

        /// <summary>
        /// Int NOT NULL: if the image key is never assigned, 0 is written. Nothing in this class
        /// checks that the number refers to an existing image.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ImageRequestImagesID", DbType = "Int NOT NULL")]
        public int ImageRequestImagesID
        {
            get
            {
                return this._ImageRequestImagesID;
            }
            set
            {
                // Reassigning a link to another image goes through the usual compare, changing and
                // changed sequence, so the DataContext tracks it as an update of this row.
                if ((this._ImageRequestImagesID != value))
                {
                    this.SendPropertyChanging();
                    this._ImageRequestImagesID = value;
                    this.SendPropertyChanged("ImageRequestImagesID");
                }
            }
        }

        /// <summary>
        /// Like the image key above, this request key defaults to 0 on a new object and is not
        /// validated here.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ImageRequestID", DbType = "Int NOT NULL")]
        public int ImageRequestID
        {
            get
            {
                return this._ImageRequestID;
            }
            set
            {
                if ((this._ImageRequestID != value))
                {
                    this.SendPropertyChanging();
                    this._ImageRequestID = value;
                    this.SendPropertyChanged("ImageRequestID");
                }
            }
        }

        /// <summary>
        /// Same notification pattern as the image class. Handlers see an empty property name.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Does nothing when no handler is attached; otherwise it sends the shared empty-name
        /// arguments.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        /// <summary>
        /// Reports the exact property name given by the setter, such as "ImageRequestID".
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// One image request: the requester's contact details, the stated usage, and fields that track
    /// whether and when a response was given.
    /// </summary>
    [Table(Name = "dbo.ImageRequest")]
    public class ImageRequestDB : INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// Parameterless constructor used when request rows are materialized.
        /// </summary>
        public ImageRequestDB()
        {
        }

        private int _ImageRequestID;

        private string _ImageRequestFirst;

        private string _ImageRequestLast;

        private string _ImageRequestAddress;

        private string _ImageRequestCity;

        private string _ImageRequestState;

        private string _ImageRequestZip;

        private string _ImageRequestCompany;

        private string _ImageRequestEmail;

        private string _ImageRequestPhone;

        private string _ImageRequestUsage;

        /// <summary>
        /// Nullable so the DateTime column can hold NULL. Nothing in this class fills in the
        /// request date automatically; the caller sets it.
        /// </summary>
        private System.Nullable<System.DateTime> _ImageRequestDate;

        /// <summary>
        /// Bit NOT NULL, so a new request is stored as not responded (false) unless the flag is
        /// set.
        /// </summary>
        private bool _ImageRequestResponded;

        private string _ImageRequestResponse;

        /// <summary>
        /// Also nullable. This class does not tie it to the responded flag, so a row can be marked
        /// responded with no response date, or the reverse.
        /// </summary>
        private System.Nullable<System.DateTime> _ImageRequestResponseDate;

        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        /// <summary>
        /// This generated key is the number that ImageRequestItemDB.ImageRequestID rows store to
        /// link images to this request.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ImageRequestID", AutoSync = AutoSync.OnInsert, DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int ImageRequestID
        {
            get
            {
                return this._ImageRequestID;
            }
            set
            {
                if ((this._ImageRequestID != value))
                {
                    this.SendPropertyChanging();
                    this._ImageRequestID = value;
                    this.SendPropertyChanged("ImageRequestID");
                }
            }
        }

        /// <summary>
        /// First and last name both allow up to 50 characters.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ImageRequestFirst", DbType = "NVarChar(50)")]
        public string ImageRequestFirst
        {
            get
            {
                return this._ImageRequestFirst;
            }
            set
            {
                if ((this._ImageRequestFirst != value))
                {
                    this.SendPropertyChanging();
                    this._ImageRequestFirst = value;
                    this.SendPropertyChanged("ImageRequestFirst");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ImageRequestLast", DbType = "NVarChar(50)")]
        public string ImageRequestLast
        {
            get
            {
                return this._ImageRequestLast;
            }
            set
            {
                if ((this._ImageRequestLast != value))
                {
                    this.SendPropertyChanging();
                    this._ImageRequestLast = value;
                    this.SendPropertyChanged("ImageRequestLast");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ImageRequestAddress", DbType = "NVarChar(50)")]
        public string ImageRequestAddress
        {
            get
            {
                return this._ImageRequestAddress;
            }
            set
            {
                if ((this._ImageRequestAddress != value))
                {
                    this.SendPropertyChanging();
                    this._ImageRequestAddress = value;
                    this.SendPropertyChanged("ImageRequestAddress");
                }
            }
        }

        /// <summary>
        /// Address columns have different widths: City 30, State 10, Zip 20. None of them is
        /// checked in the setters.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ImageRequestCity", DbType = "NVarChar(30)")]
        public string ImageRequestCity
        {
            get
            {
                return this._ImageRequestCity;
            }
            set
            {
                if ((this._ImageRequestCity != value))
                {
                    this.SendPropertyChanging();
                    this._ImageRequestCity = value;
                    this.SendPropertyChanged("ImageRequestCity");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ImageRequestState", DbType = "NVarChar(10)")]
        public string ImageRequestState
        {
            get
            {
                return this._ImageRequestState;
            }
            set
            {
                if ((this._ImageRequestState != value))
                {
                    this.SendPropertyChanging();
                    this._ImageRequestState = value;
                    this.SendPropertyChanged("ImageRequestState");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ImageRequestZip", DbType = "NVarChar(20)")]
        public string ImageRequestZip
        {
            get
            {
                return this._ImageRequestZip;
            }
            set
            {
                if ((this._ImageRequestZip != value))
                {
                    this.SendPropertyChanging();
                    this._ImageRequestZip = value;
                    this.SendPropertyChanged("ImageRequestZip");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ImageRequestCompany", DbType = "NVarChar(50)")]
        public string ImageRequestCompany
        {
            get
            {
                return this._ImageRequestCompany;
            }
            set
            {
                if ((this._ImageRequestCompany != value))
                {
                    this.SendPropertyChanging();
                    this._ImageRequestCompany = value;
                    this.SendPropertyChanged("ImageRequestCompany");
                }
            }
        }

        /// <summary>
        /// The email column here is NVarChar(30), narrower than the NVarChar(100) email column of
        /// NewsletterRequestDB.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ImageRequestEmail", DbType = "NVarChar(30)")]
        public string ImageRequestEmail
        {
            get
            {
                return this._ImageRequestEmail;
            }
            set
            {
                if ((this._ImageRequestEmail != value))
                {
                    this.SendPropertyChanging();
                    this._ImageRequestEmail = value;
                    this.SendPropertyChanged("ImageRequestEmail");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ImageRequestPhone", DbType = "NVarChar(20)")]
        public string ImageRequestPhone
        {
            get
            {
                return this._ImageRequestPhone;
            }
            set
            {
                if ((this._ImageRequestPhone != value))
                {
                    this.SendPropertyChanging();
                    this._ImageRequestPhone = value;
                    this.SendPropertyChanged("ImageRequestPhone");
                }
            }
        }

        /// <summary>
        /// Usage text allows up to 500 characters, wider than the contact fields but still bounded,
        /// unlike the response.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ImageRequestUsage", DbType = "NVarChar(500)")]
        public string ImageRequestUsage
        {
            get
            {
                return this._ImageRequestUsage;
            }
            set
            {
                if ((this._ImageRequestUsage != value))
                {
                    this.SendPropertyChanging();
                    this._ImageRequestUsage = value;
                    this.SendPropertyChanged("ImageRequestUsage");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ImageRequestDate", DbType = "DateTime")]
        public System.Nullable<System.DateTime> ImageRequestDate
        {
            get
            {
                return this._ImageRequestDate;
            }
            set
            {
                // Comparing two Nullable<DateTime> values with != is lifted: two nulls count as
                // equal, and null against a date counts as different, so clearing a set date
                // raises both events.
                if ((this._ImageRequestDate != value))
                {
                    this.SendPropertyChanging();
                    this._ImageRequestDate = value;
                    this.SendPropertyChanged("ImageRequestDate");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ImageRequestResponded", DbType = "Bit NOT NULL")]
        public bool ImageRequestResponded
        {
            get
            {
                return this._ImageRequestResponded;
            }
            set
            {
                // Changing the flag from false to true raises the events once; assigning true
                // again does nothing.
                if ((this._ImageRequestResponded != value))
                {
                    this.SendPropertyChanging();
                    this._ImageRequestResponded = value;
                    this.SendPropertyChanged("ImageRequestResponded");
                }
            }
        }

        /// <summary>
        /// NVarChar(MAX) leaves the response text without a fixed length.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ImageRequestResponse", DbType = "NVarChar(MAX)")]
        public string ImageRequestResponse
        {
            get
            {
                return this._ImageRequestResponse;
            }
            set
            {
                if ((this._ImageRequestResponse != value))
                {
                    this.SendPropertyChanging();
                    this._ImageRequestResponse = value;
                    this.SendPropertyChanged("ImageRequestResponse");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ImageRequestResponseDate", DbType = "DateTime")]
        public System.Nullable<System.DateTime> ImageRequestResponseDate
        {
            get
            {
                return this._ImageRequestResponseDate;
            }
            set
            {
                // Same lifted comparison as the request date: setting it back to null counts as a
                // change.
                if ((this._ImageRequestResponseDate != value))
                {
                    this.SendPropertyChanging();
                    this._ImageRequestResponseDate = value;
                    this.SendPropertyChanged("ImageRequestResponseDate");
                }
            }
        }

        /// <summary>
        /// Subscribers receive the shared empty-name arguments before each real change.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Does nothing when no handler is attached; it behaves the same as in the other entity
        /// classes.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        /// <summary>
        /// Sends the name of the changed property, which the setters pass as a string literal.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// A specific newsletter request object type
    /// </summary>    
    [Table(Name = "dbo.NewsletterRequest")]
    public class NewsletterRequestDB : INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// Parameterless constructor used when newsletter rows are materialized.
        /// </summary>
        public NewsletterRequestDB()
        {
        }

        /// <summary>
        /// Identity key of the sign-up; 0 until the insert is submitted and the generated value is
        /// synced back.
        /// </summary>
        private int _NewsletterRequestID;

        private string _NewsletterFirstName;

        private string _NewsletterLastName;

        /// <summary>
        /// Company allows 100 characters here, twice the width of the company column on image
        /// requests.
        /// </summary>
        private string _NewsletterCompany;

        private string _NewsletterRequestEmail;

        /// <summary>
        /// Nullable, so a sign-up without a date is stored as NULL; nothing in this class sets it
        /// automatically.
        /// </summary>
        private System.Nullable<System.DateTime> _NewsletterRequestDate;

        /// <summary>
        /// Defaults to false, so a new sign-up is stored as inactive unless IsActive is set to
        /// true.
        /// </summary>
        private bool _IsActive;

        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        /// <summary>
        /// Same IDENTITY mapping as the other keys: the database assigns the number and
        /// AutoSync.OnInsert copies it back after the insert.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_NewsletterRequestID", AutoSync = AutoSync.OnInsert, DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int NewsletterRequestID
        {
            get
            {
                return this._NewsletterRequestID;
            }
            set
            {
                if ((this._NewsletterRequestID != value))
                {
                    this.SendPropertyChanging();
                    this._NewsletterRequestID = value;
                    this.SendPropertyChanged("NewsletterRequestID");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_NewsletterFirstName", DbType = "NVarChar(50)")]
        public string NewsletterFirstName
        {
            get
            {
                return this._NewsletterFirstName;
            }
            set
            {
                if ((this._NewsletterFirstName != value))
                {
                    this.SendPropertyChanging();
                    this._NewsletterFirstName = value;
                    this.SendPropertyChanged("NewsletterFirstName");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_NewsletterLastName", DbType = "NVarChar(50)")]
        public string NewsletterLastName
        {
            get
            {
                return this._NewsletterLastName;
            }
            set
            {
                if ((this._NewsletterLastName != value))
                {
                    this.SendPropertyChanging();
                    this._NewsletterLastName = value;
                    this.SendPropertyChanged("NewsletterLastName");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_NewsletterCompany", DbType = "NVarChar(100)")]
        public string NewsletterCompany
        {
            get
            {
                return this._NewsletterCompany;
            }
            set
            {
                if ((this._NewsletterCompany != value))
                {
                    this.SendPropertyChanging();
                    this._NewsletterCompany = value;
                    this.SendPropertyChanged("NewsletterCompany");
                }
            }
        }

        /// <summary>
        /// Stored as NVarChar(100). The setter applies no format or length check, and duplicate
        /// addresses are not prevented here.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_NewsletterRequestEmail", DbType = "NVarChar(100)")]
        public string NewsletterRequestEmail
        {
            get
            {
                return this._NewsletterRequestEmail;
            }
            set
            {
                if ((this._NewsletterRequestEmail != value))
                {
                    this.SendPropertyChanging();
                    this._NewsletterRequestEmail = value;
                    this.SendPropertyChanged("NewsletterRequestEmail");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_NewsletterRequestDate", DbType = "DateTime")]
        public System.Nullable<System.DateTime> NewsletterRequestDate
        {
            get
            {
                return this._NewsletterRequestDate;
            }
            set
            {
                // Lifted comparison on Nullable<DateTime>: null to a date, or a date to null,
                // raises both events.
                if ((this._NewsletterRequestDate != value))
                {
                    this.SendPropertyChanging();
                    this._NewsletterRequestDate = value;
                    this.SendPropertyChanged("NewsletterRequestDate");
                }
            }
        }

        /// <summary>
        /// No Name is given in the attribute, so the mapped column name comes from the member name,
        /// IsActive, while Storage points to _IsActive.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_IsActive", DbType = "Bit NOT NULL")]
        public bool IsActive
        {
            get
            {
                return this._IsActive;
            }
            set
            {
                // Toggling active status only raises events when the bool actually flips, so
                // repeated deactivation leaves the entity unmodified.
                if ((this._IsActive != value))
                {
                    this.SendPropertyChanging();
                    this._IsActive = value;
                    this.SendPropertyChanged("IsActive");
                }
            }
        }

        /// <summary>
        /// Subscribers receive the shared empty-name arguments, as in the other three classes.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Uses this class's own static arguments instance and does nothing when no handler is
        /// attached.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        /// <summary>
        /// Builds a fresh arguments object for each call, carrying the property name passed by the
        /// setter.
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
