/*
 * Renders the shared NavigableEntry control as an Android field that takes no typing. The native
 * EditText is restyled as a right-aligned, single-line label with a drawable at its end, and a tap
 * or focus calls the element's Select method instead of opening the keyboard. OnElementChanged
 * moves the PropertyChanged subscription from the old element to the new one, caches the
 * placeholder in _placeholderText and applies the styling. OnPropertyChanged then switches text
 * color, hint and the end drawable whenever IsEnabled changes. Touch and focus both go through
 * LaunchSelect, whose isNavigating flag ignores a call that arrives while Select is still running
 * on the same call stack.
 */
using System;
using System.ComponentModel;
using System.Linq;
using BraviNor.UI.Core.Extensions.Controls;
using BraviNor.UI.Core.Resources.ResourceDictionaries;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Support.V4.Content;
using Android.Views.InputMethods;
using BraviNor.Droid.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Text.Method;
using Android.Text;
using Android.Text.Style;
using Android.Widget;
using BraviNor.UI.Core.Services;

// sets the default color of input entry views with labels to darker grey no changing or styling EntryRenderer "NavigableEntry"
[assembly: ExportRenderer(typeof(BraviNor.UI.Core.Extensions.Controls.NavigableEntry), typeof(BraviNor.Droid.CustomRenderers.NavigableEntry))]

namespace BraviNor.Droid.CustomRenderers
{
    public class NavigableEntry : EntryRenderer
    {
        /// <summary>
        /// Element currently rendered, set from e.NewElement on each element change.
        /// OnPropertyChanged is subscribed only when this cast succeeds, so the handlers can read
        /// it without a null check.
        /// </summary>
        private BraviNor.UI.Core.Extensions.Controls.NavigableEntry _entry;
        /// <summary>
        /// Placeholder captured from the element so the hint can be emptied while disabled and
        /// restored when enabled again. It is written back to the old element when the renderer
        /// moves to a new one.
        /// </summary>
        private string _placeholderText;

        /// <summary>
        /// True only for the duration of one Select call inside LaunchSelect.
        /// </summary>
        private bool isNavigating;

        public NavigableEntry(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            // Both the native control and the element exist only after base.OnElementChanged has
            // run for an attach. On a detach, Element is null and nothing here runs.
            if (Control != null && Element != null)
            {
                // The handler is removed before it is added, so it stays attached only once
                // when the renderer is reused.
                Control.Touch -= OnControlTouch;
                Control.Touch += OnControlTouch;

                // Unsubscribe to the events to avoid leaks
                if (e.OldElement != null)
                {
                    ((BraviNor.UI.Core.Extensions.Controls.NavigableEntry)e.OldElement).PropertyChanged -= OnPropertyChanged;
                    ((BraviNor.UI.Core.Extensions.Controls.NavigableEntry)e.OldElement).Placeholder = _placeholderText;
                    // Cleared so the new element's placeholder is read fresh below.
                    _placeholderText = string.Empty;
                }

                _entry = e.NewElement as BraviNor.UI.Core.Extensions.Controls.NavigableEntry;
                if (_entry != null)
                {
                    _entry.PropertyChanged += OnPropertyChanged;

                    _placeholderText = _entry.Placeholder;

                    if (!_entry.IsEnabled && Control != null)
                    {
                        Control.Gravity = Android.Views.GravityFlags.Center | Android.Views.GravityFlags.Right;
                        if (_entry.IsEnabled)
                        {
                            Control.SetTextColor(Color.FromRgb(44, 45, 47).ToAndroid());
                            Control.Hint = _placeholderText;
                        }
                        else
                        {
                            Control.SetTextColor(Color.FromRgb(180, 180, 180).ToAndroid());
                            Control.Hint = string.Empty;
                        }
                    }

                    if (Control != null)
                    {
                        // Vertically centered and right-aligned, matching the other input
                        // renderers.
                        Control.Gravity = Android.Views.GravityFlags.Center | Android.Views.GravityFlags.Right;

                        // The font size comes from the Global dictionary's fontSizeInputLabel
                        // entry, cast to OnPlatform<Double>, and its Android value is used. If the
                        // key is absent, the control keeps its default size.
                        var resourceDictionary = new Global();
                        if (resourceDictionary.ContainsKey("fontSizeInputLabel"))
                        {
                            var size = (OnPlatform<Double>)resourceDictionary["fontSizeInputLabel"];
                            Control.TextSize = (float)size.Android;
                        }

                        // Dropping the default EditText background and all padding is what makes
                        // the field line up like plain label text.
                        Control.SetBackground(null);

                        Control.SetPadding(0, 0, 0, 0);

                        // Drawable looked up by a fixed resource id and placed at the right end.
                        // OnPropertyChanged re-adds the same id when the entry becomes enabled.
                        Drawable dbDownArrow = ContextCompat.GetDrawable(Context, 2131165210);
                        Control.SetCompoundDrawablesWithIntrinsicBounds(null, null, dbDownArrow, null);

                        Control.Ellipsize = Android.Text.TextUtils.TruncateAt.End;
                        Control.SetHorizontallyScrolling(true);
                        Control.SetSingleLine(true);
                        // With no key listener, keystrokes insert nothing, so the field only acts
                        // as a tap target for Select.
                        Control.KeyListener = null;
                    }

                    // On focus the keyboard is hidden first, so it is already dismissed when
                    // Select runs.
                    _entry.Focused += (object sender, Xamarin.Forms.FocusEventArgs ex) =>
                    {
                        HideKeyboard();
                        LaunchSelect();
                    };
                }
            }
        }

