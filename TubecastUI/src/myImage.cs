using System.Windows.Controls;
using System.Windows.Media;

namespace TubecastUI
{
    /// <summary>
    /// A picture of the screens (Image is sealed): an Image that shows Source.
    /// </summary>
    public class myImage : ContentControl
    {
        private readonly Image mImage = new Image { Stretch = Stretch.UniformToFill };

        public myImage()
        {
            Content = mImage;
        }

        public ImageSource Source
        {
            get { return mImage.Source; }
            set { mImage.Source = value; }
        }
    }
}
