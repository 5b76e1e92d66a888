/*
 * Reads the whole file in the constructor, then Parse drives a recursive-descent parse in which
 * Column, Ident and Expect check the current token and call Next to advance. Next keeps the scan
 * position, line and line start in shared fields, and records where each token starts so that an
 * error points at the token that failed. Every syntax error is a FormatException caught once in
 * Parse, so parsing ends at the first one, Errors becomes 1, and tables finished before it stay in
 * Tables.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ORMGen.Api;

namespace ORMGen.Compiler.Generated
{
    /// <summary>
    /// Scans and parses one .orm file into table definitions. Stops at the first syntax error.
    /// </summary>
    public class Parser
    {
        private readonly string _path;
        private readonly string _text;
        private int _pos;
        private int _line = 1;
        /// <summary>
        /// Index just past the last newline, so a column is _pos - _lineStart + 1, counted from 1.
        /// </summary>
        private int _lineStart;
        private string _token;
        private int _tokenLine;
        private int _tokenCol;
        private int _errors;
        private readonly List<TableDefinition> _tables = new List<TableDefinition>();

        public Parser(string path)
        {
            _path = path;
            _text = File.ReadAllText(path);
        }

        /// <summary>
        /// Number of syntax errors found.
        /// </summary>
        public int Errors
        {
            get { return _errors; }
        }

        public List<TableDefinition> Tables
        {
            get { return _tables; }
        }

        /// <summary>
        /// File = { "table" ident "{" { Column } "}" }
        /// </summary>
        public void Parse()
        {
            try
            {
                // Loads the first token; the loop ends cleanly only when the file ends between
                // tables, so an empty file gives no tables and no error.
                Next();
                while (_token != null)
                {
                    Expect("table");
                    TableDefinition table = new TableDefinition();
                    table.Name = Ident();
                    Expect("{");
                    // At the end of the file the null token doesn't match "}", so Column runs and
                    // Ident throws "identifier expected" instead of the loop running forever.
                    while (_token != "}")
                    {
                        table.Columns.Add(Column());
                    }
                    // Skips the closing brace.
                    Next();
                    _tables.Add(table);
                }
            }
            catch (FormatException e)
            {
                _errors++;
                Console.WriteLine("{0}({1},{2}): {3}", _path, _tokenLine, _tokenCol, e.Message);
            }
        }

        /// <summary>
        /// Column = ident Type { "key" | "auto" | "notnull" } ";"
        /// Type = ident [ "(" number ")" ]
        /// </summary>
        private ColumnDefinition Column()
        {
            ColumnDefinition column = new ColumnDefinition();
            column.Name = Ident();
            column.Type = Ident();
            if (_token == "(")
            {
                Next();
                int length;
                // TryParse fails on null, on a sign (which is a token of its own) and on a value
                // too big for int, so each of these gives "number expected".
                if (!Int32.TryParse(_token, out length))
                {
                    throw new FormatException("number expected");
                }
                column.Length = length;
                Next();
                Expect(")");
            }
            // Modifiers may come in any order and may repeat; any other token, such as ',' in
            // place of ';', ends in "';' expected".
            while (_token != ";")
            {
                if (_token == "key")
                {
                    column.Key = true;
                }
                else if (_token == "auto")
                {
                    column.AutoIncrement = true;
                }
                else if (_token == "notnull")
                {
                    column.NotNull = true;
                }
                else
                {
                    throw new FormatException("';' expected");
                }
                Next();
            }
            // Skips the ';'.
            Next();
            return column;
        }

        private string Ident()
        {
            // Keywords aren't reserved, so "table" or "int" pass; a word starting with a digit or
            // a one-character token fails.
            if (_token == null || !(Char.IsLetter(_token[0]) || _token[0] == '_'))
            {
                throw new FormatException("identifier expected");
            }
            string ident = _token;
            Next();
            return ident;
        }

        private void Expect(string token)
        {
            if (_token != token)
            {
                throw new FormatException(String.Format("'{0}' expected", token));
            }
            Next();
        }

        /// <summary>
        /// Reads the next token: a word of letters, digits and '_', or a single character.
        /// Skips white space and comments; null at the end of the file.
        /// </summary>
        private void Next()
        {
            // A single '/' doesn't match "//", so it ends the loop and becomes a one-character
            // token.
            while (_pos < _text.Length && (Char.IsWhiteSpace(_text[_pos]) || String.CompareOrdinal(_text, _pos, "//", 0, 2) == 0))
            {
                if (_text[_pos] == '\n')
                {
                    _line++;
                    _lineStart = _pos + 1;
                }
                else if (_text[_pos] == '/')
                {
                    // a comment, skip to the end of the line.
                    while (_pos + 1 < _text.Length && _text[_pos + 1] != '\n')
                    {
                        _pos++;
                    }
                }
                // After a comment this lands on its newline, which the next pass counts as a line;
                // stopping the comment one character early keeps the line numbers right.
                _pos++;
            }
            _tokenLine = _line;
            _tokenCol = _pos - _lineStart + 1;
            int start = _pos;
            while (_pos < _text.Length && (Char.IsLetterOrDigit(_text[_pos]) || _text[_pos] == '_'))
            {
                _pos++;
            }
            // No word character here, so exactly one character is the token, such as '{', ';' or
            // ','.
            if (_pos == start && _pos < _text.Length)
            {
                _pos++;
            }
            // Empty only when the text is used up, which is how the end is signalled.
            _token = (_pos > start) ? _text.Substring(start, _pos - start) : null;
        }
    }
}
