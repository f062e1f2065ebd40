// A plain stand-in for the Win32 window API of Windows (GetWindowLong, SetWindowLong,
// SetWindowPos), which can't be had here. It keeps each window's extended style in memory, answers
// with the control's own extended style until one is set, and lets SetWindowPos report success.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace Win32Ex
{
    public static class WindowAPI
    {
        public const int GWL_EXSTYLE = -20;
        public const int SWP_NOSIZE = 0x0001;
        public const int SWP_NOMOVE = 0x0002;
        public const int SWP_FRAMECHANGED = 0x0020;

        private static readonly Dictionary<Tuple<IntPtr, int>, int> _longs = new Dictionary<Tuple<IntPtr, int>, int>();

        public static int GetWindowLong(IntPtr hWnd, int nIndex)
        {
            if (_longs.TryGetValue(Tuple.Create(hWnd, nIndex), out int value) || nIndex != GWL_EXSTYLE)
                return value;
            // As Windows does, a window keeps the extended style it was created with: the one its
            // control's CreateParams give.
            Control control = Control.FromHandle(hWnd);
            if (control == null)
                return 0;
            PropertyInfo createParams = typeof(Control).GetProperty("CreateParams", BindingFlags.Instance | BindingFlags.NonPublic);
            return ((CreateParams)createParams.GetValue(control, null)).ExStyle;
        }

        /// <summary>
        /// Returns the value it replaces, as Windows does.
        /// </summary>
        public static int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong)
        {
            int old = GetWindowLong(hWnd, nIndex);
            _longs[Tuple.Create(hWnd, nIndex)] = dwNewLong;
            return old;
        }

        public static bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, int uFlags)
        {
            return true;
        }
    }
}
