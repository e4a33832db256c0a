/*
 * One field of a capture schema: name, schema name, visibility, display text, format, type and
 * validation limits. IsMaxLengthSet is read-only, so callers can check whether MaxLength holds a
 * set value before using it.
 */
using System;
using BraviNor.UI.Core.ViewModels.Validation;

namespace BraviNor.UI.Core.Interfaces
{
    public interface IUIField
    {
        string Name { get; set; }
        bool Visible { get; set; }
        string KnownInSchemaAs { get; set; }
        string Format { get; set; }
        int MaxLength { get; set; }
        string Type { get; set; }
        string Description { get; set; }
        bool IsRequired { get; set; }

        string DisplayName { get; set; }

        bool IsMaxLengthSet { get; }
    }
}
