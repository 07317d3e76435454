/*
 * Maps rows of the dbo.MemberMinorCodes table to objects with three nullable columns, whose
 * setters store a value only when it differs from the current one.
 */
namespace Branodex
{
    using System.Collections.Generic;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Each Column attribute names its backing field through Storage, so LINQ to SQL reads and
    /// writes that field directly when materializing rows, without running the setters.
    /// </summary>
    [Table(Name="dbo.MemberMinorCodes")]
    public class MemberMinorCodeDB
    {
        private string _MinorCodeID;
        private int? _ClientNumber;
        private string _MinorCode;

        public MemberMinorCodeDB()
        {
        }

        /// <summary>
        /// Uses the DbType only to describe the column; the property accepts strings of any length.
        /// </summary>
        [Column(Storage="_MinorCodeID", DbType="NVarChar(35)")]
        public string MinorCodeID
        {
            get
            {
                return this._MinorCodeID;
            }
            set
            {
                // String inequality compares text by value, so assigning equal text is a no-op,
                // while null and an empty string count as different.
                if (this._MinorCodeID != value)
                {
                    this._MinorCodeID = value;
                }
            }
        }

        [Column(Storage="_ClientNumber", DbType="Int")]
        public int? ClientNumber
        {
            get
            {
                return this._ClientNumber;
            }
            set
            {
                // Treats two values as equal only when both are null, or both hold the same
                // number; null and 0 differ.
                if (this._ClientNumber != value)
                {
                    this._ClientNumber = value;
                }
            }
        }

        [Column(Storage="_MinorCode", DbType="NVarChar(50)")]
        public string MinorCode
        {
            get
            {
                return this._MinorCode;
            }
            set
            {
                if (this._MinorCode != value)
                {
                    this._MinorCode = value;
                }
            }
        }
    }
}
