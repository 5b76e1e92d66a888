using System;
using System.Collections.Generic;
using ORMGen.Api;
using ORMGen.Compiler.Generated;

namespace ORMGen.Compiler
{
    /// <summary>
    /// Compiles .orm files into table definitions.
    /// </summary>
    public class ORMGenCompiler
    {
        private readonly OnParserError _onParserError;

        public ORMGenCompiler(OnParserError onParserError)
        {
            _onParserError = onParserError;
        }

        /// <summary>
        /// Parses each file in turn. The tables of a file with errors are left out.
        /// </summary>
        /// <param name="filenames">The .orm files.</param>
        /// <returns>The tables of all files without errors, in order.</returns>
        public List<TableDefinition> ParseFiles(List<string> filenames)
        {
            List<TableDefinition> tables = new List<TableDefinition>();
            foreach (string filename in filenames)
            {
                // The constructor reads the whole file, so a missing file throws here and is not
                // reported through the callback.
                Parser parser = new Parser(filename);
                parser.Parse();
                // Parse stops at the first error, so Tables may still hold the tables read before
                // it; none of them are added.
                if (parser.Errors > 0)
                {
                    // After the callback returns, the loop goes on with the next file.
                    _onParserError(parser);
                }
                else
                {
                    tables.AddRange(parser.Tables);
                }
            }
            return tables;
        }
    }
}
