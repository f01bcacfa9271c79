/*
 * Wraps a file path and turns the shell icon associated with that file into a WPF ImageSource on
 * first read of Icon, caching it so extraction runs at most once per instance.
 */
namespace Quabetro.Visualization.Dialogs
{
    using System.Windows.Media;
    using System.Drawing;
    using System.Windows.Interop;
    using System.Windows;
    using System.Windows.Media.Imaging;

    public partial class RendalorOpenFileDialog
  {
    public class FileToImageIconConverter
    {
      private string filePath;
      public string FilePath { get { return filePath; } }
      private ImageSource icon;

      public ImageSource Icon
      {
        get
        {
            if (icon == null)
            {
                // The System.Drawing icon is disposed as soon as its pixels are copied into the
                // BitmapSource; Int32Rect.Empty takes the whole icon at its native size.
                using (Icon sysicon = System.Drawing.Icon.ExtractAssociatedIcon(FilePath))
                {
                    icon = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(
                        sysicon.Handle,
                        System.Windows.Int32Rect.Empty,
                        System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                }
            }
            return icon; 
        }
      }

      public FileToImageIconConverter(string filePath)
      {
        this.filePath = filePath;
      }
    }
  }
}
