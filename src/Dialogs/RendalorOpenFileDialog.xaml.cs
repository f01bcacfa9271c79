/*
 * Implements a WPF open-file dialog that builds its navigation tree when the window loads, with
 * Recent Documents and Desktop as roots and Computer, Network Places and My Documents under
 * Desktop. Selecting a tree node records it in a back history, fills its children with subfolders
 * and with files matching the current extension filter, and copies those children into
 * ListBoxCols. The Filter string is parsed into label/pattern pairs whose patterns become the
 * extension array used by AddFiles. OK resolves the typed name against the current folder, or
 * gathers the selected files when Multiselect is on, and closes with the result in
 * SelectedFullPath, SelectedFileName or FileNames.
 */
namespace Quabetro.Visualization.Dialogs
{
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Diagnostics;
  using System.IO;
  using System.Linq;
  using System.Runtime.InteropServices;
  using System.Text;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Input;
  using System.Windows.Media;
  using System.Windows.Media.Imaging;
  using System.Windows.Interop;
  using System.Security;
  using Sperry.Utilities;

  public partial class RendalorOpenFileDialog : RendalorWindow
  {
    /// <summary>
    /// SelectedFullPath and SelectedFileName share one change callback that copies the new value
    /// into the file name box, so whichever is set last decides what the box shows.
    /// </summary>
    public static readonly DependencyProperty SelectedFullPathProperty =
      DependencyProperty.Register("SelectedFullPath", typeof(string), typeof(RendalorOpenFileDialog), new FrameworkPropertyMetadata("", OnSelectedFileNameChanged));

    public static readonly DependencyProperty SelectedFileNameProperty =
      DependencyProperty.Register("SelectedFileName", typeof(string), typeof(RendalorOpenFileDialog), new FrameworkPropertyMetadata("", OnSelectedFileNameChanged));

    /// <summary>
    /// Folder that a bare typed file name is joined to in okButton_Click; set whenever a folder
    /// node is selected or a file is picked.
    /// </summary>
    public static readonly DependencyProperty CurrentSelectedFileParentDirectoryProperty =
      DependencyProperty.Register("CurrentSelectedFileParentDirectory", typeof(string), typeof(RendalorOpenFileDialog), new FrameworkPropertyMetadata(""));

    /// <summary>
    /// Tree node most recently selected; the list, filter, up and back handlers all read its
    /// Children and Parent.
    /// </summary>
    private RendalorOpenFileDialog.OFDTreeViewItem _currentItem;

    /// <summary>
    /// Back-button history; every tree selection appends its node, and the back handler pops
    /// entries.
    /// </summary>
    private List<RendalorOpenFileDialog.OFDTreeViewItem> _selectedItemList = new List<RendalorOpenFileDialog.OFDTreeViewItem>();
    /// <summary>
    /// Computer, Network Places and My Documents nodes, reattached by AddSubFolders each time the
    /// Desktop node is repopulated.
    /// </summary>
    private List<RendalorOpenFileDialog.OFDTreeViewItem> _defaultDesktopItemList = new List<RendalorOpenFileDialog.OFDTreeViewItem>();
    private Dictionary<string, string> _filterList = new Dictionary<string, string>();
    /// <summary>
    /// Starts as the single entry "." because Split with no ';' present returns the whole string;
    /// AddFiles treats "." as match-all, so every file is listed until a filter is chosen.
    /// </summary>
    private string[] _filterExts = ".".Split(';');
    public ObservableCollection<RendalorOpenFileDialog.OFDTreeViewItem> _listBoxCols = new ObservableCollection<RendalorOpenFileDialog.OFDTreeViewItem>();
    private ObservableCollection<string> _fileComboBoxList = new ObservableCollection<string>();
    private ObservableCollection<string> _filerLabelList = new ObservableCollection<string>();
    private ObservableCollection<string> _fileNames = new ObservableCollection<string>();
    private bool _multiselect = false;
    private string _initialdirectory = "";
    public ObservableCollection<RendalorOpenFileDialog.OFDTreeViewItem> _specialListBoxCols = new ObservableCollection<RendalorOpenFileDialog.OFDTreeViewItem>();
    private string _filter = "";

