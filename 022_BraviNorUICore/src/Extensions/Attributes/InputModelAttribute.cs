/*
 * Declares per-property input metadata: a mandatory flag, a display name, a validator type, a
 * validation message and a collection name, all fixed by optional constructor arguments.
 */
using System;
using BraviNor.Model.ValidationModel.Interfaces;

namespace BraviNor.UI.Core.Extensions.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class InputModelAttribute : Attribute
    {
        /// <summary>
        /// Every argument is optional, so a bare [InputModel] gives a non-mandatory property with
        /// empty strings and a null Validator.
        /// </summary>
        public InputModelAttribute(bool isMandatory = false, string displayName = "", Type validator = null, string validationMessage = "", string collectionName = "")
        {
            IsMandatory = isMandatory;
            DisplayName = displayName;
            Validator = validator;
            ValidationMessage = validationMessage;
            CollectionName = collectionName;
        }

        /// <summary>
        /// Private setters make the values read-only after construction, and virtual lets
        /// subclasses override the getters.
        /// </summary>
        public virtual bool IsMandatory { get; private set; }
        public virtual string DisplayName { get; private set; }
        public virtual Type Validator { get; private set; }
        public virtual string ValidationMessage { get; private set; }
        public virtual string CollectionName { get; private set; }
    }
}
