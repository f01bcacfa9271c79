using System;
using Sperry.Utilities;

namespace Quabetro.Visualization
{
    public class ElnetoWindow : RendalorWindow
    {
        public ElnetoWindow()
        {
            string sUriStr;

            // Load the Elneto image for the main title bar.
            sUriStr = "/SolleNix;component/Images/Elneto_Horz.png";
            // This is a pack URI that resolves to an image resource compiled into the SolleNix
            // assembly.
            Uri oUri = SperryUtils.ConstructUri(sUriStr, UriKind.RelativeOrAbsolute);
            RendalorImageSource = new System.Windows.Media.Imaging.BitmapImage(oUri); 
        }
    }
}
