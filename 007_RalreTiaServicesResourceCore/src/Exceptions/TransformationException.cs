/*
 * Aggregate exception for a batch: it keeps every submitted entity plus one
 * EntityTransformationException per failed entity, and derives the invalid and valid sets from
 * those.
 */
using RalreTia.Services.Resource.Core.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace RalreTia.Services.Resource.Core.Exceptions
{
    public class TransformationException : AggregateException
    {
        public TransformationException(IEnumerable<ModelBase> entities, IEnumerable<EntityTransformationException> innerExceptions) : base(innerExceptions)
        {
            Entities = entities.AsEnumerable();
        }

        public IEnumerable<ModelBase> Entities { get; }

        /// <summary>
        /// Except is a set difference, so an entity listed twice appears here at most once.
        /// </summary>
        public IEnumerable<ModelBase> ValidEntities => Entities.Except(InvalidEntities).AsEnumerable();

        public IEnumerable<ModelBase> InvalidEntities => InnerExceptions.Select(e => e.Entity).AsEnumerable();

        public new ReadOnlyCollection<EntityTransformationException> InnerExceptions => (from e in base.InnerExceptions select e as EntityTransformationException).ToList().AsReadOnly();
    }
}
