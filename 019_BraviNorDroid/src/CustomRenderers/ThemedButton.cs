/*
 * Android renderer for buttons that recolours the shared Forms element whenever its IsEnabled
 * property changes, using one hex background when enabled and another, with white text, when
 * disabled.
 */
using Xamarin.Forms.Platform.Android;
using Android.Graphics.Drawables;
using Android.Content.Res;
using Android.Content;

namespace BraviNor.Droid.CustomRenderers
{
    public class ThemedButton : ButtonRenderer
    {
        public ThemedButton(Context context) : base(context)
        {
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // Only later IsEnabled changes act here, so the enabled state an element already has
            // when it is attached gets no colour from this renderer.
            if (e.PropertyName == "IsEnabled")
            {
                if (Element.IsEnabled)
                {
                    Element.BackgroundColor = Xamarin.Forms.Color.FromHex("2672EC");
                }
                else
                {
                    Element.BackgroundColor = Xamarin.Forms.Color.FromHex("9ECCFF");
                    Element.TextColor = Xamarin.Forms.Color.White;
                }

            }
        }
    }

}
