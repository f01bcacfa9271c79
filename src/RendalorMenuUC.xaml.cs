/*
 * Hosts a menu and a toolbar and lets the user copy nested leaf menu items onto the toolbar as
 * buttons and remove them again, both through right-click menus. On load it walks the menu and
 * keys each leaf by its "|"-joined header path. It then recreates buttons for the paths listed in
 * the file at ConfigFilePath. _menuItemOnToolBarCol maps each toolbar path to its menu item. Each
 * new addition and each removal rewrites the file as one path per line, but only if the file
 * already exists. Clicking a toolbar button raises Click on the matching menu item.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Quabetro.Visualization
{
    /// <summary>
    /// This control mimics the behavior of the Rendalor menu shown in the .net application.
    /// The end menu item (the command you can execute) also has context menu
    /// ("Add To Toolbar") allows you to show it on the toolbar.
    /// The "Add to ToolBar" context menu will not show up if user sets
    /// the ShowAddingMenuItemToToolBarContextMenu to false.
    /// </summary>
    public partial class RendalorMenuUC : UserControl
    {
        #region Dependency property

        /// <summary>
        /// Collapsed by default; AddItemToNewToolBar sets it to Visible, and removing the last
        /// button collapses it again.
        /// </summary>
        public static readonly DependencyProperty ToolBarVisibilityProperty = DependencyProperty.Register("ToolBarVisibility",
            typeof(System.Windows.Visibility), typeof(RendalorMenuUC),
            new FrameworkPropertyMetadata(Visibility.Collapsed));

        #endregion Dependency property

        #region Private members

        /// <summary>
        /// Maps a full header path such as "File|Export|PDF" to the menu item a toolbar button
        /// stands for. The same path is stored in the button's Tag, which is how clicks and
        /// removals find their entry.
        /// </summary>
        private Dictionary<string, MenuItem> _menuItemOnToolBarCol = new Dictionary<string, MenuItem>();
        /// <summary>
        /// Button whose context menu was opened most recently; RemoveItemOnToolBarClick_Click
        /// removes this one.
        /// </summary>
        private Button _buttonOnToolBar = new Button();
        /// <summary>
        /// Menu item right-clicked most recently; AddToToolBar_Click copies this one to the
        /// toolbar.
        /// </summary>
        private MenuItem _menuItemAddToToolBar = new MenuItem();
        private bool _showAddingMenuItemToToolBarContextMenu = true;
        /// <summary>
        /// File.Exists returns false for an empty path, so until this is set nothing is read or
        /// written.
        /// </summary>
        private string _configfilePath = "";

        #endregion Private members

        #region Ctor

        public RendalorMenuUC()
        {
            InitializeComponent();
        }

        #endregion Ctor

        #region Common Properties

        /// <summary>
        /// Set false in case the "Add To Toolbar" context menu needs to be hidden
        /// </summary>
        public bool ShowAddingMenuItemToToolBarContextMenu
        {
            get { return _showAddingMenuItemToToolBarContextMenu; }
            set { _showAddingMenuItemToToolBarContextMenu = value; }
        }

        /// <summary>
        /// The path where we will to store the serialized file
        /// </summary>
        public string ConfigFilePath
        {
            get { return _configfilePath; }
            set { _configfilePath = value; }
        }

        /// <summary>
        /// Get the Rendalor menu items
        /// </summary>
        public ItemCollection RendalorMenu
        {
            get { return _mn.Items; }
        }

        /// <summary>
        /// Get the Rendalor toolbar items
        /// </summary>
        public ItemCollection ToolBarItems
        {
            get { return _toolBar.Items; }
        }

        /// <summary>
        /// Visibility of the tool bar
        /// </summary>
        public Visibility ToolBarVisibility
        {
            get { return (Visibility)GetValue(ToolBarVisibilityProperty); }
            set { SetValue(ToolBarVisibilityProperty, value); }
        }

        #endregion Common Properties

        #region when we have Rendalor menu items, deserialize and retrieve menu items path from the specific serialized file and

        /// copy the selective items onto tool bar.
        /// <param name="sender"></param>
        /// <param name="e"></param>

        private void RendalorMenuUC_Loaded(object sender, RoutedEventArgs e)
        {
            // Stays empty when the config file is missing, so no buttons are restored.
            List<string> retrievedMenuItemPaths = new List<string>();

            if (File.Exists(ConfigFilePath))
                retrievedMenuItemPaths = DeSerializePathsOfMenuItemOnToolBar();

            ItemCollection rendalorMenus = this.RendalorMenu;

            if (rendalorMenus != null)
            {
                Dictionary<string, MenuItem> endMenuItemsCol = new Dictionary<string, MenuItem>();

                // Only items nested under a top-level item are collected; a top-level item with no
                // children can't be put on the toolbar.
                foreach (MenuItem menuItem in rendalorMenus.OfType<MenuItem>())
                    endMenuItemsCol = GetEndMenuItems(menuItem, endMenuItemsCol);

                // Saved paths that no longer match a leaf are skipped. Each successful add
                // rewrites the file from _menuItemOnToolBarCol, so stale paths drop out of the
                // file once any path is restored.
                foreach (string menuItemPath in retrievedMenuItemPaths)
                {
                    MenuItem menuitem;
                    if (endMenuItemsCol.TryGetValue(menuItemPath, out menuitem))
                        AddItemToNewToolBar(menuitem);
                }
                // The option is read only here at load. When off, leaf items lose any context
                // menu; when on, a right-click handler builds the "Add To ToolBar" menu on demand.
                if (!this._showAddingMenuItemToToolBarContextMenu)
                {
                    foreach (MenuItem menuitem in endMenuItemsCol.Values)
                        menuitem.ContextMenu = null;
                }
                else
                {
                    foreach (MenuItem menuitem in endMenuItemsCol.Values)
                        menuitem.MouseRightButtonUp += new MouseButtonEventHandler(endMenuItem_MouseRightButtonUp);
                }
            }
        }

        #endregion when we have Rendalor menu items, deserialize and retrieve menu items path from the specific serialized

        #region "help method" get all menu items recursively

        /// <summary>
        /// Fills and returns the same dictionary it is given, starting from an empty path prefix.
        /// </summary>
        private Dictionary<string, MenuItem> GetEndMenuItems(MenuItem menuItem, Dictionary<string, MenuItem> endMenuItemsCol)
        {
            string path = "";
            GetEndMenuItemRecursive(menuItem, endMenuItemsCol, path);
            return endMenuItemsCol;
        }

        /// <summary>
        /// Collects leaf items into the dictionary keyed by their "|"-joined header path, e.g.
        /// "File|Export|PDF". Returns a leaf's header to its caller and null for a branch.
        /// Separators and other items that are not MenuItems are skipped. Duplicate paths make Add
        /// throw; headers must be strings.
        /// </summary>
        private string GetEndMenuItemRecursive(MenuItem menuItem, Dictionary<string, MenuItem> endMenuItemsCol, string path)
        {
            if (menuItem.Items.Count == 0)
            {
                return (string)menuItem.Header;
            }
            else
            {
                for (int i = 0; i < menuItem.Items.Count; i++)
                {
                    if (!(menuItem.Items[i] is MenuItem))
                        continue;
                    string previousPath = path;
                    // For top-level "File" holding "Export" holding leaf "PDF", the prefix grows
                    // to "File|" and then "File|Export|", and the leaf is stored under
                    // "File|Export|PDF".
                    path = path + menuItem.Header + "|";
                    string str = GetEndMenuItemRecursive((MenuItem)menuItem.Items[i], endMenuItemsCol, path);
                    // Branch children return null and are not stored here; their own leaves were
                    // added during the recursive call. A leaf whose header equals its parent's
                    // header is not collected either.
                    if (str != null && str != (string)menuItem.Header)
                    {
                        MenuItem mi = (MenuItem)menuItem.Items[i];
                        endMenuItemsCol.Add(path + str, mi);
                    }
                    // Restores the prefix after each child so siblings don't inherit each other's
                    // segments.
                    path = previousPath;
                }

                path = "";
                return null;
            }
        }

        #endregion help method

        #region "help method" Add items to the new ToolBar

        /// <summary>
        /// Rebuilds the item's path by walking MenuItem parents up to the top-level item, giving
        /// the same key as GetEndMenuItems; the walk stops at the first parent that is not a
        /// MenuItem. A null item is ignored.
        /// </summary>
        private void AddItemToNewToolBar(MenuItem menuItem)
        {
            if (menuItem != null)
            {
                string path = (string)menuItem.Header;
                MenuItem parent = (MenuItem)menuItem.Parent;

                while (parent != null)
                {
                    path = parent.Header + "|" + path;
                    if (parent.Parent is MenuItem)
                        parent = (MenuItem)parent.Parent;
                    else
                        parent = null;
                }

                Button itembutton = new Button();
                Image itemImage = new Image();

                // The icon must be an Image or null, or the cast throws. An icon's picture is
                // shown at 20x20; with no icon the header text becomes the button content.
                System.Windows.Controls.Image img = (System.Windows.Controls.Image)menuItem.Icon;
                if (img != null)
                {
                    itemImage.Source = img.Source;
                    itemImage.Height = 20;
                    itemImage.Width = 20;
                    itembutton.Content = itemImage;
                }
                else
                    itembutton.Content = (string)menuItem.Header;

                itembutton.Tag = path;
                // A path already on the toolbar is not added again or saved again, but the new
                // button is still wired up and the toolbar is made visible.
                if (!_menuItemOnToolBarCol.ContainsKey(path))
                {
                    this.ToolBarItems.Add(itembutton);
                    _menuItemOnToolBarCol.Add(path, menuItem);
                    SerializePathsOfMenuItemOnToolBar();
                }
                itembutton.Click += new RoutedEventHandler(itemButtonOnToolBar_Click);
                itembutton.MouseRightButtonUp += new MouseButtonEventHandler(itemButtonOnToolBar_MouseRightButtonUp);
                this.ToolBarVisibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// Finds the menu item by the button's Tag path and raises MenuItem.ClickEvent on it, so
        /// handlers of that menu item's Click event run.
        /// </summary>
        private void itemButtonOnToolBar_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menuitem;
            Button button = (Button)sender;
            _menuItemOnToolBarCol.TryGetValue((string)button.Tag, out menuitem);
            menuitem.RaiseEvent(new RoutedEventArgs(MenuItem.ClickEvent, menuitem));
        }

        #endregion help method

        #region Context menu event for end menu and tool bar menu

        /// <summary>
        /// Builds a fresh one-item context menu on each right-click. The clicked item is remembered
        /// in _menuItemAddToToolBar because AddToToolBar_Click only receives the context menu item
        /// as sender.
        /// </summary>
        private void endMenuItem_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            MenuItem menuitemContext = new MenuItem();
            menuitemContext.Header = "Add To ToolBar";
            ContextMenu cmContext = new ContextMenu();
            cmContext.Items.Add(menuitemContext);
            menuitemContext.Click += new RoutedEventHandler(AddToToolBar_Click);
            e.Handled = true;
            MenuItem mi = (MenuItem)sender;
            cmContext.PlacementTarget = mi;
            cmContext.IsOpen = true;
            _menuItemAddToToolBar = mi;
        }

        private void AddToToolBar_Click(object sender, RoutedEventArgs e)
        {
            AddItemToNewToolBar(_menuItemAddToToolBar);
        }

        /// <summary>
        /// Same pattern for toolbar buttons: the right-clicked button is remembered in
        /// _buttonOnToolBar for the "Remove ToolBar Button" click.
        /// </summary>
        private void itemButtonOnToolBar_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            MenuItem menuitemContext = new MenuItem();
            menuitemContext.Header = "Remove ToolBar Button";
            menuitemContext.Click += new RoutedEventHandler(RemoveItemOnToolBarClick_Click);
            ContextMenu cmContext = new ContextMenu();
            cmContext.Items.Add(menuitemContext);
            e.Handled = true;
            Button bu = (Button)sender;
            cmContext.PlacementTarget = bu;
            cmContext.IsOpen = true;
            _buttonOnToolBar = bu;
        }

        /// <summary>
        /// Removes the remembered button and its path, rewrites the file, and collapses the toolbar
        /// once no paths remain.
        /// </summary>
        private void RemoveItemOnToolBarClick_Click(object sender, RoutedEventArgs e)
        {
            this.ToolBarItems.Remove(_buttonOnToolBar);
            _menuItemOnToolBarCol.Remove(_buttonOnToolBar.Tag.ToString());
            SerializePathsOfMenuItemOnToolBar();
            if (_menuItemOnToolBarCol.Count == 0)
                this.ToolBarVisibility = Visibility.Collapsed;
        }

        #endregion Context menu event for end menu and tool bar menu

        #region Serialie and DeSerialize the menu item path

        /// <summary>
        /// The file must already exist; nothing creates it here, so without it toolbar changes are
        /// not persisted.
        /// </summary>
        private void SerializePathsOfMenuItemOnToolBar()
        {
            // if we have the config file path -> ConfigFilePath
            // serialize menuItemPaths according to the file store path provided by the user
            if (File.Exists(ConfigFilePath))
            {
                ObjectToSerialize objectToSerialize = new ObjectToSerialize();
                objectToSerialize.Paths = _menuItemOnToolBarCol.Keys.ToList<string>();

                Serializer ser = new Serializer();
                ser.SerializeObject(ConfigFilePath, objectToSerialize);
            }
        }

        /// <summary>
        /// Each line of the file becomes one path, blank lines included.
        /// </summary>
        private List<string> DeSerializePathsOfMenuItemOnToolBar()
        {
            Serializer ser = new Serializer();
            ObjectToSerialize retrievedPaths = ser.DeSerializeObject(ConfigFilePath);
            return retrievedPaths.Paths;
        }

        #endregion Serialie and DeSerialize the menu item path
    }

    #region object to serializer

    /// <summary>
    /// Carries the path list between the menu control and Serializer.
    /// </summary>
    [Serializable()]
    public class ObjectToSerialize
    {
        private List<string> paths;

        public List<string> Paths
        {
            get { return paths; }
            set { paths = value; }
        }

        public ObjectToSerialize()
        {
        }
    }

    #endregion object to serializer

    #region Serializer

    public class Serializer
    {
        public Serializer()
        {
        }

        /// <summary>
        /// Creates or truncates the file and writes each path on its own line; a null Paths list
        /// leaves an empty file.
        /// </summary>
        public void SerializeObject(string filename, ObjectToSerialize objectToSerialize)
        {
            Stream stream = File.Open(filename, FileMode.Create);
            StreamWriter writer = new StreamWriter(stream);
            if (objectToSerialize.Paths != null)
            {
                foreach (string path in objectToSerialize.Paths)
                    writer.WriteLine(path);
            }
            writer.Close();
        }

        /// <summary>
        /// Paths is never null on return; an empty file gives an empty list.
        /// </summary>
        public ObjectToSerialize DeSerializeObject(string filename)
        {
            ObjectToSerialize objectToSerialize = new ObjectToSerialize();

            // FileMode.Open throws if the file is missing; the caller checks File.Exists first.
            Stream stream = File.Open(filename, FileMode.Open);
            StreamReader reader = new StreamReader(stream);
            List<string> paths = new List<string>();
            string line;
            while ((line = reader.ReadLine()) != null)
                paths.Add(line);
            reader.Close();
            objectToSerialize.Paths = paths;
            return objectToSerialize;
        }
    }

    #endregion Serializer
}
