/*
 * Node model shared by the dialog's tree and lists, holding a display name, a path, an icon, a
 * parent link and a child collection. IsSelected and IsExpanded are dependency properties, both
 * defaulting to false, so the dialog can navigate by setting them on nodes. Parent and Children
 * are kept in step by the dialog's code, not by this class.
 */
namespace Quabetro.Visualization.Dialogs
{
  using System.Collections.ObjectModel;
  using System.Windows;

  public partial class RendalorOpenFileDialog
  {
    public class OFDTreeViewItem : System.Windows.DependencyObject
    {
        /// <summary>
        /// Only the parameterized constructor creates this collection; a node made with the
        /// parameterless constructor has null Children until one is assigned.
        /// </summary>
        public ObservableCollection<OFDTreeViewItem> _children = null;

        private string _fullPath;
        private string _name;
        private System.Windows.Media.ImageSource _iconImageSource;

        /// <summary>
        /// Null for root nodes; the dialog uses it to expand a node's parent and to enable its
        /// up-folder button.
        /// </summary>
        private OFDTreeViewItem _parent = null;

        public ObservableCollection<OFDTreeViewItem> Children 
        { 
            get => _children;
            set => _children = value;
        }

        /// <summary>
        /// Registered as dependency properties with default false; the dialog moves the tree's
        /// selection by setting IsSelected on the target node.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(OFDTreeViewItem), new FrameworkPropertyMetadata(false));
        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register("IsExpanded", typeof(bool), typeof(OFDTreeViewItem), new FrameworkPropertyMetadata(false));

        #region Constructor

        public OFDTreeViewItem()
        {
        }

        public OFDTreeViewItem(string name, string fullPath, System.Windows.Media.ImageSource iconImageSource)
        {
          _name = name;
          _fullPath = fullPath;
          _iconImageSource = iconImageSource;
          Children = new ObservableCollection<OFDTreeViewItem>();
        }
        #endregion

        #region Events

        /// <summary>
        /// Setting Parent does not add this node to the parent's Children, and Children.Add does
        /// not set Parent, so callers do both.
        /// </summary>
        public OFDTreeViewItem Parent
        {
            get { return _parent; }
            set
            {
                _parent = value;
            }
        }

        public string FullPath { get => _fullPath; set => _fullPath = value; }
        public string Name { get => _name; set => _name = value; }
        public System.Windows.Media.ImageSource IconImageSource { get => _iconImageSource; set => _iconImageSource = value; }

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        public bool IsExpanded
        {
            get { return (bool)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }

        #endregion
    }
  }
}
