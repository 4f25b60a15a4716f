// Stands in for DevExpress.Data.ShellHelper (DevExpress, not served on NuGet): the Start menu
// shortcut of the running program, through the Windows Script Host's shell object. It does not set
// the shortcut's application id (DevExpress stores it for toast notifications).

using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace DevExpress.Data
{
    public static class ShellHelper
    {
        /// <summary>
        /// Makes "&lt;name&gt;.lnk" to the running program in the user's Start menu programs folder.
        /// False when it exists already or cannot be made (no shell object, as off Windows).
        /// </summary>
        public static bool TryCreateShortcut(string applicationId, string name, string iconPath = null)
        {
            var shortcutPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Programs), name + ".lnk");
            var shellType = Type.GetTypeFromProgID("WScript.Shell");
            if (File.Exists(shortcutPath) || shellType == null)
            {
                return false;
            }

            try
            {
                var shell = Activator.CreateInstance(shellType);
                var shortcut = shellType.InvokeMember("CreateShortcut", BindingFlags.InvokeMethod, null, shell, new object[] { shortcutPath });
                var shortcutType = shortcut.GetType();

                shortcutType.InvokeMember("TargetPath", BindingFlags.SetProperty, null, shortcut, new object[] { Process.GetCurrentProcess().MainModule.FileName });
                if (iconPath != null)
                {
                    shortcutType.InvokeMember("IconLocation", BindingFlags.SetProperty, null, shortcut, new object[] { iconPath });
                }

                shortcutType.InvokeMember("Save", BindingFlags.InvokeMethod, null, shortcut, null);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