    public RendalorOpenFileDialog()
    {
      InitializeComponent();
    }

    public ObservableCollection<RendalorOpenFileDialog.OFDTreeViewItem> ListBoxCols
    {
      get
      {
        return this._listBoxCols;
      }
      set
      {
        this._listBoxCols = value;
      }
    }
    public ObservableCollection<string> FileComboBoxList { get => _fileComboBoxList; set => _fileComboBoxList = value; }
    public ObservableCollection<string> FilerLabelList { get => _filerLabelList; set => _filerLabelList = value; }
    public ObservableCollection<string> FileNames { get => _fileNames; set => _fileNames = value; }

    /// <summary>
    /// The setter pushes the mode to _listBox at once, so it takes effect whenever it is set after
    /// construction.
    /// </summary>
    public bool Multiselect
    {
      get
      {
        return this._multiselect;
      }
      set
      {
        this._multiselect = value;
        this.OnSelectMultiple();
      }
    }

    public string InitialDirectory
    {
      get
      {
        return this._initialdirectory;
      }
      set
      {
        this._initialdirectory = value;
      }
    }

    public ObservableCollection<RendalorOpenFileDialog.OFDTreeViewItem> SpecialListBoxCols
    {
      get
      {
        return this._specialListBoxCols;
      }
      set
      {
        this._specialListBoxCols = value;
      }
    }

    /// <summary>
    /// Parsing runs only when the value differs from the stored one.
    /// </summary>
    public string Filter
    {
      get
      {
        return this._filter;
      }
      set
      {
        if (this._filter != value)
        {
          this._filter = value;
          this.OnFilterChanged(value);
        }
      }
    }

    public string SelectedFullPath
    {
      get { return (string)GetValue(SelectedFullPathProperty); }
      set { SetValue(SelectedFullPathProperty, value); }
    }

    public string SelectedFileName
    {
      get { return (string)GetValue(SelectedFileNameProperty); }
      set { SetValue(SelectedFileNameProperty, value); }
    }

    public string CurrentSelectedFileParentDirectory
    {
      get { return (string)GetValue(CurrentSelectedFileParentDirectoryProperty); }
      set { SetValue(CurrentSelectedFileParentDirectoryProperty, value); }
    }

    /// <summary>
    /// Null new values are ignored; empty strings still pass through and clear the file name box.
    /// </summary>
    private static void OnSelectedFileNameChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
      RendalorOpenFileDialog ofd = (RendalorOpenFileDialog)sender;

      if (e.NewValue != null)
        ofd.OnSelectedFileNameChanged(e.OldValue, e.NewValue);
    }

    private void OnSelectedFileNameChanged(object oldValue, object newValue)
    {
      this._fileNameComboBox.Text = newValue.ToString();
    }

    private void OnSelectMultiple()
    {
      if (this._multiselect)
      {
        this._listBox.SelectionMode = SelectionMode.Multiple;
      }
      else
      {
        this._listBox.SelectionMode = SelectionMode.Single;
      }
    }

    /// <summary>
    /// Expects the alternating form label|pattern|label|pattern; FilerLabelList is appended to
    /// rather than cleared, and a repeated label makes Dictionary.Add throw.
    /// </summary>
    private void OnFilterChanged(string value)
    {
      string filterList = this.Filter;

      // Rebuild the dictionary every time the filter changes
      _filterList = new Dictionary<string, string>();

      // Trace for "Text|*.txt|All|*.*": the first pass yields "Text" and "*.txt|All|*.*", splits
      // again to map Text to "*.txt", and leaves "All|*.*"; the second pass maps All to "*.*" and
      // empties the string, ending the loop.
      while (filterList.Contains('|'))
      {
        char[] splitter = { '|' };
        string[] filters = filterList.Split(splitter, 2);

        // Define the pair of Key, Value within filter string.
        // In this case, the first string is the key and the next string is the value.
        string filterKey = filters[0];

        // Add into Key list
        FilerLabelList.Add(filterKey);

        // Check if the filter list has more than 1 filter
        if (filters[1].Contains('|'))
        {
          // Split the multiple filters list at the first '|'
          filters = filters[1].Split(splitter, 2);

          // Add the filter list into the dictionary
          _filterList.Add(filterKey, filters[0]);

          // Reset the data
          filterList = filters[1];
        }
        else
        {
          // Last value
          _filterList.Add(filterKey, filters[1]);
          filterList = "";
        }
      }
    }

