/*
 * Holds one table's name and its columns in file order; Columns can't be replaced, so the parser
 * fills the table by adding to the list.
 */
using System;
using System.Collections.Generic;

namespace ORMGen.Api
{
    /// <summary>
    /// A table read from an .orm file.
    /// </summary>
    public class TableDefinition
    {
        private string _name;
        private readonly List<ColumnDefinition> _columns = new List<ColumnDefinition>();

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public List<ColumnDefinition> Columns
        {
            get { return _columns; }
        }
    }
}
