/*
 * An Android Xamarin.Forms button renderer whose constructor, OnDraw and OnElementChanged
 * overrides only call the ButtonRenderer base, so buttons it renders look and behave like default
 * buttons.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Droid.Renderers
{
    public class BorderButtonRenderer : ButtonRenderer
    {
        public BorderButtonRenderer(Context context) : base(context) { }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);
        }
    }
}
