/*
 * Plain postal address with three street lines; every field is an optional string, null until set.
 */
namespace RalreTia.Contract
{
    public class Address
    {
        public string Street1 { get; set; }

        public string Street2 { get; set; }

        public string Street3 { get; set; }

        public string City { get; set; }

        public string Region { get; set; }

        public string Postcode { get; set; }

        public string Country { get; set; }
    }
}
