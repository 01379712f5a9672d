// Stand-in for BelneLia.Visualisation.CommonImages, the maker's shared image library.
using System.Windows.Media;

namespace BelneLia.Visualisation.CommonImages
{
    public partial class CommonImages
    {
        private static readonly CommonImages _instance = new CommonImages();

        public static CommonImages Instance
        {
            get { return _instance; }
        }

        public ImageSource Delete_16
        {
            get { return null; }
        }

        public ImageSource DataSheet_32
        {
            get { return null; }
        }
    }
}
