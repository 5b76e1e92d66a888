/*
 * Stores command line switches as a map from each switch name to the list of distinct values given
 * for it. Add appends to an existing name's list or creates a one-item list. GetArgValues and
 * HasArgument look names up by exact, case-sensitive key.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ORMGen.Application
{
    /// <summary>
    /// Dictionary of command line arguments for the application.
    /// </summary>
    public class CommandLineArgumentCollection
    {
        private Dictionary<string, List<string>> _arg = null;

        public CommandLineArgumentCollection()
        {
            _arg = new Dictionary<string, List<string>>();
        }

        public Dictionary<string, List<string>> Arg
        {
            get { return _arg; }
        }

        /// <summary>
        /// A repeated value for the same name is dropped, so "-so:a -so:a" keeps one "a". A null
        /// value is stored like any other.
        /// </summary>
        public void Add(string argName, string argValue)
        {
            if (HasArgument(argName))
            {
                if (!_arg[argName].Contains(argValue))
                {
                    _arg[argName].Add(argValue);
                }
            }
            else
            {
                List<string> newArgValList = new List<string>();
                newArgValList.Add(argValue);
                _arg.Add(argName, newArgValList);
            }
        }

        /// <summary>
        /// Returns the stored list itself, so changes made by the caller change the collection. An
        /// unknown name gives null.
        /// </summary>
        public List<string> GetArgValues(string argName)
        {
            if (HasArgument(argName))
            {
                return _arg[argName];
            }
            else
            {
                return null;
            }
        }

        public bool HasArgument(string argName)
        {
            return _arg.ContainsKey(argName);
        }
    }
}
