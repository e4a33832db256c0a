/*
 * Exposes customer metadata whose Status, Financial and Social entries are all complex, so each is
 * read back as a ComplexMetaProperty.
 */
using RalreTia.Services.Resource.Core.Model.MetaData;

namespace RalreTia.Services.Resource.Model.MetaData
{
    public class Customer : CodeBase
    {
        public ComplexMetaProperty Status => GetValueInternal(nameof(Status)) as ComplexMetaProperty;

        public ComplexMetaProperty Financial => GetValueInternal(nameof(Financial)) as ComplexMetaProperty;

        public ComplexMetaProperty Social => GetValueInternal(nameof(Social)) as ComplexMetaProperty;
   }
}
