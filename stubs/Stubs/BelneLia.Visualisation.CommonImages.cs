// Stand-in for the maker's shared image library (BelneLia.Visualisation.CommonImages): the images
// the program asks for by name. The stand-in carries no art, so each image is empty.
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
    }
}
