/*
 * Wraps a native 3D player from priberix3dsharp.dll behind one handle. The constructor turns two
 * managed callbacks into function pointers and creates the player on the given window with the
 * application's startup folder. Do sends a command string and returns the string reply, and
 * Shutdown or the finalizer destroys the player. Static helpers convert doubles to and from
 * invariant-culture text.
 */
using System;
using System.Globalization;

using System.Windows.Forms;

using System.Runtime.InteropServices;

namespace JallaLin
{
    sealed class Priberix3DPlayer
    {
        public delegate void ProcessFireTell(IntPtr wnd, string args);
        public delegate string RequestOwnerPassowrd();

        #region Interop

        [DllImport("priberix3dsharp.dll")]
        public static extern IntPtr CreatePriberixPlayer(IntPtr hWnd, IntPtr ftcb, IntPtr qpcb, string path);
        [DllImport("priberix3dsharp.dll")]
        public static extern void DestroyPriberixPlayer(IntPtr wnd);
        [DllImport("priberix3dsharp.dll")]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string PriberixPlayerDo(IntPtr wnd, string args);

        #endregion

        private IntPtr player;
        /// <summary>
        /// The delegates are kept in fields so they stay reachable, and are not collected, while
        /// the native player holds their function pointers.
        /// </summary>
        private readonly ProcessFireTell processFireTellDelegate;
        private readonly IntPtr processFireTellPtr;
        private readonly RequestOwnerPassowrd requestOwnerPasswordDelegate;
        private readonly IntPtr requestOwnerPasswordPtr;

        public Priberix3DPlayer(IntPtr wnd, ProcessFireTell processFireTell, RequestOwnerPassowrd requestOwnerPassword)
        {
            processFireTellDelegate = processFireTell;
            processFireTellPtr = Marshal.GetFunctionPointerForDelegate(processFireTellDelegate);

            requestOwnerPasswordDelegate = requestOwnerPassword;
            requestOwnerPasswordPtr = Marshal.GetFunctionPointerForDelegate(requestOwnerPasswordDelegate);

            player = CreatePriberixPlayer(wnd, processFireTellPtr, requestOwnerPasswordPtr, Application.StartupPath);
        }

        ~Priberix3DPlayer()
        {
            DestroyPriberixPlayer(player);
        }

        public void Shutdown()
        {
            // Zeroing the handle makes a second Shutdown call do nothing.
            if (player != IntPtr.Zero)
            {
                DestroyPriberixPlayer(player);
                player = IntPtr.Zero;
            }
        }

        public string Do(string args)
        {
            return PriberixPlayerDo(player, args);
        }

        public static double StringToDouble(string str)
        {
            return Double.Parse(str, CultureInfo.InvariantCulture);
        }

        public static string DoubleToString(double value)
        {
            // The round-trip format with the invariant culture gives text that StringToDouble
            // parses back to the same value, e.g. 1.5 becomes "1.5" even where the locale uses a
            // decimal comma.
            return value.ToString("R", CultureInfo.InvariantCulture);
        }
    }
}
