/*
 * Runs the patch executable, waits for it, and then hands its exit code to the result window. On
 * load it picks amd64\Patch.exe on a 64-bit OS when that file exists, otherwise x86\Patch.exe,
 * starts it, and polls once a second until it exits. A missing file gives result 2 and a failed
 * start gives result 3. The user cannot close the window, and it is only hidden when the result
 * appears.
 */
using System;
using System.Windows;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Input;
using System.Windows.Forms;

namespace PatchUI
{
    /// <summary>
    /// perform.xaml 的交互逻辑
    /// </summary>
    public partial class Perform : Window
    {
        MuiStringTable muiStrTab;
        /// <summary>
        /// A Windows Forms timer raises Tick on the UI thread, so the handler can create the result
        /// window directly.
        /// </summary>
        Timer timer;
        /// <summary>
        /// Set only after a path has been chosen and just before Start, and the timer that reads it
        /// is created only after a successful start.
        /// </summary>
        Process procExecute;

        public Perform()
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
        
        void timer_Tick(object sender, EventArgs e)
        {
            if (procExecute.HasExited)
            {
                // Disabling the timer first stops a later tick from opening a second result
                // window.
                timer.Enabled = false;
                nextPage(procExecute.ExitCode);
            } 
        }

        /// <summary>
        /// Hides this window instead of closing it, since Window_Closing cancels every close.
        /// </summary>
        private void nextPage(int nResCode)
        {
            Result resultWnd = new Result();
            resultWnd.showResult(nResCode);
            this.Hide();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Cancelling every close means the user cannot dismiss this window, and it goes away
            // only through Hide in nextPage.
            e.Cancel = true;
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

            this.Title = muiStrTab.getMuiString(muiStrTab.strCurrentDir + "PatchUI.xml", "", "Title");
            labSubject.Content = muiStrTab.getMuiString(muiStrTab.strCurrentDir + "PatchUI.xml", "", "PerformSubject");
            labSubject.FontSize = dSubjectFontSize;
            labMainText.Text = muiStrTab.getMuiString(muiStrTab.strCurrentDir + "PatchUI.xml", "", "PerformMainText");
            labMainText.FontSize = dTextFontSize;
            btnNext.Content = muiStrTab.getMuiString(muiStrTab.strCurrentDir + "PatchUI.xml", "", "Next");
            btnExit.Content = muiStrTab.getMuiString(muiStrTab.strCurrentDir + "PatchUI.xml", "", "Close");
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            UI_Refresh();

            string strExecFile;

            // A 64-bit OS prefers the amd64 build but falls back to x86 when it is absent, and a
            // 32-bit OS uses x86 only.
            if (Environment.Is64BitOperatingSystem)
            {
                strExecFile = muiStrTab.strCurrentDir + "amd64\\Patch.exe";
                if (!File.Exists(strExecFile))
                {
                    strExecFile = muiStrTab.strCurrentDir + "x86\\Patch.exe";
                }
            }
            else
            {
                strExecFile = muiStrTab.strCurrentDir + "x86\\Patch.exe";
            }
            // Result code 2 reports that Patch.exe was not found in the chosen folder.
            if (!File.Exists(strExecFile))
            {
                nextPage(2);
                return;
            }

            procExecute = new Process();
            procExecute.StartInfo.FileName = strExecFile;

            try
            {
                procExecute.Start();
            }
            catch
            {
                // Result code 3 reports that the process could not be started.
                nextPage(3);
                return;
            }

            timer = new Timer();
            // Polls every 1000 ms, so the result window appears up to about a second after
            // Patch.exe exits.
            timer.Interval = 1000;
            timer.Tick += new EventHandler(timer_Tick);
            timer.Enabled = true;
        }
    }
}
