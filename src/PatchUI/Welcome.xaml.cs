/*
 * Starts the patch flow by checking that PatchUI.xml and patch.xml exist beside the executable and
 * filling its texts from them. It moves on to the Perform window when Next is pressed, or straight
 * away in silent mode. If either file is missing, it skips to the result window with code 1.
 * Closing asks for confirmation, and a Details button opens DetailInfo modally only when patch.xml
 * has detail text.
 */
using System;
using System.IO;
using System.Windows;
using System.ComponentModel;
using System.Windows.Input;

namespace PatchUI
{
    /// <summary>
    /// Interaction logic for Welcome.xaml
    /// </summary>
    public partial class Welcome : Window
    {
        MuiStringTable muiStrTab;

        /// <summary>
        /// Hides this window instead of closing it, so the confirmation in Window_Closing is not
        /// shown.
        /// </summary>
        private void nextPage()
        {
            Perform wndPerformPatch = new Perform();
            wndPerformPatch.Show();
            this.Hide();
        }

        /// <summary>
        /// Goes straight to the result window with the given code, skipping Perform.
        /// </summary>
        private void errorPage(int nErrorCode)
        {
            Result wndResult = new Result();
            wndResult.showResult(nErrorCode);
            this.Hide();
        }

        public Welcome()
        {
            InitializeComponent();
            muiStrTab = new MuiStringTable();

            RoutedCommand languageSwitch = new RoutedCommand();
            languageSwitch.InputGestures.Add(new KeyGesture(Key.F8, ModifierKeys.Control));
            CommandBindings.Add(new CommandBinding(languageSwitch, language_switch_handler));
        }

        private void language_switch_handler(object sender, ExecutedRoutedEventArgs e)
        {
            if (muiStrTab.switchLanguage())
            {
                UI_Refresh();
            }
        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            nextPage();
        }

        private void btnExit_Click(object sender, RoutedEventArgs e)
        {
            string strCaption, strMessage;

            strCaption = muiStrTab.getMuiString(muiStrTab.strCurrentDir + "PatchUI.xml", "", "ExitConfirmTitle");
            strMessage = muiStrTab.getMuiString(muiStrTab.strCurrentDir + "PatchUI.xml", "", "ExitConfirm");
            // A Yes ends the process directly with code 0, which bypasses Window_Closing so the
            // question is asked only once.
            if (MessageBox.Show(strMessage, strCaption, System.Windows.MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                Environment.Exit(0);
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            string strCaption, strMessage;

            strCaption = muiStrTab.getMuiString(muiStrTab.strCurrentDir + "PatchUI.xml", "", "ExitConfirmTitle");
            strMessage = muiStrTab.getMuiString(muiStrTab.strCurrentDir + "PatchUI.xml", "", "ExitConfirm");

            // Any answer other than Yes keeps the window open; Yes lets the close go ahead.
            if (MessageBox.Show(strMessage, strCaption, System.Windows.MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
            {
                e.Cancel = true;
            }
        }

        private void UI_Refresh()
        {
            string strMessage;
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

            this.Title = muiStrTab.getMuiString(muiStrTab.strCurrentDir + "PatchUI.xml", "", "Title");

            strMessage = muiStrTab.getMuiString(muiStrTab.strCurrentDir + "PatchUI.xml", "", "WelcomeSubject");
            // Replaces {$PatchSubject} in the template with the subject from patch.xml; text
            // without the placeholder stays unchanged.
            strMessage = strMessage.Replace("{$PatchSubject}", muiStrTab.getMuiString(muiStrTab.strCurrentDir + "patch.xml", "", "PatchSubject"));
            labSubject.Content = strMessage;
            labSubject.FontSize = dSubjectFontSize;

            strMessage = muiStrTab.getMuiString(muiStrTab.strCurrentDir + "PatchUI.xml", "", "WelcomeMainText");
            strMessage = strMessage.Replace("{$PatchSubject}", muiStrTab.getMuiString(muiStrTab.strCurrentDir + "patch.xml", "", "PatchSubject"));
            strMessage = strMessage.Replace("{$PatchDesc}", muiStrTab.getMuiString(muiStrTab.strCurrentDir + "patch.xml", "", "PatchDesc"));
            labMainText.Text = strMessage;
            labMainText.FontSize = dTextFontSize;

            btnNext.Content = muiStrTab.getMuiString(muiStrTab.strCurrentDir + "PatchUI.xml", "", "Next");
            btnExit.Content = muiStrTab.getMuiString(muiStrTab.strCurrentDir + "PatchUI.xml", "", "Close");
            btnDetail.Content = muiStrTab.getMuiString(muiStrTab.strCurrentDir + "PatchUI.xml", "", "Detail");

            // The Details button is shown and enabled only when PatchDetail is non-empty for the
            // current culture or en-US.
            strMessage = muiStrTab.getMuiString(muiStrTab.strCurrentDir + "patch.xml", "", "PatchDetail");
            if (strMessage.Length > 0)
            {
                btnDetail.Visibility = Visibility.Visible;
                btnDetail.IsEnabled = true;
            }
            else
            {
                btnDetail.Visibility = Visibility.Hidden;
                btnDetail.IsEnabled = false;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            string strWndDef;
            string strPatchDef;

            strWndDef = muiStrTab.strCurrentDir + "PatchUI.xml";
            strPatchDef = muiStrTab.strCurrentDir + "patch.xml";
            // Both files must exist before any text is loaded; otherwise result code 1 is reported
            // and UI_Refresh never runs.
            if (!File.Exists(strWndDef) || !File.Exists(strPatchDef))
            {
                errorPage(1);
                return;
            }

            UI_Refresh();

            MyGlobalVar myGlobalVar = new MyGlobalVar();
            // Silent mode does not wait for Next, so the patch starts without any user input.
            if(myGlobalVar.bSilentMode)
            {
                nextPage();
            }

        }

        private void btnDetail_Click(object sender, RoutedEventArgs e)
        {
            DetailInfo wndDetailInfo = new DetailInfo();
            // ShowDialog blocks this window until the details window is closed.
            wndDetailInfo.ShowDialog();
        }

        private void Window_Initialized(object sender, EventArgs e)
        {
            // Topmost is set here and cleared once the content is rendered, so the window first
            // appears above other windows but can then be covered normally.
            this.Topmost = true;
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            this.Topmost = false;
        }
    }
}
