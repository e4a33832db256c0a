/*
 * A legacy coded reference made of an id, code, name and type, whose text form is its Name.
 */
using System;

namespace BraviNor.DataAccess.Legacy.LegacyModel
{
    public class ContractBase
    {

        public string Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }

        public Object CustomData { get; set; }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Strips a leading Code plus one space, so Code "4000" with Name "4000 Sales" gives
        /// "Sales". A blank Code, a Name without that prefix or a null Name returns Name unchanged.
        /// </summary>
        public string GetNameWithoutCodePrefix()
        {
            if (string.IsNullOrWhiteSpace(Code))
            {
                return Name;
            }

            var prefix = Code + " ";

            if (!(Name?.StartsWith(prefix) ?? false))
            {
                return Name;
            }

            return Name.Substring(prefix.Length);
        }
    }
}
