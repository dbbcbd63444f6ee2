using System;
using System.Runtime.InteropServices;

namespace NeedfulThings
{
    /// <summary>
    /// Small helpers shared by all parts: raising events and a few Windows calls.
    /// </summary>
    public static class Functions
    {
        private const uint SC_CLOSE = 0xF060;
        private const uint MF_BYCOMMAND = 0x0000;
        private const uint MF_GRAYED = 0x0001;
        private const int TVIF_STATE = 0x0008;
        private const int TVIS_STATEIMAGEMASK = 0xF000;
        private const int TVM_SETITEMW = 0x1100 + 63;

        [StructLayout(LayoutKind.Sequential)]
        private struct TVITEM
        {
            public int mask;
            public IntPtr hItem;
            public int state;
            public int stateMask;
            public IntPtr pszText;
            public int cchTextMax;
            public int iImage;
            public int iSelectedImage;
            public int cChildren;
            public IntPtr lParam;
        }

        [DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport("user32.dll")]
        private static extern bool EnableMenuItem(IntPtr hMenu, uint uIDEnableItem, uint uEnable);

        [DllImport("user32.dll", EntryPoint = "SendMessageW")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, ref TVITEM lParam);

        /// <summary>
        /// Raises the event with the arguments as sender; the handlers cast the sender to object[].
        /// </summary>
        public static void RaiseEvent(EventHandler param_EventHandler, params object[] param_Args)
        {
            if (param_EventHandler != null)
                param_EventHandler(param_Args, null);
        }

        /// <summary>
        /// Plays the tones one after another.
        /// </summary>
        public static void Beep(int[] param_Frequenzen, int[] param_Dauer)
        {
            for (int i = 0; i < param_Frequenzen.Length && i < param_Dauer.Length; i++)
                Console.Beep(param_Frequenzen[i], param_Dauer[i]);
        }

        /// <summary>
        /// Enables the close item of the window's system menu.
        /// </summary>
        public static void EnableXButton(IntPtr param_Handle)
        {
            SetCloseItem(param_Handle, MF_BYCOMMAND);
        }

        /// <summary>
        /// Disables the close item of the window's system menu.
        /// </summary>
        public static void DisableXButton(IntPtr param_Handle)
        {
            SetCloseItem(param_Handle, MF_BYCOMMAND | MF_GRAYED);
        }

        private static void SetCloseItem(IntPtr param_Handle, uint param_Flags)
        {
            try
            {
                EnableMenuItem(GetSystemMenu(param_Handle, false), SC_CLOSE, param_Flags);
            }
            catch (DllNotFoundException) { }
            catch (EntryPointNotFoundException) { }
        }

        /// <summary>
        /// Removes the check box of one node of a tree view with check boxes.
        /// </summary>
        public static void RemoveCheckBoxFromTreeNode(IntPtr param_TreeViewHandle, IntPtr param_TreeNodeHandle)
        {
            TVITEM l_Item = new TVITEM();
            l_Item.mask = TVIF_STATE;
            l_Item.hItem = param_TreeNodeHandle;
            l_Item.stateMask = TVIS_STATEIMAGEMASK;
            l_Item.state = 0;
            try
            {
                SendMessage(param_TreeViewHandle, TVM_SETITEMW, IntPtr.Zero, ref l_Item);
            }
            catch (DllNotFoundException) { }
            catch (EntryPointNotFoundException) { }
        }

        /// <summary>
        /// Power management of the system.
        /// </summary>
        public static class PowerSaving
        {
            private const uint ES_CONTINUOUS = 0x80000000;

            [DllImport("kernel32.dll")]
            private static extern uint SetThreadExecutionState(uint esFlags);

            /// <summary>
            /// Lets the system go to sleep and switch off the display again.
            /// </summary>
            public static void EnablePowerDown()
            {
                try
                {
                    SetThreadExecutionState(ES_CONTINUOUS);
                }
                catch (DllNotFoundException) { }
                catch (EntryPointNotFoundException) { }
            }
        }
    }
}
