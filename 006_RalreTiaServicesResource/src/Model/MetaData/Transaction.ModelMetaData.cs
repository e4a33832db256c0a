/*
 * Exposes transaction metadata as typed entries, adding to the inherited link entries its
 * classification, related identifiers, amounts, dates and originator details.
 */
using System;
using RalreTia.Services.Resource.Core.Model.MetaData;

namespace RalreTia.Services.Resource.Model.MetaData
{
    public class Transaction : LinkBase
    {
        public PrimitiveMetaProperty Type => GetValueInternal(nameof(Type)) as PrimitiveMetaProperty;

        public PrimitiveMetaProperty Status => GetValueInternal(nameof(Status)) as PrimitiveMetaProperty;

        /// <summary>
        /// The identifiers for account, division, project and cost are each a single primitive
        /// entry, not a nested complex one.
        /// </summary>
        public PrimitiveMetaProperty AccountId => GetValueInternal(nameof(AccountId)) as PrimitiveMetaProperty;

        public PrimitiveMetaProperty DivisionId => GetValueInternal(nameof(DivisionId)) as PrimitiveMetaProperty;

        public PrimitiveMetaProperty ProjectId => GetValueInternal(nameof(ProjectId)) as PrimitiveMetaProperty;

        public PrimitiveMetaProperty CostId => GetValueInternal(nameof(CostId)) as PrimitiveMetaProperty;

        public PrimitiveMetaProperty Reference => GetValueInternal(nameof(Reference)) as PrimitiveMetaProperty;

        public PrimitiveMetaProperty Description => GetValueInternal(nameof(Description)) as PrimitiveMetaProperty;

        public PrimitiveMetaProperty Date => GetValueInternal(nameof(Date)) as PrimitiveMetaProperty;

        public PrimitiveMetaProperty Currency => GetValueInternal(nameof(Currency)) as PrimitiveMetaProperty;

        public PrimitiveMetaProperty DueDate => GetValueInternal(nameof(DueDate)) as PrimitiveMetaProperty;

        /// <summary>
        /// NetAmount is one primitive value, whereas TaxAmounts below is the only collection entry
        /// in this class.
        /// </summary>
        public PrimitiveMetaProperty NetAmount => GetValueInternal(nameof(NetAmount)) as PrimitiveMetaProperty;

        public CollectionMetaProperty TaxAmounts => GetValueInternal(nameof(TaxAmounts)) as CollectionMetaProperty;

        public PrimitiveMetaProperty OutstandingBalance => GetValueInternal(nameof(OutstandingBalance)) as PrimitiveMetaProperty;

        public PrimitiveMetaProperty LastPaymentDate => GetValueInternal(nameof(LastPaymentDate)) as PrimitiveMetaProperty;

        public PrimitiveMetaProperty OriginatorType => GetValueInternal(nameof(OriginatorType)) as PrimitiveMetaProperty;

        /// <summary>
        /// A null result from GetValueInternal, or an entry of another kind, makes the as cast
        /// return null, so callers need to check each property before use.
        /// </summary>
        public PrimitiveMetaProperty OriginatorId => GetValueInternal(nameof(OriginatorId)) as PrimitiveMetaProperty;

   }
}
