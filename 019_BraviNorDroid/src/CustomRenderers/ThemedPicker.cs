/*
 * Styles the Android picker control for ThemedBindablePicker elements and keeps it in step with
 * their enabled state. OnElementChanged casts the new element into _picker, subscribes
 * OnPropertyChanged to it, then sets alignment, a font size from the Global resource dictionary, a
 * trailing arrow drawable and single-line text. OnPropertyChanged later reads _picker on each
 * IsEnabled change to swap the text colour and the drawable.
 */
using System.ComponentModel;
using Android.Content;
using BraviNor.UI.Core.Extensions.Controls;
using BraviNor.UI.Core.Resources.ResourceDictionaries;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ThemedBindablePicker = BraviNor.UI.Core.Extensions.Controls.ThemedBindablePicker;


namespace BraviNor.Droid.CustomRenderers
{
    public class ThemedPicker : PickerRenderer
    {
        #region Fields
        /// <summary>
        /// Set in OnElementChanged and read by OnPropertyChanged; it stays null when the element is
        /// a plain Picker, and then no handler is attached.
        /// </summary>
        private ThemedBindablePicker _picker;
        #endregion
        public ThemedPicker(Context context) : base(context)
        {


        }
        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {

            base.OnElementChanged(e);
            if (Control != null && Element != null)
            {
                if (e.OldElement != null)
                {
                    ((ThemedBindablePicker)e.OldElement).PropertyChanged -= OnPropertyChanged;
                }
                // A plain Picker yields null here and keeps the default control styling.
                _picker = e.NewElement as ThemedBindablePicker;
                if (_picker != null)
                {
                    _picker.PropertyChanged += OnPropertyChanged;

                    if (this.Control != null && this.Element != null)
                    {
                        // A picker already disabled when attached gets grey text, but it still
                        // receives the arrow drawable below.
                        if (!_picker.IsEnabled)
                        {
                            this.Control.Gravity = Android.Views.GravityFlags.CenterVertical | Android.Views.GravityFlags.Right;
                            Control.SetTextColor(Color.FromRgb(180, 180, 180).ToAndroid());
                        }
                        this.Control.Gravity = Android.Views.GravityFlags.CenterVertical | Android.Views.GravityFlags.Right;
                        ResourceDictionary global = new Global(); //Pull the dictionary
                        if (global.ContainsKey("fontSizeInputLabel")) //Retrieve the font size
                        {
                            // The Android value of the OnPlatform entry is used, cast to float for
                            // TextSize.
                            OnPlatform<double> fontSize = (OnPlatform<double>)global[("fontSizeInputLabel")];
                            Control.TextSize = (float)fontSize.Android;
                        }


                        var graphic = Resources.GetDrawable(Resource.Drawable.nav_right); //retrive label icon



                        // Putting the drawable in the right slot places it after the text, at its
                        // own intrinsic size.
                        Control.SetCompoundDrawablesWithIntrinsicBounds(null, null, graphic, null);



                        Control.SetBackground(null);   //background color removed to use from within the xaml
                        Control.SetPadding(0, 0, 0, 0);
						Control.Ellipsize = Android.Text.TextUtils.TruncateAt.End;
						Control.SetHorizontallyScrolling(true);
						Control.SetSingleLine(true);
						// With no key listener the text cannot be typed, so it changes only
						// through the picker's selection.
						Control.KeyListener = null;



                    }
                }
            }
        }

        private void OnPropertyChanged(object s, PropertyChangedEventArgs ae)
        {
            if (Control != null && Element != null)
            {

                if (ae.PropertyName == "IsEnabled")
                {
                    this.Control.Gravity = Android.Views.GravityFlags.Right;
                    // Enabled brings back dark text and the arrow; disabled gives grey text and
                    // removes every compound drawable.
                    if (_picker.IsEnabled)
                    {
                        Control.SetTextColor(Color.FromRgb(44, 45, 47).ToAndroid());
                        var graphic = Resources.GetDrawable(Resource.Drawable.nav_right);

                        Control.SetCompoundDrawablesWithIntrinsicBounds(null, null, graphic, null);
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
