using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Shapes;

namespace MediaPlayer
{
    /// <summary>
    /// A vector picture drawn from path markup (Path is sealed): MyData holds the markup; the
    /// path is filled with the control's Foreground and stretched uniformly to the control.
    /// </summary>
    public class myPath : ContentControl
    {
        private String mData;

        public myPath()
        {
            HorizontalContentAlignment = HorizontalAlignment.Stretch;
            VerticalContentAlignment = VerticalAlignment.Stretch;
        }

        public String MyData
        {
            get { return mData; }
            set
            {
                mData = value;
                Path vPath = null;
                if (value != null)
                {
                    vPath = (Path)XamlReader.Load("<Path xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" Stretch=\"Uniform\" Data=\"" + value + "\"/>");
                    vPath.SetBinding(Shape.FillProperty, new Binding("Foreground") { Source = this });
                }
                Content = vPath;
            }
        }
    }
}
