using System.Collections.Generic;
using System.ComponentModel;
using BraviNor.UI.Core.Extensions.Controls;
using Xamarin.Forms;

namespace BraviNor.UI.Core.Extensions.Behaviors
{
    /// <summary>
    /// Tracks InputBox children of a StackLayout, including ones nested in StackLayouts or wrapped
    /// in ContentViews, and exposes overall IsValid and IsMandatoryValid.
    /// </summary>
    public class InputBoxValidatorBehavior : BindableBehavior<StackLayout>
    {
        public static readonly BindableProperty IsValidProperty = BindableProperty.Create("IsValid", typeof(bool), typeof(InputBoxValidatorBehavior), true, BindingMode.TwoWay, null);
        public static readonly BindableProperty IsMandatoryValidProperty = BindableProperty.Create("IsMandatoryValid", typeof(bool), typeof(InputBoxValidatorBehavior), false, BindingMode.TwoWay);
        /// <summary>
        /// OneWayToSource pushes this behavior instance to the binding source, so the view model
        /// can call Validate or ValidateMandatory directly.
        /// </summary>
        public static readonly BindableProperty ValidationBehaviorProperty = BindableProperty.Create("ValidationBehavior", typeof(InputBoxValidatorBehavior), typeof(InputBoxValidatorBehavior), null, BindingMode.OneWayToSource);


        public bool IsValid
        {
            get => (bool)GetValue(IsValidProperty);
            set => SetValue(IsValidProperty, value);
        }

        public bool IsMandatoryValid
        {
            get => (bool)GetValue(IsMandatoryValidProperty);
            set => SetValue(IsMandatoryValidProperty, value);
        }
        
        public InputBoxValidatorBehavior ValidationBehavior
        {
            get => (InputBoxValidatorBehavior)GetValue(ValidationBehaviorProperty);
            set => SetValue(ValidationBehaviorProperty, value);
        }

        protected override void OnAttachedTo(StackLayout bindable)
        {
            base.OnAttachedTo(bindable);
            // Handlers are attached without validating, because Validate below validates
            // everything once. The root layout also gets ChildAdded and ChildRemoved handlers.
            SetValidationHandlers(AssociatedObject.Children, true, false);
            SetChildAddedHandlers(AssociatedObject, true);

            // Publishes the instance through the OneWayToSource binding.
            ValidationBehavior = this;

            // Initially set if the validation passes
            // this will also validate the edit field(s) as we set up the delegates to
            // monitor the validation during the Validate method call
            Validate();
        }

        /// <summary>
        /// Recursive walk. add=true subscribes and add=false unsubscribes. validate=true runs
        /// PerformValidation on each box as it is subscribed.
        /// </summary>
        private void SetValidationHandlers(IList<View> children, bool add, bool validate)
        {
            foreach (var v in children)
            {
                var inputBox = GetInputBox(v);

                if (inputBox != null)
                {
                    if (add)
                    {
                        inputBox.ValidationChanged += OnValidationChanged;
                        if (validate)
                        {
                            inputBox.PerformValidation();
                        }
                    }
                    else
                    {
                        inputBox.ValidationChanged -= OnValidationChanged;
                    }
                }
                else
                {
                    var stackLayout = GetStackLayout(v);

                    if (stackLayout != null)
                    {
                        SetValidationHandlers(stackLayout.Children, add, validate); // Iterate into stacklayout to find any other inputboxes
                        SetChildAddedHandlers(stackLayout, add); // Set up monitoring in case inputboxes are added into the stacklayout later on
                    }

                    var contentView = v as ContentView; // Could be ContentView, also include case we are navigating from the non empty validation ==> empty validation page where no form is found

                    if (contentView != null)
                    {
                        SetChildAddedHandlers(contentView, add); // Set up monitoring in case inputboxes are added into the contentview later on
                    }
                }
            }
        }

        private void SetChildAddedHandlers(View view, bool add)
        {
            if (add)
            {
                view.ChildAdded += OnChildAdded; // Monitor for any new validation elements
                view.ChildRemoved += OnChildRemoved;
            }
            else
            {
                view.ChildAdded -= OnChildAdded;
                view.ChildRemoved -= OnChildRemoved;
            }
        }

        protected void OnChildAdded(object sender, ElementEventArgs e)
        {
            var childView = e.Element as View;

            if (childView != null)
            {
                // A newly added subtree is subscribed and validated at once, so its state is
                // current before the next mandatory check.
                SetValidationHandlers(new List<View>() { childView }, true, true);
            }
        }

        protected void OnChildRemoved(object sender, ElementEventArgs e)
        {
            var childView = e.Element as View; // This occurs on navigation when child elements are removed from layouts, so unsubscribe from the element to prevent any memory leaks

            if (childView != null)
            {
                SetValidationHandlers(new List<View>() { childView }, false, false);
            }
        }

        protected void OnValidationChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only HasMandatoryValue changes trigger a recount. The recount always walks the whole
            // tree from the root layout, not just the sender.
            if (e.PropertyName == nameof(InputBox.HasMandatoryValue))
            {
                IsMandatoryValid = ValidateMandatoryInternal(AssociatedObject.Children);
            }
        }

