/*
 * Contract for an activity list entry: a typed payload plus display text, state, status and
 * timestamps. DisplayImage and BindingImage are read-only and give the image as a string and as a
 * Xamarin.Forms ImageSource. CanEdit, CanDelete and HasErrors report the entry's permissions and
 * error state.
 */
using System;
using BraviNor.Model;
using BraviNor.Model.Transaction;
using Xamarin.Forms;

namespace BraviNor.UI.Core.Interfaces
{
    public interface IActivityItem<T>
    {
        string ID { get; set; }
        string Company { get; set; }
        string Title { get; set; }
        string Description { get; set; }
        string Ref { get; set; }
        string Image { get; set; }
        string ErrorMessage { get; set; }
        string State { get; set; }
        string Status { get; set; }
        T Payload { get; set; }
        DateTime CreatedDate { get; set; }
        DateTime LastModifiedDate { get; set; }

        string DisplayImage
        {
            get;
        }

        ImageSource BindingImage
        {
            get;
        }

        bool CanEdit();
        bool CanDelete();
        bool HasErrors();

        void ClearErrors();
    }
}
