/*
 * Renders the shared ThemedDatePicker control with its native Android field styled like a
 * right-aligned, single-line label: no background or padding, the global input-label font size,
 * and a drawable at the right end while enabled. OnElementChanged moves the PropertyChanged
 * subscription from the old element to the new one and applies the styling. OnPropertyChanged
 * afterwards reacts only to IsEnabled, switching between dark text with the drawable and light
 * grey text without it. Unlike the entry renderers it caches no placeholder and leaves the hint
 * untouched.
 */
using System;
using System.ComponentModel;
using BraviNor.UI.Core.Extensions.Controls;
using BraviNor.UI.Core.Resources.ResourceDictionaries;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Support.V4.Content;
using BraviNor.Droid.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Text.Method;
using Android.Text;
using Android.Text.Style;
using Android.Widget;

// sets the default color of input entry views with labels to darker grey no changing or styling DatePickerRenderer "ThemedDatePicker"
[assembly: ExportRenderer(typeof(BraviNor.UI.Core.Extensions.Controls.ThemedDatePicker), typeof(BraviNor.Droid.CustomRenderers.ThemedDatePicker))]

namespace BraviNor.Droid.CustomRenderers
{
    public class ThemedDatePicker : DatePickerRenderer
    {
        /// <summary>
        /// Element being rendered, set on each element change. OnPropertyChanged is subscribed only
        /// when this cast succeeds, so it reads this field without a null check.
        /// </summary>
        private BraviNor.UI.Core.Extensions.Controls.ThemedDatePicker _picker;

        public ThemedDatePicker(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.DatePicker> e)
        {
            base.OnElementChanged(e);

            // Control and Element are both non-null only after base.OnElementChanged has attached
            // a new element. A detach skips all of the styling below.
            if (Control != null && Element != null)
            {
                // Unsubscribe to the events to avoid leaks
                if (e.OldElement != null)
                {
                    ((BraviNor.UI.Core.Extensions.Controls.ThemedDatePicker)e.OldElement).PropertyChanged -= OnPropertyChanged;
                }

                _picker = e.NewElement as BraviNor.UI.Core.Extensions.Controls.ThemedDatePicker;
                if (_picker != null)
                {
                    _picker.PropertyChanged += OnPropertyChanged;

                    //if entry cannot be edited, style it as a label in dark grey text
                    if (Control != null && Element != null)
                    {
                        if (!_picker.IsEnabled)
                        {
                            Control.Gravity = Android.Views.GravityFlags.Center | Android.Views.GravityFlags.Right;
                            if (_picker.IsEnabled)
                            {
                                Control.SetTextColor(Color.FromRgb(44, 45, 47).ToAndroid());
                            }
                            else
                            {
                                Control.SetTextColor(Color.FromRgb(180, 180, 180).ToAndroid());
                            }
                        }

                        // Gravity is applied whatever the enabled state: centered vertically and
                        // aligned right.
                        Control.Gravity = Android.Views.GravityFlags.Center | Android.Views.GravityFlags.Right;
                        var resourceDictionary = new Global();
                        // The size comes from the Global dictionary's fontSizeInputLabel entry,
                        // which must be an OnPlatform<Double>, and its Android value is used. When
                        // the key is absent, the default text size stays.
                        if (resourceDictionary.ContainsKey("fontSizeInputLabel"))
                        {
                            var size = (OnPlatform<Double>)resourceDictionary["fontSizeInputLabel"];
                            Control.TextSize = (float)size.Android;
                        }

                        // Removing the default background and, below, all padding lets the picker
                        // text line up with neighbouring labels.
                        Control.SetBackground(null);

                        //Set some stuff various stuff - So that the DatePicker look the same as a label
                        Control.SetPadding(0, 0, 0, 0);

                        // Drawable looked up by a fixed resource id and shown at the right end.
                        // OnPropertyChanged removes it when disabled and re-adds the same id when
                        // enabled.
                        Drawable dbDownArrow = ContextCompat.GetDrawable(Context, 2131165210);
                        Control.SetCompoundDrawablesWithIntrinsicBounds(null, null, dbDownArrow, null);

                        Control.Ellipsize = Android.Text.TextUtils.TruncateAt.End;
                        Control.SetHorizontallyScrolling(true);
                        Control.SetSingleLine(true);
                        // With no key listener, keystrokes insert nothing into the text field.
                        Control.KeyListener = null;
                    }
                }
            }
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (Control != null && Element != null)
            {
                // Enabled gives dark text (44,45,47) plus the end drawable. Disabled gives light
                // grey (180,180,180) and clears all compound drawables.
                if (e.PropertyName == VisualElement.IsEnabledProperty.PropertyName)
                {
                    Control.Gravity = Android.Views.GravityFlags.Center | Android.Views.GravityFlags.Right;
                    if (_picker.IsEnabled)
                    {
                        Control.SetTextColor(Color.FromRgb(44, 45, 47).ToAndroid());

                        // Same resource id as in OnElementChanged, fetched through the renderer's
                        // Resources rather than ContextCompat.
                        Drawable dbDownArrow = Resources.GetDrawable(2131165210);
                        Control.SetCompoundDrawablesWithIntrinsicBounds(null, null, dbDownArrow, null);
                    }
                    else
                    {
                        Control.SetTextColor(Color.FromRgb(180, 180, 180).ToAndroid());
                        Control.SetCompoundDrawablesWithIntrinsicBounds(null, null, null, null);
                    }
                }
            }
        }
    }
}
