/*
 * Manages a main window whose tab control holds rich-text document tabs and user-control tabs,
 * followed by a "+" tab that creates a new document when it is selected. All tabs live in
 * _tabItems, with "+" kept last. Each add or remove edits that list, detaches it from the tab
 * control's DataContext and attaches it again, and renumbers the "Document" headers through
 * CorrectTabHeaders. Selection changes and tab clicks keep activeRTBox pointed at the current
 * tab's RichTextBox, which the open and save-as handlers pass to FileIO. At load, quick-access
 * toolbar buttons are removed according to saved settings, and on exit their presence is written
 * back to those settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Input;
using System.Windows.Media;

namespace WPFDynamicTabExCs
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Backing list for the tab control. The "+" tab is always its last item, so new tabs are
        /// inserted at Count - 1 and the renumbering loop stops one short of the end.
        /// </summary>
        private List<TabItem> _tabItems;
        private TabItem _tabAdd;
        /// <summary>
        /// Rich text box that open and save act on; set when a tab is created or selected.
        /// </summary>
        private RichTextBox activeRTBox;
        private FileIO io = new FileIO();
        /// <summary>
        /// Most recently created tab. Open_Click relies on it still pointing at the tab just added
        /// when it writes that tab's header.
        /// </summary>
        private TabItem tab = new TabItem();
        private UserControl1 uc = new UserControl1();
        /// <summary>
        /// Running counter for tab names. It only increases, so a closed tab's name is never
        /// reused: closing document2 and then adding a tab yields document3.
        /// </summary>
        private int tabNumber;

        public MainWindow()
        {
            // App_Loaded, which trims the quick-access toolbar from settings, runs through this
            // handler once the window has loaded.
            this.Loaded += new RoutedEventHandler(this.MainWindow_Loaded);
            try
            {
                this.InitializeComponent();

                this._tabItems = new List<TabItem>();

                // define add tab
                this._tabAdd = new TabItem();
                this._tabAdd.Header = (object)"+";
                this._tabAdd.FontSize = 18.0;
                // The "+" tab is added first, so AddTabItem's insert at Count - 1 places the first
                // document before it, giving [Document 1, +].
                this._tabItems.Add(this._tabAdd);

                this.AddTabItem();

                this.tabDynamic.DataContext = (object)this.CorrectTabHeaders(this._tabItems);
                // Index 0 selects the first document rather than the "+" tab.
                this.tabDynamic.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                // Any failure during setup is only shown as a message; the constructor does not
                // rethrow.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Creates a document tab holding a new RichTextBox, makes that box active and inserts the
        /// tab just before "+". The header number is the list count before the insert: one document
        /// plus "+" gives count 2 and "Document 2". Callers refresh DataContext and the selection
        /// afterwards.
        /// </summary>
        private TabItem AddTabItem()
        {
            int count = this._tabItems.Count;

            this.RibbonWPF.IsEnabled = true;
            this.tab = new TabItem();
            this.tab.Background = new SolidColorBrush(Colors.LightGoldenrodYellow);
            this.tab.Header = (object)string.Format("Document {0}", (object)count);
            // The Name is what the close button passes as CommandParameter, so btnDelete_Click
            // finds the tab by it; the running number keeps it unique among open tabs.
            this.tab.Name = string.Format("document{0}", (object)++this.tabNumber);
            // The TabHeader template comes from the tab control's resources. If it is missing, the
            // as-cast yields null and the default header template applies.
            this.tab.HeaderTemplate = this.tabDynamic.FindResource((object)"TabHeader") as DataTemplate;
            this.tab.MouseDoubleClick += new MouseButtonEventHandler(this.tab_MouseDoubleClick);
            this.tab.MouseLeftButtonUp += new MouseButtonEventHandler(this.tab_MouseDownClick);

            RichTextBox richTextBox1 = new RichTextBox();

            richTextBox1.Name = "txt";
            this.tab.Content = (object)richTextBox1;
            this.activeRTBox = richTextBox1;
            this._tabItems.Insert(count - 1, this.tab);

            return this.tab;
        }

        /// <summary>
        /// Works like AddTabItem, but the content is a UserControl1, and the active box is the one
        /// that control exposes as ActiveRTBox. Its header contains no "Document", so
        /// CorrectTabHeaders leaves it as built, for example "UserControl1 [Doc. 3]" when the list
        /// held three items.
        /// </summary>
        public TabItem AddTabItemUC()
        {
            int count = this._tabItems.Count;

            this.tab = new TabItem();
            this.tab.Background = new SolidColorBrush(Colors.LightGoldenrodYellow);
            this.tab.Header = (object)string.Format("UserControl1 [Doc. {0}]", (object)count);
            this.tab.HeaderTemplate = this.tabDynamic.FindResource((object)"TabHeader") as DataTemplate;
            this.tab.MouseDoubleClick += new MouseButtonEventHandler(this.tab_MouseDoubleClick);
            this.tab.MouseLeftButtonUp += new MouseButtonEventHandler(this.tab_MouseDownClick);

            UserControl1 userControl1 = new UserControl1();

            userControl1.Name = "txt";
            this.tab.Content = userControl1;
            this.tab.Name = string.Format("userControl{0}", (object)++this.tabNumber);
            this.activeRTBox = userControl1.ActiveRTBox;
            this._tabItems.Insert(count - 1, this.tab);

            return this.tab;
        }

        /// <summary>
        /// Clears DataContext, adds the tab, attaches the corrected list again so the tab control
        /// sees the change, then selects the new tab. Add_TabItem and Open_Click also reach this
        /// path.
        /// </summary>
        private void tabAdd_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.tabDynamic.DataContext = (object)null;
            TabItem tabItem = this.AddTabItem();
            this.tabDynamic.DataContext = (object)this.CorrectTabHeaders(this._tabItems);
            this.tabDynamic.SelectedItem = (object)tabItem;
        }

        /// <summary>
        /// Opens TabProperty prefilled with the current header. Only a true dialog result renames
        /// the tab; a null or false result leaves the header unchanged. A new name containing
        /// "Document" is renumbered at the next list refresh.
        /// </summary>
        private void tab_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            TabItem tabItem = sender as TabItem;
            TabProperty tabProperty = new TabProperty();
            tabProperty.txtTitle.Text = tabItem.Header.ToString();
            bool flag;

            bool? nullable = tabProperty.ShowDialog();

            if (nullable.HasValue)
            {
                flag = nullable.GetValueOrDefault();
            }
            else
            {
                flag = false;
            }

            if (flag)
                tabItem.Header = (object)tabProperty.txtTitle.Text.Trim();
        }

        private void tabDynamic_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var sel = this.tabDynamic.SelectedItem as TabItem;
            if (sel == null)
                return;

            // Selecting the "+" tab never leaves it selected: a new document tab is created and
            // selected in its place. Any other tab goes through tab_MouseDownClick to update the
            // active box.
            if (sel.Equals(this._tabAdd))
            {
                this.tabDynamic.DataContext = (object)null;
                TabItem tabItem = this.AddTabItem();
                this.tabDynamic.DataContext = (object)this.CorrectTabHeaders(this._tabItems);
                this.tabDynamic.SelectedItem = (object)tabItem;
                // This cast holds because AddTabItem always puts a RichTextBox in the tab.
                this.activeRTBox = (RichTextBox)((TabItem)this.tabDynamic.SelectedItem).Content;
            }
            else
                this.tab_MouseDownClick(sel, null);
        }

        /// <summary>
        /// Updates activeRTBox from the selected tab rather than from sender, so it also serves the
        /// selection-changed path, which passes null args. It also enables the ribbon and, for a
        /// user-control tab, keeps that control in uc.
        /// </summary>
        private void tab_MouseDownClick(object sender, EventArgs e)
        {
            // Tells a user-control tab apart by the type of the selected tab's content.
            if (!(((TabItem)this.tabDynamic.SelectedItem).Content is UserControl1))
            {
                this.RibbonWPF.IsEnabled = true;
                this.activeRTBox = (RichTextBox)((TabItem)this.tabDynamic.SelectedItem).Content;
            }
            else
            {
                this.RibbonWPF.IsEnabled = true;
                this.uc = (UserControl1)((TabItem)this.tabDynamic.SelectedItem).Content;
                this.activeRTBox = this.uc.ActiveRTBox;
            }
        }

        /// <summary>
        /// Close-button handler. CommandParameter carries the tab's Name, which is matched against
        /// the tab control's items.
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            string tabName = (sender as Button).CommandParameter.ToString();
            TabItem tabItem = this.tabDynamic.Items.Cast<TabItem>().Where(i => i.Name.Equals(tabName)).SingleOrDefault();

            if (tabItem != null)
            {
                // Two items means one document plus "+", so the last document cannot be closed.
                if (this._tabItems.Count < 3)
                    MessageBox.Show("Cannot remove last tab.");
                else if (MessageBox.Show(string.Format("Are you sure you want to close '{0}'?", tabItem.Header.ToString()), "Close Document", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    // The selection is captured before DataContext is cleared. If the closed tab
                    // was the selected one, the first tab takes its place.
                    TabItem selectedTab = this.tabDynamic.SelectedItem as TabItem;
                    this.tabDynamic.DataContext = (object)null;
                    this._tabItems.Remove(tabItem);
                    this.tabDynamic.DataContext = (object)this.CorrectTabHeaders(this._tabItems);

                    if (selectedTab == null || selectedTab.Equals(tabItem))
                        selectedTab = this._tabItems[0];
                    this.tabDynamic.SelectedItem = selectedTab;
                }
            }
        }

        /// <summary>
        /// Renumbers headers in place and returns the same list for use as DataContext, skipping
        /// the last item, "+". Any header containing "Document" becomes "Document n", where n is
        /// its 1-based position; after closing the first of three documents, the remaining two read
        /// Document 1 and Document 2. Other headers are kept.
        /// </summary>
        private List<TabItem> CorrectTabHeaders(List<TabItem> tabItemList)
        {
            for (int index = 0; index < tabItemList.Count - 1; ++index)
            {
                if (!tabItemList[index].Header.ToString().ToCharArray().LastOrDefault().Equals(index + 1))
                {
                    TabItem tabItem = tabItemList[index];

                    if (tabItem.Header.ToString().Contains("Document"))
                        tabItemList[index].Header = (object)("Document " + (index + 1).ToString());
                }
            }

            return tabItemList;
        }

        /// <summary>
        /// Puts back each quick-access button that is not loaded, treating IsLoaded as the sign
        /// that a button is no longer on the toolbar. Errors are shown with the full exception
        /// text.
        /// </summary>
        private void RestoreQATRibbonButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!this.AppCmdNewQAT.IsLoaded)
                    this.RibbonWPF.QuickAccessToolBar.Items.Add((object)this.AppCmdNewQAT);
                if (!this.AppCmdOpenQAT.IsLoaded)
                    this.RibbonWPF.QuickAccessToolBar.Items.Add((object)this.AppCmdOpenQAT);
                if (!this.AppCmdSaveAsQAT.IsLoaded)
                    this.RibbonWPF.QuickAccessToolBar.Items.Add((object)this.AppCmdSaveAsQAT);
                if (this.AppCmdCloseQAT.IsLoaded)
                    return;

                this.RibbonWPF.QuickAccessToolBar.Items.Add((object)this.AppCmdCloseQAT);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unexpected error:" + Environment.NewLine + Environment.NewLine + ex.ToString());
            }
        }

        /// <summary>
        /// Writes each quick-access button's IsLoaded state into its matching _Visible setting and
        /// saves the settings. Shutdown sits outside the try, so the application exits even if
        /// saving fails.
        /// </summary>
        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MainWindow mainWindow = this;

                if (!mainWindow.AppCmdNewQAT.IsLoaded)
                    Properties.Settings.Default.AppCmdNewQAT_Visible = false;
                else if (mainWindow.AppCmdNewQAT.IsLoaded)
                    Properties.Settings.Default.AppCmdNewQAT_Visible = true;

                if (!mainWindow.AppCmdOpenQAT.IsLoaded)
                    Properties.Settings.Default.AppCmdOpenQAT_Visible = false;
                else if (mainWindow.AppCmdOpenQAT.IsLoaded)
                    Properties.Settings.Default.AppCmdOpenQAT_Visible = true;

                if (!mainWindow.AppCmdSaveAsQAT.IsLoaded)
                    Properties.Settings.Default.AppCmdSaveAsQAT_Visible = false;
                else if (mainWindow.AppCmdSaveAsQAT.IsLoaded)
                    Properties.Settings.Default.AppCmdSaveAsQAT_Visible = true;

                if (!mainWindow.AppCmdCloseQAT.IsLoaded)
                    Properties.Settings.Default.AppCmdCloseQAT_Visible = false;
                else if (mainWindow.AppCmdCloseQAT.IsLoaded)
                    Properties.Settings.Default.AppCmdCloseQAT_Visible = true;

                Properties.Settings.Default.Save();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            Application.Current.Shutdown();
        }

        /// <summary>
        /// Startup counterpart of Exit_Click: removes each quick-access button whose saved setting
        /// is false and leaves the others in place.
        /// </summary>
        private void App_Loaded()
        {
            try
            {
                if (!Properties.Settings.Default.AppCmdNewQAT_Visible)
                    this.RibbonWPF.QuickAccessToolBar.Items.Remove((object)this.AppCmdNewQAT);
                if (!Properties.Settings.Default.AppCmdOpenQAT_Visible)
                    this.RibbonWPF.QuickAccessToolBar.Items.Remove((object)this.AppCmdOpenQAT);
                if (!Properties.Settings.Default.AppCmdSaveAsQAT_Visible)
                    this.RibbonWPF.QuickAccessToolBar.Items.Remove((object)this.AppCmdSaveAsQAT);
                if (Properties.Settings.Default.AppCmdCloseQAT_Visible)
                    return;

                this.RibbonWPF.QuickAccessToolBar.Items.Remove((object)this.AppCmdCloseQAT);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Ribbon command for a new document; it routes through the same path as the "+" tab.
        /// </summary>
        private void Add_TabItem(object sender, RoutedEventArgs e)
        {
            this.tabAdd_MouseLeftButtonUp(sender, null);
        }

        private void BackgroundGreenRibbonButton_Click(object sender, RoutedEventArgs e)
        {
            // RGB 120, 190, 96 gives a mid green; the white button uses 255 for all three
            // channels.
            this.RibbonWPF.Background = new SolidColorBrush(Color.FromRgb(120, 190, 96));
        }

        private void BackgroundWhiteRibbonButton_Click(object sender, RoutedEventArgs e)
        {
            this.RibbonWPF.Background = new SolidColorBrush(Color.FromRgb(byte.MaxValue, byte.MaxValue, byte.MaxValue));
        }

        private void Open_Click(object sender, RoutedEventArgs e)
        {
            // Add_TabItem sets this.tab and activeRTBox to the new tab, so the file loads into a
            // fresh document and the tab's header becomes whatever OpenFileDlg returns.
            Add_TabItem(sender, null);
            this.tab.Header = (object)this.io.OpenFileDlg(this.activeRTBox);
        }

        private void SaveAs_Click(object sender, RoutedEventArgs e)
        {
            // Saves the RichTextBox that a click, tab creation or any change of the selected tab
            // made active last.
            this.io.SaveAsFileDlg(this.activeRTBox);
        }

        private void LoadUCRibbonButton_Click(object sender, RoutedEventArgs e)
        {
            // Same detach, add, reattach and select sequence as tabAdd_MouseLeftButtonUp, but for
            // a user-control tab.
            this.tabDynamic.DataContext = (object)null;

            TabItem tabItem = this.AddTabItemUC();

            this.tabDynamic.DataContext = (object)this.CorrectTabHeaders(this._tabItems);
            this.tabDynamic.SelectedItem = (object)tabItem;
        }

        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            this.App_Loaded();
        }
    }
}
