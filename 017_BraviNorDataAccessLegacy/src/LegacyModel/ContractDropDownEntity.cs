/*
 * A coded reference whose overridable entity key defaults to its Id.
 */
namespace BraviNor.DataAccess.Legacy.LegacyModel
{
    public class ContractDropDownEntity : ContractBase
    {
        public virtual string GetEntityKeyValue()
        {
            return Id;
        }
    }
}
