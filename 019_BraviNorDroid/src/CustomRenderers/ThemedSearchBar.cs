using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BraviNor.UI.Core.Extensions.Controls;
using BraviNor.UI.Core.Resources.ResourceDictionaries;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Text;
using static Android.Widget.TextView;

namespace BraviNor.Droid.CustomRenderers
{
    /// <summary>
    /// Custom rendering of a search bar
    /// </summary>
    public class ThemedSearchBar : SearchBarRenderer
    {
        public ThemedSearchBar(Context context) : base(context)
        {
        }

        /// <summary>
        /// When the element is created
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.SearchBar> e)
        {
            base.OnElementChanged(e);
            //Set the height android allows for v7 and v8 were arbitrary
            if (Control != null && Element != null && (int)Build.VERSION.SdkInt >= 24)
            {
                //For version 24 and higher SetPadding(0,0,0,0) displays a smaller field but the style is not altered. 
                if (e.NewElement != null)
                {
                    var element = e.NewElement;
                    // This changes the Forms element's HeightRequest, not the native control, so
                    // it also reaches the shared layout.
                    element.HeightRequest = 25;
                }
            }
        }

        /// <summary>
        /// When the layout is changed
        /// </summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {

            base.OnLayout(changed, l, t, r, b);
            {
                // This walks a fixed native view tree (child 0, then 2, then 1); if the SearchView
                // layout differs, a cast fails or a null is dereferenced on every layout pass.
                var searchBarChildren = (LinearLayout)(((ViewGroup)((LinearLayout)((ViewGroup)((LinearLayout)((ViewGroup)Control).GetChildAt(0))).GetChildAt(2))).GetChildAt(1));
                if ((int)Build.VERSION.SdkInt < 24)
                {
                    //Style the autocompetetext element on version Build.VERSION.SdkInt below 24. 
                    AutoCompleteTextView autoCompleteChild = (AutoCompleteTextView)((ViewGroup)(searchBarChildren)).GetChildAt(0);
                    // Add the rest of the styling here
                    autoCompleteChild.SetHeight(Control.Height);
                    // Below SDK 24 the text field takes the full control height and is moved up 10
                    // pixels to line up inside the bar.
                    autoCompleteChild.Top = -10;
                }

                // A fresh transparent drawable is made on each layout pass, because OnLayout runs
                // repeatedly.
                Android.Graphics.Drawables.ColorDrawable transparentDrawable = new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.Transparent);
                searchBarChildren.SetBackground(transparentDrawable); //This fully removes the orange line and background color.
            }
        }

        /// <summary>
        /// When a property of the element changes
        /// </summary>
        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
        }
    }
}
