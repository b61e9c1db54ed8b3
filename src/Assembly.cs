/*
 * Two checks on the running process: whether any loaded assembly's full name starts with a given
 * prefix, and whether the base directory path contains one of three case-sensitive folder names.
 */
using Microsoft.Win32;
using System;
using System.Linq;

namespace Teltano.Utils
{
    public static class Assembly
    {
        internal static bool IsAssemblyLoaded(string assemblyName)
        {
            if (!AppDomain.CurrentDomain.GetAssemblies()
            .Any(x => x.FullName.StartsWith(assemblyName)))
            {
                return false;
            }
            return true;
        }
        public static bool IsAgroCAD()
        {

            string baseDir = AppDomain.CurrentDomain.BaseDirectory;

            if (baseDir.Contains("Civil 3D") || baseDir.Contains("AutoCAD") || baseDir.Contains("Autodesk"))
                return true;

            return false;

        }
    }
}