        /// <summary>
        /// Updates the isMandatoryValid value depending on wether all mandatory fields have data (triggers paint!)
        /// force: will also trigger mandatory field updates to change their hasMandatoryValue depending on what they contain 
        ///        (only if they are visible and enabled) - if not set then we could assume that any mandatory fields updated
        ///        are updating dynamically and the value has already been set
        /// </summary>
        public void ValidateMandatory(bool force = false)
        {
            // Queued on the main thread, so IsMandatoryValid is not yet updated when this method
            // returns.
            Device.BeginInvokeOnMainThread(() =>
            {
                IsMandatoryValid = ValidateMandatoryInternal(AssociatedObject.Children, force);
            });
        }

        /// <summary>
        /// Validates that all mandatory fields contain data 
        /// Propagates by a logical AND (valid must always be true, and all mandatory fields must 
        /// have data - thus false if any mandatory field lacks data)
        /// </summary>
        private bool ValidateMandatoryInternal(IList<View> children, bool force = false)
        {
            // Starts true, so an empty layout, or one with no mandatory fields, counts as
            // mandatory-valid.
            var valid = true;

            foreach (var v in children)
            {
                var inputBox = GetInputBox(v);

                // A hidden InputBox never reaches the stack-layout search below and never sets
                // valid to false, so hidden fields never block.
                if (inputBox != null  && inputBox.IsVisible ) 
                {
                    if (!(v is ContentView) || (v as ContentView).IsVisible ) // added to prevent hidden controls with no value to block mandatory validation
                    {
                        //ValidateMandatory only should use the available attributes, like validators and mandatory
                        if (force)
                        {
                            inputBox.ValidateMandatoryValue( true ); // Validate value only if visible and enabled to be able to set HasMandatoryValue correctly
                        }
                        if (inputBox.HasMandatoryValue)
                            continue;
                        else
                        {
                            valid = false;
                            continue;
                        }
                    }
                }
                // Only non-InputBox children are searched for nested layouts. Disabled layouts are
                // skipped and count as valid.
                if (inputBox == null)
                {
                    var stackLayout = GetStackLayout(v);

                    if (stackLayout != null && stackLayout.IsEnabled)
                    {
                        // Any mandatory field found without content results in a failed mandatory test
                        if (!ValidateMandatoryInternal(stackLayout.Children, force))
                        {
                            valid = false;
                        }
                    }
                }
            }

            return valid;
        }

        /// <summary>
        /// Returns an InputBox given directly or as the Content of a ContentView, otherwise null.
        /// </summary>
        private InputBox GetInputBox(object obj)
        {
            var inputBox = obj as InputBox;

            if (inputBox == null && obj is ContentView)
            {
                inputBox = ((ContentView)obj).Content as InputBox;
            }

            return inputBox;
        }

        /// <summary>
        /// Same unwrapping as GetInputBox, for a StackLayout.
        /// </summary>
        private StackLayout GetStackLayout(object obj)
        {
            var stackLayout = obj as StackLayout;

            if (stackLayout == null && obj is ContentView)
            {
                stackLayout = ((ContentView)obj).Content as StackLayout;
            }

            return stackLayout;
        }

        protected override void OnDetachingFrom(StackLayout bindable)
        {
            SetChildAddedHandlers(bindable, false);
            // Clears the published instance so the binding source no longer holds this behavior.
            ValidationBehavior = null;
        }

        /// <summary>
        /// This validates all inputboxes, sets individual and overall IsValid status values, and colours invalid entries
        /// </summary>
        public bool Validate()
        {
            // Starts from true, so a form with no enabled input boxes validates as true.
            return ValidateInternal(true, AssociatedObject.Children); // Validate children
        }

        /// <summary>
        /// Iterate into children elements to find any inputbox elements (plus updates the mandatory validation status)
        /// </summary>
        private bool ValidateInternal(bool valid, IList<View> children)
        {
            // Iterate visual tree (could be contentViews/stacklayouts etc)
            // An individual test doing validation of any edit fields must be valid in order for us to be valid
            foreach (var v in children)
            {
                var inputBox = GetInputBox(v);

                // A disabled InputBox is neither validated nor counted against the result.
                if (inputBox != null && inputBox.IsEnabled ) 
                {
                    inputBox.PerformValidation();
                    if (!inputBox.IsValid)
                    {
                        valid = false;
                    }
                }
                else
                {
                    /* When we filter against any custom fields: eg. Cost Code, Product Name
                     * if the return list is empty the suggestion box hides in a ContentView which will consume the whole page and 
                     * causes all the fields being skipped and not validated against.
                     * to prevent this form the ContentView prevents us from validating until it's visible again.*/
                    var stackLayout = GetStackLayout(v);

                    if (stackLayout != null && stackLayout.IsEnabled  )
                    {
                        // valid is threaded through and never reset to true, so one invalid box
                        // anywhere keeps the result false. There is no short-circuit, so every
                        // enabled box is still validated.
                        valid = ValidateInternal(valid, stackLayout.Children);
                    }                    
                }
            }

            return valid;
        }
    }
}
