/*
 * Shows a waiting window that starts the RotationStoryboard resource when its rotator loads and
 * stops it when the window closes; the isHidden constructor suppresses both. Message text can be
 * given at construction or later through the write-only Message property.
 */
namespace Quabetro.Visualization.Dialogs
{
  using System.ComponentModel;
  using System.Windows;
  using System.Windows.Media.Animation;

  public partial class RendalorWaiting : Window
  {
    private Storyboard _rotation = null;
    private bool _isHidden = false;

    public RendalorWaiting()
    {
      InitializeComponent();
      _rotation = this.FindResource("RotationStoryboard") as Storyboard;
    }

    public string Message
    {
      set
      {
        this._message.Text = value;
        // Forces a layout pass right away so the new text is measured at once.
        this.UpdateLayout();
      }
    }

    public RendalorWaiting(bool isHidden) : this()
    {
      _isHidden = isHidden;
    }

    public RendalorWaiting(string message) : this()
    {
      this._message.Text = message;
    }

    private void _rotator_Loaded(object sender, RoutedEventArgs e)
    {
      if (!_isHidden && _rotation != null)
      {
        _rotation.Begin(this);
      }
    }

    private void Window_Closing(object sender, CancelEventArgs e)
    {
      if (!_isHidden && _rotation != null)
      {
        _rotation.Stop(this);
      }
    }
  }
}
