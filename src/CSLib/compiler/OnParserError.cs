using System;

namespace ORMGen.Compiler
{
    /// <summary>
    /// Called with the parser of a file that had syntax errors.
    /// </summary>
    public delegate void OnParserError(Generated.Parser parser);
}
