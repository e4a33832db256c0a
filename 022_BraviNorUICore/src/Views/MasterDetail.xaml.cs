using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraviNor.UI.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterDetail : MasterDetailPage
    {
        /// <summary>
        /// The side menu page built last; view models and the platform's back button open and
        /// close its menu through it.
        /// </summary>
        public static MasterDetailPage ThisPage { get; private set; }

        public MasterDetail()
        {
            InitializeComponent();

            ThisPage = this;
        }
    }
}
