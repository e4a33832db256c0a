/*
 * Renders the shared ThemedEntry control as an editable text field styled like a right-aligned
 * label, with typing turned on only while the element has focus. OnElementChanged moves the
 * PropertyChanged subscription to the new element, caches its placeholder in _placeholderText, and
 * attaches Focused and Unfocused handlers that install and remove a text key listener.
 * OnPropertyChanged keeps color and hint in step with IsEnabled. Enabled shows dark text and the
 * cached placeholder, while disabled shows light grey text and no hint.
 */
using System;
using System.ComponentModel;
using BraviNor.UI.Core.Extensions.Controls;
using BraviNor.UI.Core.Resources.ResourceDictionaries;
using Android.Content;
using BraviNor.Droid.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Text.Method;
using Android.Text;
using Android.Text.Style;
using Android.Widget;


// sets the default color of input entry views with labels to darker grey no changing or styling EntryRenderer "ThemedEntry"
[assembly: ExportRenderer(typeof(BraviNor.UI.Core.Extensions.Controls.ThemedEntry), typeof(BraviNor.Droid.CustomRenderers.ThemedEntry))]

namespace BraviNor.Droid.CustomRenderers
{
    public class ThemedEntry : EntryRenderer
    {
        private BraviNor.UI.Core.Extensions.Controls.ThemedEntry _entry;
        private Android.Views.View.IOnKeyListener listener;
        /// <summary>
        /// Placeholder kept outside the native hint so it survives while the hint is emptied for a
        /// disabled entry. It is written back to the old element on an element change.
        /// </summary>
        private string _placeholderText;

        public ThemedEntry(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            if (Control != null && Element != null)
            {
                // Unsubscribe to the events to avoid leaks
                if (e.OldElement != null)
                {
                    ((BraviNor.UI.Core.Extensions.Controls.ThemedEntry)e.OldElement).PropertyChanged -= OnPropertyChanged;
                    ((BraviNor.UI.Core.Extensions.Controls.ThemedEntry)e.OldElement).Placeholder = _placeholderText;
                    // Reset so the new element's placeholder is read below.
                    _placeholderText = string.Empty;
                }

                _entry = e.NewElement as BraviNor.UI.Core.Extensions.Controls.ThemedEntry;
                if (_entry != null)
                {
                    _entry.PropertyChanged += OnPropertyChanged;

                    // Focused installs the shared TextKeyListener so keys insert text. Unfocused
                    // sets the listener back to null, so an unfocused field ignores keystrokes.
                    _entry.Focused += (object sender, Xamarin.Forms.FocusEventArgs ef) =>
                    {
                        if (Control != null && Element != null)
                        {
                            Control.KeyListener = Android.Text.Method.TextKeyListener.Instance;
                        }
                    };

                    _entry.Unfocused += (object sender, Xamarin.Forms.FocusEventArgs eu) =>
                    {
                        if (Control != null && Element != null)
                        {
                            Control.KeyListener = null;
                        }
                    };

                    // Cached before styling so the hint can be chosen from it by enabled state.
                    _placeholderText = _entry.Placeholder;

                    if (Control != null && Element != null)
                    {
                        //if entry cannot be edited, style it as a label in dark grey text
                        if (!_entry.IsEnabled)
                        {
                            if (_entry.IsEnabled)
                            {
                                Control.SetTextColor(Color.FromRgb(44, 45, 47).ToAndroid());
                            }
                            else
                            {
                                Control.SetTextColor(Color.FromRgb(180, 180, 180).ToAndroid());
                            }

                            // Example: for a disabled entry with placeholder "Name", the hint
                            // becomes empty while _placeholderText keeps "Name" for when IsEnabled
                            // turns true.
                            Control.Hint = _entry.IsEnabled ? _placeholderText : string.Empty;
                        }

                        // No background and zero padding make the field render like label text.
                        Control.SetBackground(null);

                        //Set some stuff various stuff - So that the ThemedEntry look the same as a label
                        Control.SetPadding(0, 0, 0, 0);
                        Control.Gravity = Android.Views.GravityFlags.Center | Android.Views.GravityFlags.Right;

                        var resourceDictionary = new Global();
                        // The font size is taken from the Android value of the OnPlatform<Double>
                        // stored under fontSizeInputLabel. The default size stays if the key is
                        // missing.
                        if (resourceDictionary.ContainsKey("fontSizeInputLabel"))
                        {
                            var size = (OnPlatform<Double>)resourceDictionary["fontSizeInputLabel"];
                            Control.TextSize = (float)size.Android;
                        }

                        Control.Ellipsize = Android.Text.TextUtils.TruncateAt.End;
                        // Plain text input class. Together with single-line mode and end
                        // ellipsizing, long values are cut off with an ellipsis instead of
                        // wrapping.
                        Control.InputType = Android.Text.InputTypes.ClassText;
                        Control.SetHorizontallyScrolling(true);
                        Control.SetSingleLine(true);
                    }
                }
            }
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (Control != null && Element != null)
            {
                if (e.PropertyName == VisualElement.IsEnabledProperty.PropertyName)
                {
                    // Dark grey (44,45,47) when enabled, light grey (180,180,180) when disabled.
                    if (_entry.IsEnabled)
                    {
                        Control?.SetTextColor(Color.FromRgb(44, 45, 47).ToAndroid());
                    }
                    else
                    {
                        Control.SetTextColor(Color.FromRgb(180, 180, 180).ToAndroid());
                    }

                    // The hint follows the same rule as at attach time: the cached placeholder
                    // only while enabled.
                    Control.Hint = _entry.IsEnabled ? _placeholderText : string.Empty;
                }
            }
        }
    }
}