        private void LaunchSelect()
        {
            // Example: if Select leads back into LaunchSelect on the same stack, for instance by
            // raising Focused, the nested call sees isNavigating true and returns. Select
            // therefore runs once.
            if (!isNavigating)
            {
                isNavigating = true;
                _entry?.Select();
                isNavigating = false;
            }
        }

        private void OnControlTouch(object sender, Android.Views.View.TouchEventArgs et)
        {
            // Only the Down action triggers, so a tap (Down, any Moves, then Up) calls
            // LaunchSelect once rather than once per touch event.
            if (et.Event.Action == Android.Views.MotionEventActions.Down)
            {
                LaunchSelect();
            }
        }

        private void HideKeyboard()
        {
            // Clearing the element's Keyboard and setting the native InputType to Null both stop a
            // soft keyboard being requested. HideSoftInputFromWindow then closes one that is
            // already shown.
            if (_entry != null)
            {
                _entry.Keyboard = null;
            }

            if (Control != null)
            {
                try
                {
                    Control.InputType = Android.Text.InputTypes.Null;
                    InputMethodManager imm = (InputMethodManager)Control.Context.GetSystemService(Context.InputMethodService);
                    imm.HideSoftInputFromWindow(Control.WindowToken, 0);
                }
                catch (ObjectDisposedException exception)
                {
                    // If the native view was already disposed during teardown, the failure is only
                    // logged and the focus handler continues to LaunchSelect.
                    DiagnosticsService.LogMessage(exception.Message);
                }
            }
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (Control != null && Element != null)
            {
                // Only IsEnabled changes are handled. Enabled restores dark text (44,45,47), the
                // cached placeholder and the end drawable. Disabled uses light grey (180,180,180),
                // an empty hint and no drawable.
                if (e.PropertyName == VisualElement.IsEnabledProperty.PropertyName)
                {
                    Control.Gravity = Android.Views.GravityFlags.Center | Android.Views.GravityFlags.Right;

                    if (_entry.IsEnabled)
                    {
                        Control.SetTextColor(Color.FromRgb(44, 45, 47).ToAndroid());
                        Control.Hint = _placeholderText;

                        // Same resource id as in OnElementChanged, here fetched through the
                        // renderer's Resources instead of ContextCompat.
                        Drawable dbDownArrow = Resources.GetDrawable(2131165210);
                        Control.SetCompoundDrawablesWithIntrinsicBounds(null, null, dbDownArrow, null);
                    }
                    else
                    {
                        Control.SetTextColor(Color.FromRgb(180, 180, 180).ToAndroid());
                        Control.Hint = string.Empty;
                        Control.SetCompoundDrawablesWithIntrinsicBounds(null, null, null, null);
                    }
                }
            }
        }
    }
}
