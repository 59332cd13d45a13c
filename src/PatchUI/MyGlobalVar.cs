using System;

namespace PatchUI
{
    public class MyGlobalVar
    {
        public bool bSlientMode = false;

        public MyGlobalVar()
        {
            string[] nArgsArray = Environment.GetCommandLineArgs();
            foreach (string strArg in nArgsArray)
            {
                if (strArg == "/S" || strArg == "/s")
                {
                    bSlientMode = true;
                }
            }
        }
    }

}
