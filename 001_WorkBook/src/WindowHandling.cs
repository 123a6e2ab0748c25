/*
 * Hides or shows a top-level window found by its exact title, using the user32 FindWindow and
 * ShowWindow calls. If no window has that title, nothing happens.
 */
using System;
using System.Runtime.InteropServices; 

namespace WorkBook
{
    public class WindowHandling
    {
        [DllImport("user32.dll", EntryPoint = "FindWindow")]
        private static extern IntPtr FindWindow(String className, String windowName);

        [DllImport("user32.dll", EntryPoint = "ShowWindow")]
        private static extern bool ShowWindow(IntPtr windowhandle, Int32 showornot);

        public static void SetWindowVisibility(bool visible, string title)
        {
            // The window is looked up again for the ShowWindow call, so the handle comes from a
            // second search.
            if (FindWindow(null, title) != IntPtr.Zero)
            {
                if (!visible)
                    ShowWindow(FindWindow(null, title), 0); // 0 = hide
                else
                    ShowWindow(FindWindow(null, title), 1); // 1 = show
            }
        }
    }
}
