// A plain stand-in for the patch program that Perform runs (amd64\Patch.exe or x86\Patch.exe).
// It patches nothing: it writes one line into a Logs folder beside itself and exits with the
// whole number in the environment variable PATCH_EXIT_CODE (0 when it is unset).
using System;
using System.IO;

namespace Patch
{
    class Program
    {
        static int Main(string[] args)
        {
            int nResCode = 0;
            string strExitCode = Environment.GetEnvironmentVariable("PATCH_EXIT_CODE");
            if (!string.IsNullOrEmpty(strExitCode))
            {
                nResCode = Convert.ToInt32(strExitCode);
            }

            string strLogDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs");
            Directory.CreateDirectory(strLogDir);
            File.AppendAllText(Path.Combine(strLogDir, "Patch.log"), string.Format("{0:s} stand-in patch, nothing patched, exit code {1}{2}", DateTime.Now, nResCode, Environment.NewLine));

            return nResCode;
        }
    }
}
