/*
 * Exposes contact metadata as typed properties, each looked up by its own name through the
 * inherited GetValueInternal and cast to its entry kind, next to the link entries of LinkBase.
 */
using System;
using RalreTia.Services.Resource.Core.Model.MetaData;

namespace RalreTia.Services.Resource.Model.MetaData
{
    public class Contact : LinkBase
    {
        public PrimitiveMetaProperty Name => GetValueInternal(nameof(Name)) as PrimitiveMetaProperty;

        public PrimitiveMetaProperty Email => GetValueInternal(nameof(Email)) as PrimitiveMetaProperty;

        public PrimitiveMetaProperty JobRole => GetValueInternal(nameof(JobRole)) as PrimitiveMetaProperty;

        public PrimitiveMetaProperty Type => GetValueInternal(nameof(Type)) as PrimitiveMetaProperty;

        public PrimitiveMetaProperty Telephone => GetValueInternal(nameof(Telephone)) as PrimitiveMetaProperty;

        public PrimitiveMetaProperty OtherTelephone => GetValueInternal(nameof(OtherTelephone)) as PrimitiveMetaProperty;

        public PrimitiveMetaProperty MobilePhone => GetValueInternal(nameof(MobilePhone)) as PrimitiveMetaProperty;

        /// <summary>
        /// Address is the only complex entry here; the as cast gives null instead of throwing when
        /// the returned value is null or of another kind.
        /// </summary>
        public ComplexMetaProperty Address => GetValueInternal(nameof(Address)) as ComplexMetaProperty;

   }
}
