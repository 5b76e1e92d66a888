/*
 * Turns one table into a MySQL CREATE TABLE statement. A column type listed in SqlTypes is built
 * in; any other names a table, which ReferencedKey finds in AllTables, so that SqlType gives the
 * column that table's key type and TableToSql adds a FOREIGN KEY. AllTables must be set before
 * converting a table that has such a column.
 */
using System;
using System.Collections.Generic;
using ORMGen.Api;

namespace ORMGen.MySql
{
    /// <summary>
    /// Generates MySQL CREATE TABLE scripts.
    /// </summary>
    public class MySQLGenerator
    {
        /// <summary>
        /// Built-in type names of the .orm language and their SQL types; a type not listed here is
        /// taken as a reference.
        /// </summary>
        private static readonly Dictionary<string, string> SqlTypes = new Dictionary<string, string>
        {
            { "int", "INT" },
            { "long", "BIGINT" },
            { "bool", "BOOLEAN" },
            { "double", "DOUBLE" },
            { "datetime", "DATETIME" },
            { "string", "TEXT" }
        };

        private List<TableDefinition> _allTables;

        /// <summary>
        /// All tables of the run, in which references are looked up.
        /// </summary>
        public List<TableDefinition> AllTables
        {
            get { return _allTables; }
            set { _allTables = value; }
        }

        public string TableToSql(TableDefinition table)
        {
            List<string> lines = new List<string>();
            List<string> keys = new List<string>();
            List<string> foreignKeys = new List<string>();
            foreach (ColumnDefinition column in table.Columns)
            {
                string line = String.Format("  `{0}` {1}", column.Name, SqlType(column));
                // Key columns are NOT NULL even without the notnull modifier.
                if (column.Key || column.NotNull)
                {
                    line += " NOT NULL";
                }
                if (column.AutoIncrement)
                {
                    line += " AUTO_INCREMENT";
                }
                lines.Add(line);
                // All key columns share one composite PRIMARY KEY; X and Y give PRIMARY KEY (`X`,
                // `Y`).
                if (column.Key)
                {
                    keys.Add(String.Format("`{0}`", column.Name));
                }
                if (!SqlTypes.ContainsKey(column.Type))
                {
                    foreignKeys.Add(String.Format("  FOREIGN KEY (`{0}`) REFERENCES `{1}` (`{2}`)", column.Name, column.Type, ReferencedKey(column).Name));
                }
            }
            if (keys.Count > 0)
            {
                lines.Add(String.Format("  PRIMARY KEY ({0})", String.Join(", ", keys)));
            }
            // Foreign keys come after the primary key, in column order.
            lines.AddRange(foreignKeys);
            // Joining with ",\n" puts a comma after every line but the last.
            return String.Format("CREATE TABLE `{0}` (\n{1}\n);", table.Name, String.Join(",\n", lines));
        }

        /// <summary>
        /// The SQL type of a column; a reference has the type of the referenced table's key.
        /// </summary>
        private string SqlType(ColumnDefinition column)
        {
            // A reference takes the type of the referenced key, recursively if that key is itself
            // a reference; a column of type A whose first key is long becomes BIGINT.
            if (!SqlTypes.ContainsKey(column.Type))
            {
                return SqlType(ReferencedKey(column));
            }
            // Length matters only for string: string(50) gives VARCHAR(50), while string with no
            // length gives TEXT; a length on any other type is dropped.
            if (column.Type == "string" && column.Length > 0)
            {
                return String.Format("VARCHAR({0})", column.Length);
            }
            return SqlTypes[column.Type];
        }

        /// <summary>
        /// The first key column of the table that the column refers to.
        /// </summary>
        private ColumnDefinition ReferencedKey(ColumnDefinition column)
        {
            // Returns the first key column only, so a reference to a composite key names just that
            // column; a table of that name without a key is passed over.
            foreach (TableDefinition table in _allTables)
            {
                if (table.Name == column.Type)
                {
                    foreach (ColumnDefinition key in table.Columns)
                    {
                        if (key.Key)
                        {
                            return key;
                        }
                    }
                }
            }
            throw new ArgumentException(String.Format("The column {0} has the type {1}, which is neither a built-in type nor a table with a key.", column.Name, column.Type));
        }
    }
}
