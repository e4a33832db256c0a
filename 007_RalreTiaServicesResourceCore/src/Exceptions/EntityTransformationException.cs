/*
 * Aggregate exception that ties one ModelBase entity to the field-level exceptions raised while
 * transforming it. ToString writes the message, then the entity's type name in upper case followed
 * by the entity's own ToString, then one line per inner exception.
 */
using RalreTia.Services.Resource.Core.Model;
using System;
using System.Collections.Generic;
using System.Text;

namespace RalreTia.Services.Resource.Core.Exceptions
{
    public class EntityTransformationException : AggregateException
    {
        public ModelBase Entity { get; }

        public EntityTransformationException(string message, ModelBase entity, IEnumerable<FieldTransformationException> exceptions) : base(message, exceptions)
        {
            Entity = entity;
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            builder.AppendLine(this.Message);
            builder.AppendLine("Entity: " + Entity.GetType().Name.ToUpper() + ", is invalid " + Entity.ToString());
            foreach (Exception e in InnerExceptions)
            {
                builder.AppendLine("Message: " + e.Message);
                // Only inner exceptions with their own cause get this extra line, which is
                // formatted through that cause's ToString.
                if (e.InnerException != null)
                {
                    builder.AppendLine(string.Format("Inner Exception: {0}", e.InnerException));
                }
            }

            return builder.ToString();
        }
    }
}
