/*
 * Flat contact record holding identity, phone and email details, a postal address and timestamps.
 * Link type and extension data are plain strings here, not the enum and object used by the verbs.
 */
namespace RalreTia.Contract
{
    using System;

    public class Contact
    {
        public string Id { get; set; }

        public string LinkId { get; set; }

        public string Name { get; set; }

        public string JobRole { get; set; }

        public string Telephone { get; set; }

        public string OtherTelephone { get; set; }

        public string MobilePhone { get; set; }

        public string Email { get; set; }

        /// <summary>
        /// Starts as an empty Address, so a new Contact never has a null Address.
        /// </summary>
        public Address Address { get; set; } = new Address();

        public DateTime Created { get; set; }

        public DateTime LastModified { get; set; }

        public string LinkType { get; set; }

        public string Type { get; set; }

        public string ExtensionProperties { get; set; }

        public string Schema { get; set; }
    }
}
