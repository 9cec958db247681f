using System;
using System.Runtime.InteropServices;

namespace OpenDRIVE_UI
{
    /// <summary>
    /// Sets the process's DPI awareness through SHCore.dll (Windows 8.1 and later); where that
    /// library does not exist the call does nothing.
    /// </summary>
    internal static class DPIAwareness
    {
        public enum _Process_DPI_Awareness
        {
            Process_DPI_Unaware = 0,
            Process_System_DPI_Aware = 1,
            Process_Per_Monitor_DPI_Aware = 2
        }

        [DllImport("SHCore.dll", EntryPoint = "SetProcessDpiAwareness")]
        private static extern int NativeSetProcessDpiAwareness(_Process_DPI_Awareness value);

        public static void SetProcessDpiAwareness(_Process_DPI_Awareness value)
        {
            try
            {
                NativeSetProcessDpiAwareness(value);
            }
            catch (DllNotFoundException)
            {
            }
            catch (EntryPointNotFoundException)
            {
            }
        }
    }
}