    /// <summary>
    /// Computer, Network Places and My Documents are created with Desktop as parent, which already
    /// adds them to its Children; Desktop is then cleared and refilled by AddSubFolders, which puts
    /// them back first from _defaultDesktopItemList followed by the real Desktop folders, so they
    /// are not listed twice.
    /// </summary>
    private void BuildInitialTreeView()
    {
      // Adding the Recent Document folder... use default location
      OFDTreeViewItem recentTreeViewItem = AddTVIAndReturnAddedItem(Environment.GetFolderPath(System.Environment.SpecialFolder.Recent), "My Recent Documents",
                                                                    "/SolleNix;component/Images/recentDocsTemp.png", null);
      SpecialListBoxCols.Add(recentTreeViewItem);

      // Set Desktop treeview item
      OFDTreeViewItem tviDesktop = AddTVIAndReturnAddedItem(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "Desktop",
                                         "/SolleNix;component/Images/Desktop.png", null);
      SpecialListBoxCols.Add(tviDesktop);
      // The combo box drop-down is left open here and closed by setDefaults once building
      // finishes.
      _comboBox.IsDropDownOpen = true;
      tviDesktop.IsSelected = true;

      // Set My Computer treeview item
      String localMachineDesignation = Environment.MachineName;
      // This node is recognized elsewhere by its Name equal to the machine name rather than by its
      // path, so its drive children are never replaced by a folder scan.
      OFDTreeViewItem tviComputer = AddTVIAndReturnAddedItem(Environment.GetFolderPath(Environment.SpecialFolder.MyComputer), localMachineDesignation,
                                                             "/SolleNix;component/Images/Computer.png", tviDesktop);
      SpecialListBoxCols.Add(tviComputer);
      _defaultDesktopItemList.Add(tviComputer);

      // Get initial drives and add them to My Compter tree view item sub nodes
      DriveInfo[] diList = DriveInfo.GetDrives();
      // Network and CD drives get their own images; every other drive type uses the hard drive
      // image.
      foreach (DriveInfo drive in diList)
        AddTVIAndReturnAddedItem(drive.RootDirectory.FullName, drive.Name, GetDriveIconString(drive.DriveType), tviComputer);

      // Set  My Network Places
      OFDTreeViewItem tviMyNetPlaces = AddTVIAndReturnAddedItem(Environment.GetFolderPath(Environment.SpecialFolder.NetworkShortcuts), "My Network Places",
                                                                "/SolleNix;component/Images/mynet.png", tviDesktop);
      SpecialListBoxCols.Add(tviMyNetPlaces);
      _defaultDesktopItemList.Add(tviMyNetPlaces);

      // set My Documents
      OFDTreeViewItem tviMyDocuments = AddTVIAndReturnAddedItem(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "My Documents",
                                                                "/SolleNix;component/Images/MyDocumentTemp.png", tviDesktop);
      SpecialListBoxCols.Add(tviMyDocuments);
      _defaultDesktopItemList.Add(tviMyDocuments);

      tviDesktop.Children.Clear();
      AddSubFolders(tviDesktop);

      _treeView.Items.Add(recentTreeViewItem);
      _treeView.Items.Add(tviDesktop);

      // A non-empty InitialDirectory is first trimmed to its nearest existing ancestor, then added
      // as a third root and selected so the dialog opens there.
      if (this._initialdirectory != null && this._initialdirectory != "")
      {
        DirectoryInfo tempDirInfo = GetInitialDirectoryInfo();

        if (tempDirInfo.Exists)
        {
          OFDTreeViewItem prevTvi = AddTVIAndReturnAddedItem(tempDirInfo.FullName, tempDirInfo.Name, "/SolleNix;component/Images/FolderClosed.png", null);
          _treeView.Items.Add(prevTvi);
          treeViewItemSelected(prevTvi);
        }
      }
    }

