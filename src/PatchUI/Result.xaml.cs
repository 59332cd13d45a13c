/*
 * Shows success or failure for a result code, then ends the process with that code as its exit
 * code. The code is split in two: the low 16 bits decide between the success and failure texts,
 * and the high part selects an optional extra message from patch.xml. Closing the window, pressing
 * Close, or loading in silent mode all go through exitProg. exitProg removes the Logs folders
 * beside both Patch.exe builds before exiting.
 */
using System;
using System.Windows;
using System.IO;
using System.Windows.Input;

namespace PatchUI
{
    /// <summary>
    /// Interaction logic for Result.xaml
    /// </summary>
    public partial class Result : Window
    {
        /// <summary>
        /// Result code set by showResult, read by UI_Refresh, and passed on as the process exit
        /// code.
        /// </summary>
        int nRes;
        MuiStringTable muiStrTab;

        /// <summary>
        /// Deletes amd64\Logs and x86\Logs with their contents, ignores any failure, then exits the
        /// process with nRes and does not return.
        /// </summary>
        private void exitProg()
        {
            string strLogDir = muiStrTab.strCurrentDir + "amd64\\Logs";
            if (Directory.Exists(strLogDir))
            {
                try
                {
                    Directory.Delete(strLogDir,true);
                }
                catch
                {

                }
            }
            strLogDir = muiStrTab.strCurrentDir + "x86\\Logs";
            if (Directory.Exists(strLogDir))
            {
                try
                {
                    Directory.Delete(strLogDir, true);
                }
                catch
                {

                }
            }
            Environment.Exit(nRes);
        }

        public Result()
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

        private void UI_Refresh()
        {
            // For example, nRes 0x00030005 gives nErr 5 and nMsg 3, so the failure branch runs and
            // looks up MsgFail/Msg_3. Codes 1, 2 and 3 from the other windows have nMsg 0.
            int nErr = nRes & 0xFFFF;
            int nMsg = ((nRes - nErr) >> 16);
            
            string strErrMsgTag;
            string strMsg;
            // Formats the whole code in hex without padding, e.g. 0x30005, to replace {$ErrCode}
            // in the failure text.
            string strErrCode = string.Format("0x{0:X}",nRes);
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
            btnNext.Content = muiStrTab.getMuiString(muiStrTab.strCurrentDir + "PatchUI.xml", "", "Next");
            btnExit.Content = muiStrTab.getMuiString(muiStrTab.strCurrentDir + "PatchUI.xml", "", "Close");
            
            // Any nonzero low half counts as failure, whatever the high half holds.
            if (nErr != 0)
            {
                labSubject.Content = muiStrTab.getMuiString(muiStrTab.strCurrentDir + "PatchUI.xml", "", "ResultSubjectFail");
                labSubject.FontSize = dSubjectFontSize;

                strMsg=muiStrTab.getMuiString(muiStrTab.strCurrentDir + "PatchUI.xml", "", "ResultFail");
                strMsg = strMsg.Replace("{$ErrCode}", strErrCode);
                labMainText.Text = strMsg;
                labMainText.FontSize = dTextFontSize;
                
                strErrMsgTag = string.Format("Msg_{0}",nMsg);
                // Looks for a message specific to nMsg first, then the general MsgFail/Msg; if
                // both are empty, the extra text box is hidden.
                strMsg = muiStrTab.getMuiString(muiStrTab.strCurrentDir + "patch.xml", "", "MsgFail/" + strErrMsgTag);
                if (strMsg.Length<1)
                    strMsg = muiStrTab.getMuiString(muiStrTab.strCurrentDir + "patch.xml", "", "MsgFail/Msg");

                if (strMsg.Length > 0)
                {
                    txtMainText.Text = strMsg;
                    txtMainText.FontSize = dTextFontSize;
                    txtMainText.Visibility = Visibility.Visible;
                }
                else
                {
                    txtMainText.Text = "";
                    txtMainText.Visibility = Visibility.Hidden;
                }

            }
            else
            {
                labSubject.Content = muiStrTab.getMuiString(muiStrTab.strCurrentDir + "PatchUI.xml", "", "ResultSubjectSuccess");
                labSubject.FontSize = dSubjectFontSize;

                strMsg = muiStrTab.getMuiString(muiStrTab.strCurrentDir + "PatchUI.xml", "", "ResultSuccess");
                labMainText.Text = strMsg;
                labMainText.FontSize = dTextFontSize;

                strErrMsgTag = string.Format("Msg_{0}", nMsg);
                // Success uses the same two-step lookup, under MsgSuccess.
                strMsg = muiStrTab.getMuiString(muiStrTab.strCurrentDir + "patch.xml", "", "MsgSuccess/" + strErrMsgTag);
                if (strMsg.Length < 1)
                    strMsg = muiStrTab.getMuiString(muiStrTab.strCurrentDir + "patch.xml", "", "MsgSuccess/Msg");

                if (strMsg.Length > 0)
                {
                    txtMainText.Text = strMsg;
                    txtMainText.FontSize = dTextFontSize;
                    txtMainText.Visibility = Visibility.Visible;
                }
                else
                {
                    txtMainText.Text = "";
                    txtMainText.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// nRes must be set before UI_Refresh reads it, and the texts are filled before Show so the
        /// window never appears blank.
        /// </summary>
        public void showResult(int nResCode)
        {
            nRes = nResCode;
            UI_Refresh();
            Show();
        }

        /// <summary>
        /// Closing this window in any way ends the whole program, since the earlier windows were
        /// only hidden.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            exitProg();
        }

        private void btnExit_Click(object sender, RoutedEventArgs e)
        {
            exitProg();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Sets the title and button text again, though showResult already set them; in silent
            // mode the window exits right after loading, with the result code.
            this.Title = muiStrTab.getMuiString(muiStrTab.strCurrentDir + "PatchUI.xml", "", "Title");
            btnNext.Content = muiStrTab.getMuiString(muiStrTab.strCurrentDir + "PatchUI.xml", "", "Next");
            btnExit.Content = muiStrTab.getMuiString(muiStrTab.strCurrentDir + "PatchUI.xml", "", "Close");
            MyGlobalVar myGlobalVar = new MyGlobalVar();
            if (myGlobalVar.bSilentMode)
            {
                exitProg();
            }
        }
    }
}
