/*
 * Exposes supplier metadata with the same three complex entries, Status, Financial and Social,
 * that the customer metadata has.
 */
using RalreTia.Services.Resource.Core.Model.MetaData;

namespace RalreTia.Services.Resource.Model.MetaData
{
    public class Supplier : CodeBase
    {
        public ComplexMetaProperty Status => GetValueInternal(nameof(Status)) as ComplexMetaProperty;

        public ComplexMetaProperty Financial => GetValueInternal(nameof(Financial)) as ComplexMetaProperty;

        public ComplexMetaProperty Social => GetValueInternal(nameof(Social)) as ComplexMetaProperty;
   }
}