    /// <summary>
    /// The tree is built on Loaded, so InitialDirectory and Filter only take effect when set before
    /// the window loads.
    /// </summary>
    private void This_Loaded(object sender, RoutedEventArgs e)
    {
      setDefaults();
    }

    private void setDefaults()
    {
      BuildInitialTreeView();

      // Picking the first filter runs the filter selection handler, which replaces the match-all
      // default with that filter's extensions for the current folder.
      if (_filterComboBox.Items.Count > 0)
      {
        _filterComboBox.SelectedItem = _filterComboBox.Items[0];
      }

      _comboBox.IsDropDownOpen = false;
    }

    /// <summary>
    /// Strips trailing path segments until an existing folder remains, e.g. "C:\a\missing\x"
    /// becomes "C:\a". This writes the shortened path back into InitialDirectory. If only the
    /// root is left, a non-existent result is returned.
    /// </summary>
    private DirectoryInfo GetInitialDirectoryInfo()
    {
      DirectoryInfo tempDirInfo = new DirectoryInfo(this.InitialDirectory);

      while (!tempDirInfo.Exists && tempDirInfo.Parent != null)
      {
        // A trailing backslash costs one extra pass: "C:\a\x\" first becomes "C:\a\x", then
        // "C:\a".
        this.InitialDirectory = tempDirInfo.FullName.Substring(0, tempDirInfo.FullName.LastIndexOf(@"\"));
        tempDirInfo = new DirectoryInfo(this.InitialDirectory);
      }
      return tempDirInfo;
    }

    /// <summary>
    /// Reuses the selection logic for the clicked entry: folders are opened in place, files are
    /// accepted as the result.
    /// </summary>
    private void _listBox_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      OFDTreeViewItem selectedListBoxItem = (OFDTreeViewItem)((ListBox)sender).SelectedItem;
      treeViewItemSelected(selectedListBoxItem);
    }

    /// <summary>
    /// Three outcomes: the Computer node expands its parent and is selected; an existing directory
    /// is selected, refilled and listed; any other path is taken as a file, shown in the name box
    /// and submitted through okButton_Click. A null item or any exception ends in the catch,
    /// leaving the dialog unchanged.
    /// </summary>
    private void treeViewItemSelected(OFDTreeViewItem selectedListBoxItem)
    {
      if (selectedListBoxItem != null && selectedListBoxItem.Name == System.Environment.MachineName)
      {
        selectedListBoxItem.Parent.IsExpanded = true;
        selectedListBoxItem.IsSelected = true;
      }
      else
      {
        try
        {
          DirectoryInfo directoryInfo = new DirectoryInfo(selectedListBoxItem.FullPath);

          if (directoryInfo.Exists)
          {
            if (selectedListBoxItem != null)
            {
              if (selectedListBoxItem.Parent != null)
                selectedListBoxItem.Parent.IsExpanded = true;

              selectedListBoxItem.IsSelected = true;
              // Children are cleared before refilling so that a folder revisited here always shows
              // its current contents.
              selectedListBoxItem.Children.Clear();

              AddSubFolders(selectedListBoxItem);
              AddFiles(selectedListBoxItem, _filterExts);
            }

            // Lists _currentItem's children, so this depends on setting IsSelected above having
            // already made that node current through the tree's selection change.
            ListBoxCols.Clear();
            foreach (OFDTreeViewItem item in _currentItem.Children)
              this.ListBoxCols.Add(item);
          }
          else
          {
            this.UpdateFileNameSelectionBoxDisplay(directoryInfo);
            // The name box and CurrentSelectedFileParentDirectory were just set, so OK resolves to
            // this file's full path.
            this.okButton_Click(null, null);
          }
        }
        catch (Exception)
        {
          return;
        }
      }
    }

    /// <summary>
    /// The breadcrumb box is reset to the one selected node, the node is pushed onto the back
    /// history, and the back button is enabled only when the history holds more than one entry.
    /// </summary>
    private void _treeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
    {
      _selectionBox.Items.Clear();
      ListBoxCols.Clear();

      _currentItem = (OFDTreeViewItem)((TreeView)sender).SelectedItem;
      _selectionBox.Items.Add(_currentItem);

      if (_currentItem != null)
        _selectedItemList.Add(_currentItem);

      if (_selectedItemList.Count() > 1)
        _previousImgButton.IsEnabled = true;
      else
        _previousImgButton.IsEnabled = false;

      if (_currentItem.Parent != null)
        _upFolderImgButton.IsEnabled = true;
      else
        _upFolderImgButton.IsEnabled = false;

      if (_currentItem != null && _currentItem.Name == System.Environment.MachineName)
      {
        CurrentSelectedFileParentDirectory = _currentItem.FullPath;
      }
      else
      {
        try
        {
          DirectoryInfo info = new DirectoryInfo(_currentItem.FullPath);

          if (info.Exists)
          {
            CurrentSelectedFileParentDirectory = _currentItem.FullPath;

            // Children are loaded only when the node has none, so a loaded folder is not rescanned
            // here, while an empty folder is scanned again on each visit.
            if (_currentItem.Children.Count == 0)
            {
              AddSubFolders(_currentItem);
              AddFiles(_currentItem, _filterExts);
            }
          }
          else
            UpdateFileNameSelectionBoxDisplay(new DirectoryInfo(_currentItem.FullPath));
        }
        catch
        {
        }
      }

      foreach (OFDTreeViewItem child in _currentItem.Children)
        ListBoxCols.Add(child);
    }

    /// <summary>
    /// Example with history [A, B, C]: C is dropped, B is read and dropped too, leaving [A];
    /// selecting B appends it again, giving [A, B]. The button is enabled only with two or more
    /// entries, so an entry remains after the first removal.
    /// </summary>
    private void _previousImgButton_Click(object sender, EventArgs e)
    {
      _selectedItemList.RemoveAt(_selectedItemList.Count() - 1);

      if ((_selectedItemList.Last()) != null)
      {
        OFDTreeViewItem item = _selectedItemList.Last();
        _selectedItemList.RemoveAt(_selectedItemList.Count() - 1);
        item.IsSelected = true;
      }
    }

    /// <summary>
    /// Moving up works by selecting the parent node, which runs the normal selection handler.
    /// </summary>
    private void _upFolderImgButton_Click(object sender, EventArgs e)
    {
      if (_currentItem.Parent != null)
        _currentItem.Parent.IsSelected = true;
    }

    /// <summary>
    /// With Multiselect, the full paths of selected entries that have an extension are collected;
    /// DialogResult is true only if at least one was found, and the window closes either way.
    /// Otherwise the typed text is resolved to a path and must name an existing file, or a message
    /// box keeps the dialog open.
    /// </summary>
    private void okButton_Click(object sender, EventArgs e)
    {
      // handle multi files
      if (_multiselect)
      {
        FileNames.Clear();

        foreach (OFDTreeViewItem item in _listBox.SelectedItems)
        {
          if (item.Name != null)
          {
            if (!FileNames.Contains(item.FullPath))
            {
              DirectoryInfo fileinfo = new DirectoryInfo(item.FullPath);

              // Only entries whose name has an extension count as files, so a file with no
              // extension is skipped and a folder named "v1.2" is included.
              if (fileinfo.Extension != "")
              {
                FileNames.Add(item.FullPath);
              }
            }
          }
        }

        if (FileNames.Count > 0)
          this.DialogResult = true;

        this.Close();
      }
      else
      {
        string result;

        // A name without a backslash is joined to the current folder: "a.txt" in "C:\docs" becomes
        // "C:\docs\a.txt"; text containing a backslash is used as typed.
        if (!_fileNameComboBox.Text.Contains(@"\"))
          result = this.CurrentSelectedFileParentDirectory + @"\" + _fileNameComboBox.Text;
        else
          result = _fileNameComboBox.Text;

        if (File.Exists(result))
        {
          this.SelectedFileName = _fileNameComboBox.Text;
          this.SelectedFullPath = result;
          // Because SelectedFullPath is set after SelectedFileName, the shared change callback
          // leaves the name box showing the full path.
          this.FileComboBoxList.Add(SelectedFullPath);
          this.DialogResult = true;
          this.Close();
          return;
        }
        else
          RendalorMessageBox.Show(this.Title, "File not found. Please verify the correct file name was given", RendalorMessageBoxButtons.OK, RendalorMessageBoxImage.Alert);
      }
    }

    private void cancelButton_Click(object sender, EventArgs e)
    {
      // Clearing both properties also empties the name box through their change callback.
      this.DialogResult = false;
      this.SelectedFileName = "";
      this.SelectedFullPath = "";
      this.Close();
    }

    /// <summary>
    /// The selected label must be a key produced by OnFilterChanged. Stripping '*' turns
    /// "*.txt;*.log" into ".txt;.log" and then [".txt", ".log"], while "*.*" becomes "." and so
    /// matches all files. The new extensions stay in _filterExts for every later folder.
    /// </summary>
    private void _filterComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      // Define the key and value for the filter
      string filterKey = ((ComboBox)sender).SelectedItem.ToString();

      // Switch on the selected value for the filter to change the filter exts
      string filterValue = _filterList[filterKey];
      string filterExtString = filterValue.Replace("*", "");

      this.ListBoxCols.Clear();

      if (_currentItem.Children != null)
      {
        _currentItem.Children.Clear();

        AddSubFolders(_currentItem);
        _filterExts = filterExtString.Split(';');
        AddFiles(_currentItem, _filterExts);

        foreach (OFDTreeViewItem item in _currentItem.Children)
          ListBoxCols.Add(item);
      }
    }

    /// <summary>
    /// A single selection in the special folder list navigates at once through the double-click
    /// logic.
    /// </summary>
    private void _specialFolderListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      _listBox_PreviewMouseDoubleClick(sender, null);
    }

    /// <summary>
    /// With Multiselect, the names of the selected entries that have extensions are written into
    /// the name box, each wrapped in quotes with no separator, e.g. "a.txt""b.txt". In single mode,
    /// only an entry with an extension updates the name box and current folder.
    /// </summary>
    private void _listBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      OFDTreeViewItem item = (OFDTreeViewItem)((ListBox)sender).SelectedItem;

      if (item == null)
        return;

      try
      {
        // Handle multi files
        if (_multiselect)
        {
          FileNames.Clear();

          foreach (OFDTreeViewItem i in _listBox.SelectedItems)
          {
            if (!FileNames.Contains(i.Name))
            {
              DirectoryInfo info = new DirectoryInfo(i.FullPath);

              if (info.Extension != "")
              {
                FileNames.Add(i.Name);
              }
            }
          }

          StringBuilder filestring = new StringBuilder();

          foreach (string name in FileNames)
          {
            filestring.Append("\"");
            filestring.Append(name);
            filestring.Append("\"");
          }

          _fileNameComboBox.Text = filestring.ToString();
        }
        else
        {
          DirectoryInfo info = new DirectoryInfo(item.FullPath);

          if (info.Extension != "")
          {
            this.UpdateFileNameSelectionBoxDisplay(info);
          }
        }
      }
      catch (Exception)
      {
        return;
      }
    }

