/*
 * Builds a generator from a parsed temporary .orm file, with the parser's tables as AllTables, and
 * compares the SQL written for types, keys and references.
 */
using System;
using System.Collections.Generic;
using ORMGen.Api;
using ORMGen.Compiler.Generated;
using ORMGen.MySql;
using Xunit;

namespace ORMGen.Tests
{
    /// <summary>
    /// The SQL written for columns, keys and references.
    /// </summary>
    public class MySQLGeneratorTests
    {
        private static MySQLGenerator Generator(string path)
        {
            Parser parser = new Parser(path);
            parser.Parse();
            MySQLGenerator generator = new MySQLGenerator();
            generator.AllTables = parser.Tables;
            return generator;
        }

        [Fact]
        public void TableToSqlWritesTypesKeysAndReferences()
        {
            MySQLGenerator generator = Generator(TestFiles.Write("t.orm", "table A { X long key; Y string key; Z bool; } table B { R A notnull; D double; }"));
            // X and Y are both keys, so both are NOT NULL and share one PRIMARY KEY; Y has no
            // length, so it is TEXT.
            Assert.Equal("CREATE TABLE `A` (\n  `X` BIGINT NOT NULL,\n  `Y` TEXT NOT NULL,\n  `Z` BOOLEAN,\n  PRIMARY KEY (`X`, `Y`)\n);", generator.TableToSql(generator.AllTables[0]));
            // R refers to A, whose first key X is long, so R is BIGINT and its foreign key points
            // at X.
            Assert.Equal("CREATE TABLE `B` (\n  `R` BIGINT NOT NULL,\n  `D` DOUBLE,\n  FOREIGN KEY (`R`) REFERENCES `A` (`X`)\n);", generator.TableToSql(generator.AllTables[1]));
        }

        [Fact]
        public void TableToSqlThrowsNamingColumnAndTypeThatIsNoTableWithKey()
        {
            MySQLGenerator generator = Generator(TestFiles.Write("t.orm", "table A { X int; } table B { R A; S Person; }"));
            // A has no key, so R fails before column S and its unknown type Person are reached.
            ArgumentException e = Assert.Throws<ArgumentException>(() => generator.TableToSql(generator.AllTables[1]));
            Assert.Contains("column R has the type A", e.Message);
        }
    }
}
