/*
 * Shows the patch's subject and detail text in a window whose title and button come from
 * PatchUI.xml. The texts are filled on load and again whenever Ctrl+F8 moves to the next language.
 * The window has its own MuiStringTable, so a language chosen here starts from the system UI
 * culture and does not carry over to other windows.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace PatchUI
{
    /// <summary>
    /// Interaction logic for DetailInfo.xaml
    /// </summary>
    public partial class DetailInfo : Window
    {
        /// <summary>
        /// Holds this window's current language and the executable's directory, and is created in
        /// the constructor before any handler can read it.
        /// </summary>
        MuiStringTable muiStrTab;

        public DetailInfo()
        {
            InitializeComponent();
            muiStrTab = new MuiStringTable();

            RoutedCommand languageSwitch = new RoutedCommand();
            languageSwitch.InputGestures.Add(new KeyGesture(Key.F8, ModifierKeys.Control));
            // The gesture is attached to a window-level command binding, so Ctrl+F8 is handled
            // wherever focus sits inside the window.
            CommandBindings.Add(new CommandBinding(languageSwitch, language_switch_handler));
        }

        private void language_switch_handler(object sender, ExecutedRoutedEventArgs e)
        {
            // switchLanguage returns false when the system culture is not in its list, and then
            // the text stays as it is.
            if (muiStrTab.switchLanguage())
            {
                UI_Refresh();
            }
        }

        private void UI_Refresh()
        {
            double dSubjectFontSize;
            double dTextFontSize;

            try
            {
                dSubjectFontSize = Convert.ToDouble(muiStrTab.getMuiString(muiStrTab.strCurrentDir + "PatchUI.xml", "", "SubjectFontSize"));
                dTextFontSize = Convert.ToDouble(muiStrTab.getMuiString(muiStrTab.strCurrentDir + "PatchUI.xml", "", "MainTextFontSize"));
            }
            catch
            {
                dSubjectFontSize = 24;
                dTextFontSize = 16;
            }

            this.Title = muiStrTab.getMuiString(muiStrTab.strCurrentDir + "PatchUI.xml", "", "DetailWndTitle");
            btnExit.Content = muiStrTab.getMuiString(muiStrTab.strCurrentDir + "PatchUI.xml", "", "Close");

            // The subject and detail text are read from patch.xml, while the title and button text
            // come from PatchUI.xml.
            labSubject.Content = muiStrTab.getMuiString(muiStrTab.strCurrentDir + "patch.xml", "", "PatchSubject");
            labSubject.FontSize = dSubjectFontSize;
            txtMain.Text = muiStrTab.getMuiString(muiStrTab.strCurrentDir + "patch.xml", "", "PatchDetail");
            txtMain.FontSize = dTextFontSize;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            UI_Refresh();
        }

        private void btnExit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