    private void _selectionBox_PreviewMouseUp(object sender, MouseButtonEventArgs e)
    {
      _comboBox.IsDropDownOpen = false;
    }

    /// <summary>
    /// Only nodes with a parent are attached here; root nodes must be added to the tree view by the
    /// caller.
    /// </summary>
    private OFDTreeViewItem AddTVIAndReturnAddedItem(string tvItemPath, string name, string image,
                                                     OFDTreeViewItem parent)
    {  
      OFDTreeViewItem treeview = new OFDTreeViewItem(name, tvItemPath, GetImageSource(image)); 
      
      if (parent != null)
      {
        treeview.Parent = parent;
        parent.Children.Add(treeview);
      }

      return treeview;
    }

    /// <summary>
    /// Files are handled through DirectoryInfo as well; Parent becomes the current folder and Name
    /// goes into the name box, so a path with no parent throws.
    /// </summary>
    private void UpdateFileNameSelectionBoxDisplay(DirectoryInfo di)
    {
      CurrentSelectedFileParentDirectory = di.Parent.FullName;
      this._fileNameComboBox.Text = di.Name;
    }

    /// <summary>
    /// An entry "." matches every file; otherwise extensions are compared ignoring case, so
    /// "Report.TXT" matches ".txt". The shell icon is extracted right away for each file that is
    /// added.
    /// </summary>
    private void AddFiles(OFDTreeViewItem parentItem, string[] extensions)
    {
      // Add files
      string[] files = Directory.GetFiles(parentItem.FullPath);

      foreach (string file in files)
      {
        FileInfo fileinfo = new FileInfo(file);

        if (extensions.Count() > 0)
        {
          if (extensions.Contains(".") || extensions.Contains(fileinfo.Extension, StringComparer.OrdinalIgnoreCase))
          {
            FileToImageIconConverter converter = new FileToImageIconConverter(fileinfo.FullName);
            OFDTreeViewItem item = new OFDTreeViewItem(fileinfo.Name, fileinfo.FullName, converter.Icon);
            item.Parent = parentItem;
            parentItem.Children.Add(item);
          }
        }
      }
    }

