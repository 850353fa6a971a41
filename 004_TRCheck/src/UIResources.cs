using System;
using System.Drawing;
using System.Drawing.Text;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using UI;

namespace TRCheck
{
    public class UIResources
    {
        [DllImport("gdi32.dll")]
        static extern IntPtr AddFontMemResourceEx(IntPtr pbFont, uint cbFont, IntPtr pdv, [In] ref uint pcFonts);

        public enum FontName
        {
            OPS3_0,
        }

        private static Font globalFont = null;
        private static ResourceManager rm = new ResourceManager("TRCheck.UIResources", Assembly.GetAssembly(typeof(UIResources)));
        private static readonly LocalResources localRes = new LocalResources();

        //Move Form when Clicking
        [DllImport("user32.dll", EntryPoint = "ReleaseCapture")]
        public static extern bool ReleaseCapture();

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern bool SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);

        public const int WM_SYSCOMMAND = 0x0112;
        public const int SC_MOVE = 0xF012;//移動用 
        public const int HTCAPTION = 0x0002;//移動用 

        private static PrivateFontCollection pfc = new PrivateFontCollection();

        /// <summary>
        /// Only OPS3_0 is loaded, whatever fn is. Each call adds the font again, and the last Font
        /// created becomes the global default.
        /// </summary>
        public static Font InitFonts(FontName fn, int fontSize)
        {
            byte[] font = Properties.Resources.OPS3_0;
            int len = font.Length;

            IntPtr fontBuffer = Marshal.AllocCoTaskMem(font.Length);
            Marshal.Copy(font, 0, fontBuffer, font.Length);
            uint cFonts = 0;

            // The font is registered with both GDI+ and GDI, so controls that draw with GDI can
            // use it too. The buffer is freed right after, since both calls keep their own copy.
            pfc.AddMemoryFont(fontBuffer, len);
            AddFontMemResourceEx(fontBuffer, (uint)len, IntPtr.Zero, ref cFonts);

            Marshal.FreeCoTaskMem(fontBuffer);

            globalFont = new Font(pfc.Families[0], fontSize);

            return globalFont;
        }//Init Fonts

        public static void SetFont(object obj = null, Font target = null)
        {
            if (target == null)
            {
                target = globalFont;
            }//if

            // obj must not be null, despite the default value. Only exact type matches are
            // checked, and any other object is handled as a single Control.
            Type t = obj.GetType();
            Type controlCollection = typeof(Form.ControlCollection);
            Type controlArray = typeof(Control[]);

            if (t == controlCollection)
            {
                foreach (Control cc in (Control.ControlCollection)obj)
                {
                    try
                    {
                        cc.Font = target;
                    }
                    catch { }
                }
            }
            else if (t == controlArray)
            {
                foreach (Control cc in (Control[])obj)
                {
                    try
                    {
                        cc.Font = target;
                    }
                    catch { }
                }
            }
            else
            {
                try
                {
                    ((Control)obj).Font = target;
                }
                catch { }
            }
        }//Set Font

        public static void FormMove(IntPtr hwnd)
        {
            ReleaseCapture();
            // Sending the move command with the caption hit-test starts a system drag, so a form
            // without a border can be dragged from any point.
            SendMessage(hwnd, WM_SYSCOMMAND, SC_MOVE + HTCAPTION, 0);
        }//Move Form

        #region Local Result
        /// <summary>
        /// Local resources take priority. The embedded .resx string is used only when the local
        /// value is null or empty.
        /// </summary>
        internal static string GetLocalString(string name)
        {
            string result = localRes.GetString(name);
            if (string.IsNullOrEmpty(result))
            {
                result = rm.GetString(name);
            }
            return result;
        }
        #endregion
    }
}
