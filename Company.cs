using System;

namespace ORM
{
    /// <summary>
    /// Maps the table Company.
    /// </summary>
    public class Company
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
