using System;
using System.IO;
using ORMGen.Api;

namespace ORMGen.CSharp
{
    /// <summary>
    /// Generates a C# class for a table.
    /// </summary>
    public class CSharpGenerator
    {
        /// <summary>
        /// Writes the class of the table to outDir + table.Name + ".cs".
        /// </summary>
        public void CreateSourceFile(TableDefinition table, string outDir, string nameSpace)
        {
            // outDir is concatenated, not combined, so it should end with a separator for the file
            // to land inside it. An existing file is overwritten.
            using (StreamWriter w = new StreamWriter(outDir + table.Name + ".cs"))
            {
                w.WriteLine("using System;");
                w.WriteLine();
                w.WriteLine("namespace {0}", nameSpace);
                w.WriteLine("{");
                w.WriteLine("    /// <summary>");
                w.WriteLine("    /// Maps the table {0}.", table.Name);
                w.WriteLine("    /// </summary>");
                w.WriteLine("    public class {0}", table.Name);
                w.WriteLine("    {");
                foreach (ColumnDefinition column in table.Columns)
                {
                    // every other built-in type is named as in C#, and a reference is the class of its table.
                    string type = (column.Type == "datetime") ? "DateTime" : column.Type;
                    // The doubled braces are literal braces for String.Format. Length and the
                    // modifiers do not change the property.
                    w.WriteLine("        public {0} {1} {{ get; set; }}", type, column.Name);
                }
                w.WriteLine("    }");
                w.WriteLine("}");
            }
        }
    }
}
