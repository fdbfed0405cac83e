/*
 * Holds one row of the ZNCFGTBM table as seventeen properties, each backed by a private field and
 * tagged with an AttributeMapping that names that table and a column spelled the same as the
 * property. The class has no methods or logic of its own beyond what it inherits from
 * EntityObject, so reading the row from the database or writing it back is left to code outside
 * it. Callers either set the properties and hand the object on, or receive an object already
 * filled.
 */
using System;
using Dot.StreamObject;

namespace Ixlelin.Entity
{
    /// <summary>
    /// ZNCFGTBM: configuration variables of each user
    /// </summary>
    public class ZNCFGTBMEntity : EntityObject
    {
        #region Private fields
        /// <summary>
        /// Every string field starts as "" rather than null, so a freshly created entity reads as
        /// empty text. The setters store whatever they are given, null included, with no check,
        /// trimming or length limit.
        /// </summary>
        private string _LOGON_ID = "";
        private string _VART_CODE = "";
        private string _VART_NAME01 = "";
        private string _VART_TP_CODE = "";
        private string _VART_VALUE = "";
        /// <summary>
        /// ACTIVE_BIT starts false, so a new entity is inactive until a caller sets it to true.
        /// </summary>
        private bool _ACTIVE_BIT = false;
        /// <summary>
        /// Both DateTime fields start at DateTime.MinValue, not at the current time. Nothing in
        /// this class fills them in on creation or change, so any caller that wants them set must
        /// assign them itself.
        /// </summary>
        private DateTime _ZADD_DATE = DateTime.MinValue;
        private string _ZADD_USER = "";
        private DateTime _ZCHG_DATE = DateTime.MinValue;
        private string _ZCHG_USER = "";
        private string _ZSECURITY_CODE1 = "";
        private string _ZSECURITY_CODE2 = "";
        private string _ZSECURITY_CODE3 = "";
        private string _ZSECURITY_CODE4 = "";
        private string _ZSECURITY_CODE5 = "";
        private string _ZSECURITY_CODE6 = "";
        /// <summary>
        /// ZSECURITY_RIGHT starts at 0 and accepts any int, negative values included, with no range
        /// check.
        /// </summary>
        private int _ZSECURITY_RIGHT = 0;
        #endregion

        #region public properties
        /// <summary>
        /// LOGON_ID
        /// </summary>
        [AttributeMapping(TableName = "ZNCFGTBM", ColumnName = "LOGON_ID")]
        public string LOGON_ID
        {
            // Each property passes straight through to its backing field. The AttributeMapping
            // above it ties the property to a column by a string. Renaming the property therefore
            // leaves the column binding unchanged, while editing ColumnName moves the binding to
            // another column. Every attribute in this class names the same table, ZNCFGTBM, so a
            // table rename means editing all seventeen of them.
            get { return _LOGON_ID; }
            set { _LOGON_ID = value; }
        }

        /// <summary>
        /// VART_CODE
        /// </summary>
        [AttributeMapping(TableName = "ZNCFGTBM", ColumnName = "VART_CODE")]
        public string VART_CODE
        {
            get { return _VART_CODE; }
            set { _VART_CODE = value; }
        }

        /// <summary>
        /// VART_NAME01
        /// </summary>
        [AttributeMapping(TableName = "ZNCFGTBM", ColumnName = "VART_NAME01")]
        public string VART_NAME01
        {
            get { return _VART_NAME01; }
            set { _VART_NAME01 = value; }
        }

        /// <summary>
        /// VART_TP_CODE
        /// </summary>
        [AttributeMapping(TableName = "ZNCFGTBM", ColumnName = "VART_TP_CODE")]
        public string VART_TP_CODE
        {
            get { return _VART_TP_CODE; }
            set { _VART_TP_CODE = value; }
        }

        /// <summary>
        /// VART_VALUE
        /// </summary>
        [AttributeMapping(TableName = "ZNCFGTBM", ColumnName = "VART_VALUE")]
        public string VART_VALUE
        {
            get { return _VART_VALUE; }
            set { _VART_VALUE = value; }
        }

        /// <summary>
        /// ACTIVE_BIT
        /// </summary>
        [AttributeMapping(TableName = "ZNCFGTBM", ColumnName = "ACTIVE_BIT")]
        public bool ACTIVE_BIT
        {
            get { return _ACTIVE_BIT; }
            set { _ACTIVE_BIT = value; }
        }