    private void AddSubFolders(OFDTreeViewItem parentItem)
    {
      DirectoryInfo directoryInfo = new DirectoryInfo(parentItem.FullPath);

      // Paths that do not exist as directories, such as file nodes, get no subfolders.
      if (directoryInfo.Exists)
      {
        // Add back items if back to desktop
        if (parentItem.FullPath == Environment.GetFolderPath(Environment.SpecialFolder.Desktop))
        {
          foreach (OFDTreeViewItem item in _defaultDesktopItemList)
          {
            item.Parent = parentItem;
            parentItem.Children.Add(item);
          }
        }

        string[] directories = Directory.GetDirectories(parentItem.FullPath);

        foreach (string directory in directories)
        {
          // FileInfo is used here only to get Name and FullName for the folder path.
          FileInfo fileInfo = new FileInfo(directory);
          OFDTreeViewItem item = new OFDTreeViewItem(fileInfo.Name, fileInfo.FullName, GetImageSource("/SolleNix;component/Images/FolderClosed.png"));
          item.Parent = parentItem;
          parentItem.Children.Add(item);
        }
      }
    }

    private string GetDriveIconString(DriveType driveType)
    {
      string result = "";

      switch (driveType)
      {
        case DriveType.Network:
          result = "/SolleNix;component/Images/NetWork_Drive.png";
          break;
        case DriveType.CDRom:
          result = "/SolleNix;component/Images/CD_Drive.png";
          break;
        default:
          result = "/SolleNix;component/Images/Hard_Drive.png";
          break;
      }

      return result;
    }

    /// <summary>
    /// Each call creates a new BitmapImage, so nodes do not share image instances.
    /// </summary>
    private ImageSource GetImageSource(string iconStr)
    {
      Uri uri = SperryUtils.ConstructUri(iconStr, UriKind.RelativeOrAbsolute);
      return new BitmapImage(uri);
    }
  }
}
