using System;

namespace ORM
{
    /// <summary>
    /// Maps the table Contact.
    /// </summary>
    public class Contact
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Notes { get; set; }
        public DateTime Born { get; set; }
        public Company Employer { get; set; }
    }
}
