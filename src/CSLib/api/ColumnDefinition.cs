using System;

namespace ORMGen.Api
{
    /// <summary>
    /// A column of a table: its type is a built-in type or the name of another table.
    /// </summary>
    public class ColumnDefinition
    {
        private string _name;
        /// <summary>
        /// The name of a built-in type or of another table; MySQLGenerator takes any name missing
        /// from its own type list as a table reference.
        /// </summary>
        private string _type;
        private int _length;
        /// <summary>
        /// MySQLGenerator writes a key column as NOT NULL whether or not NotNull is set.
        /// </summary>
        private bool _key;
        private bool _autoIncrement;
        private bool _notNull;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// The length given in parentheses after the type, 0 if none.
        /// </summary>
        public int Length
        {
            get { return _length; }
            set { _length = value; }
        }

        public bool Key
        {
            get { return _key; }
            set { _key = value; }
        }

        public bool AutoIncrement
        {
            get { return _autoIncrement; }
            set { _autoIncrement = value; }
        }

        public bool NotNull
        {
            get { return _notNull; }
            set { _notNull = value; }
        }
    }
}
