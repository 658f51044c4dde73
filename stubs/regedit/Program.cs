// Stand-in for Windows' regedit.exe, for running off Windows (Mono keeps its registry in files).
// It serves the one call that RegistryManager.ExportKey makes: "regedit /e FILE KEY" writes the
// values of KEY, read through Microsoft.Win32.Registry, to FILE as .reg text.
using System;
using System.IO;
using System.Text;
using Microsoft.Win32;

namespace RegEditStub
{
    public static class Program
    {
        private const string currentUser = "HKEY_CURRENT_USER\\";

        public static int Main(string[] args)
        {
            if (args.Length != 3 || !args[0].Equals("/e", StringComparison.OrdinalIgnoreCase)
                || !args[2].StartsWith(currentUser, StringComparison.OrdinalIgnoreCase))
            {
                Console.Error.WriteLine("usage: regedit /e FILE HKEY_CURRENT_USER\\KEY");
                return 2;
            }

            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(args[2].Substring(currentUser.Length)))
            {
                if (key == null)
                {
                    Console.Error.WriteLine("regedit: no such key: " + args[2]);
                    return 1;
                }

                StringBuilder reg = new StringBuilder("Windows Registry Editor Version 5.00\r\n\r\n");
                reg.Append("[" + args[2] + "]\r\n");
                // Only this key's own values are written, and every kind but DWORD goes out as
                // quoted text; regedit's /e export also writes each subkey, and gives binary and
                // multi-string values in hex form.
                foreach (string name in key.GetValueNames())
                {
                    reg.Append(name.Length == 0 ? "@" : Quote(name)).Append('=');
                    object value = key.GetValue(name);
                    if (key.GetValueKind(name) == RegistryValueKind.DWord)
                    {
                        reg.Append("dword:").Append(((int)value).ToString("x8"));
                    }
                    else
                    {
                        reg.Append(Quote(Convert.ToString(value)));
                    }
                    reg.Append("\r\n");
                }
                File.WriteAllText(args[1], reg.ToString(), Encoding.Unicode);
            }
            return 0;
        }

        private static string Quote(string text)
        {
            return "\"" + text.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
        }
    }
}
