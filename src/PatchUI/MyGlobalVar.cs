/*
 * Turns on silent mode when any command-line argument is exactly /S or /s, checked once when an
 * instance is created.
 */
using System;

namespace PatchUI
{
    public class MyGlobalVar
    {
        public bool bSilentMode = false;

        public MyGlobalVar()
        {
            string[] strArgsArray = Environment.GetCommandLineArgs();
            foreach (string strArg in strArgsArray)
            {
                if (strArg == "/S" || strArg == "/s")
                {
                    bSilentMode = true;
                }
            }
        }
    }

}
