/*
 * Parses contacts.orm from the working directory and checks the tables, column types, lengths and
 * modifiers it yields.
 */
using System;
using ORMGen.Api;
using ORMGen.Compiler.Generated;
using Xunit;

namespace ORMGen.Tests
{
    /// <summary>
    /// The rules of the .orm language.
    /// </summary>
    public class ParserTests
    {
        [Fact]
        public void ParseReadsTablesColumnsTypesAndModifiers()
        {
            Parser parser = new Parser("contacts.orm");
            parser.Parse();
            Assert.Equal(0, parser.Errors);
            Assert.Equal(2, parser.Tables.Count);
            Assert.Equal("Company", parser.Tables[0].Name);
            ColumnDefinition id = parser.Tables[1].Columns[0];
            Assert.Equal("Id", id.Name);
            Assert.Equal("int", id.Type);
            Assert.True(id.Key);
            Assert.True(id.AutoIncrement);
            Assert.False(id.NotNull);
            ColumnDefinition name = parser.Tables[1].Columns[1];
            // Read from the number in parentheses after the type.
            Assert.Equal(50, name.Length);
            Assert.True(name.NotNull);
            Assert.False(name.Key);
            // A reference keeps the name of its table as its type.
            Assert.Equal("Company", parser.Tables[1].Columns[4].Type);
        }
    }
}
