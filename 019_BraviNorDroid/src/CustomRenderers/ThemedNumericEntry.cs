/*
 * Renders the shared ThemedNumericEntry control as a right-aligned, label-like text field whose
 * numeric input settings and restricted key listener are installed on focus and removed on
 * unfocus. OnElementChanged moves PropertyChanged from the old element to the new one, caches the
 * placeholder, attaches the focus handlers and applies the styling. On each IsEnabled change,
 * OnPropertyChanged reinstalls the input settings and switches text color and hint. Gravity here
 * is only Right, without the vertical centering the other renderers add.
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

// sets the default color of input entry views with labels to darker grey no changing or styling EntryRenderer ThemedNumericEntry
[assembly: ExportRenderer(typeof(BraviNor.UI.Core.Extensions.Controls.ThemedNumericEntry), typeof(BraviNor.Droid.CustomRenderers.ThemedNumericEntry))]

namespace BraviNor.Droid.CustomRenderers
{
    public class ThemedNumericEntry : EntryRenderer
    {
        /// <summary>
        /// Element being rendered. OnPropertyChanged is subscribed only after this cast succeeds
        /// and reads it without a null check.
        /// </summary>
        private BraviNor.UI.Core.Extensions.Controls.ThemedNumericEntry _entry;
        /// <summary>
        /// Placeholder cached so the hint can be emptied while disabled and restored when enabled,
        /// and written back to the old element on an element change.
        /// </summary>
        private string _placeholderText;

        public ThemedNumericEntry(Context context) : base(context)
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
                    ((BraviNor.UI.Core.Extensions.Controls.ThemedNumericEntry)e.OldElement).PropertyChanged -= OnPropertyChanged;
                    ((BraviNor.UI.Core.Extensions.Controls.ThemedNumericEntry)e.OldElement).Placeholder = _placeholderText;
                    // Reset before the new element's placeholder is read.
                    _placeholderText = string.Empty;
                }

                _entry = e.NewElement as BraviNor.UI.Core.Extensions.Controls.ThemedNumericEntry;
                if (_entry != null)
                {
                    _entry.PropertyChanged += OnPropertyChanged;

                    // Cached after subscribing and before styling, so OnPropertyChanged always has
                    // a value to restore.
                    _placeholderText = _entry.Placeholder;

                    _entry.Focused += (object sender, Xamarin.Forms.FocusEventArgs ef) =>
                    {
                        if (Control != null)
                        {
                            // On focus the input type requests a number keyboard with a decimal
                            // separator. DigitsKeyListener then accepts only characters contained
                            // in the given string, which holds the digits plus a set of
                            // punctuation and symbol characters.
                            Control.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal;
                            Control.KeyListener = Android.Text.Method.DigitsKeyListener.GetInstance("1234567890,./; '[]\\`~!@#$%^&*()_+-={}|:\"<>?");
                        }
                    };

                    _entry.Unfocused += (object sender, Xamarin.Forms.FocusEventArgs eu) =>
                    {
                        if (Control != null)
                        {
                            // Null listener while unfocused, so keystrokes are not inserted.
                            Control.KeyListener = null;
                        }
                    };

                    if (Control != null)
                    {
                        //if entry cannot be edited, style it as a label in dark grey text
                        if (!_entry.IsEnabled)
                        {
                            Control.Gravity = Android.Views.GravityFlags.Right;

                            if (_entry.IsEnabled)
                            {
                                Control.SetTextColor(Color.FromRgb(44, 45, 47).ToAndroid());
                            }
                            else
                            {
                                Control.SetTextColor(Color.FromRgb(180, 180, 180).ToAndroid());
                            }
                        }

                        // Right alignment only. Vertical placement is left to the control's
                        // default.
                        Control.Gravity = Android.Views.GravityFlags.Right;
                        var resourceDictionary = new Global();
                        // The font size is the Android value of the OnPlatform<Double> stored
                        // under fontSizeInputLabel. A missing key leaves the default size.
                        if (resourceDictionary.ContainsKey("fontSizeInputLabel"))
                        {
                            var size = (OnPlatform<Double>)resourceDictionary["fontSizeInputLabel"];
                            Control.TextSize = (float)size.Android;
                        }

                        // No background and zero padding make the field look like label text next
                        // to other input labels.
                        Control.SetBackground(null);

                        //Set some stuff various stuff - So that the ThemedNumericEntry look the same as a label
                        Control.SetPadding(0, 0, 0, 0);
                        Control.Ellipsize = Android.Text.TextUtils.TruncateAt.End;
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
                    // On every IsEnabled change, whichever way it goes, the decimal-number input
                    // flag and the same accepted-character listener are reinstalled.
                    Control.InputType = InputTypes.NumberFlagDecimal;
                    Control.KeyListener = Android.Text.Method.DigitsKeyListener.GetInstance("1234567890,./; '[]\\`~!@#$%^&*()_+-={}|:\"<>?");

                    // Example: with placeholder "0,00", enabling shows dark text (44,45,47) and
                    // hint "0,00". Disabling shows light grey (180,180,180) and an empty hint,
                    // while _placeholderText is unchanged.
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
            }
        }
    }
}