        /// <summary>
        /// ZADD_DATE
        /// </summary>
        [AttributeMapping(TableName = "ZNCFGTBM", ColumnName = "ZADD_DATE")]
        public DateTime ZADD_DATE
        {
            // ZADD_DATE and ZCHG_DATE are independent values. Setting one never touches the other,
            // nor the matching ZADD_USER or ZCHG_USER.
            get { return _ZADD_DATE; }
            set { _ZADD_DATE = value; }
        }

        /// <summary>
        /// ZADD_USER
        /// </summary>
        [AttributeMapping(TableName = "ZNCFGTBM", ColumnName = "ZADD_USER")]
        public string ZADD_USER
        {
            get { return _ZADD_USER; }
            set { _ZADD_USER = value; }
        }

        /// <summary>
        /// ZCHG_DATE
        /// </summary>
        [AttributeMapping(TableName = "ZNCFGTBM", ColumnName = "ZCHG_DATE")]
        public DateTime ZCHG_DATE
        {
            get { return _ZCHG_DATE; }
            set { _ZCHG_DATE = value; }
        }

        /// <summary>
        /// ZCHG_USER
        /// </summary>
        [AttributeMapping(TableName = "ZNCFGTBM", ColumnName = "ZCHG_USER")]
        public string ZCHG_USER
        {
            get { return _ZCHG_USER; }
            set { _ZCHG_USER = value; }
        }

        /// <summary>
        /// ZSECURITY_CODE1
        /// </summary>
        [AttributeMapping(TableName = "ZNCFGTBM", ColumnName = "ZSECURITY_CODE1")]
        public string ZSECURITY_CODE1
        {
            // ZSECURITY_CODE1 through ZSECURITY_CODE6 are six separate string properties, each
            // with its own column, not a collection. Adding another code means a new field, a new
            // property and a new mapping, in the same pattern.
            get { return _ZSECURITY_CODE1; }
            set { _ZSECURITY_CODE1 = value; }
        }

        /// <summary>
        /// ZSECURITY_CODE2
        /// </summary>
        [AttributeMapping(TableName = "ZNCFGTBM", ColumnName = "ZSECURITY_CODE2")]
        public string ZSECURITY_CODE2
        {
            get { return _ZSECURITY_CODE2; }
            set { _ZSECURITY_CODE2 = value; }
        }

        /// <summary>
        /// ZSECURITY_CODE3
        /// </summary>
        [AttributeMapping(TableName = "ZNCFGTBM", ColumnName = "ZSECURITY_CODE3")]
        public string ZSECURITY_CODE3
        {
            get { return _ZSECURITY_CODE3; }
            set { _ZSECURITY_CODE3 = value; }
        }

        /// <summary>
        /// ZSECURITY_CODE4
        /// </summary>
        [AttributeMapping(TableName = "ZNCFGTBM", ColumnName = "ZSECURITY_CODE4")]
        public string ZSECURITY_CODE4
        {
            get { return _ZSECURITY_CODE4; }
            set { _ZSECURITY_CODE4 = value; }
        }

        /// <summary>
        /// ZSECURITY_CODE5
        /// </summary>
        [AttributeMapping(TableName = "ZNCFGTBM", ColumnName = "ZSECURITY_CODE5")]
        public string ZSECURITY_CODE5
        {
            get { return _ZSECURITY_CODE5; }
            set { _ZSECURITY_CODE5 = value; }
        }

        /// <summary>
        /// ZSECURITY_CODE6
        /// </summary>
        [AttributeMapping(TableName = "ZNCFGTBM", ColumnName = "ZSECURITY_CODE6")]
        public string ZSECURITY_CODE6
        {
            get { return _ZSECURITY_CODE6; }
            set { _ZSECURITY_CODE6 = value; }
        }

        /// <summary>
        /// ZSECURITY_RIGHT
        /// </summary>
        [AttributeMapping(TableName = "ZNCFGTBM", ColumnName = "ZSECURITY_RIGHT")]
        public int ZSECURITY_RIGHT
        {
            get { return _ZSECURITY_RIGHT; }
            set { _ZSECURITY_RIGHT = value; }
        }
        #endregion
    }
}
