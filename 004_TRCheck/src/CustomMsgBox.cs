using System.Windows.Forms;

namespace TRCheck
{
    /// <summary>
    /// TRCheck's message box: the system message box with TRCheck's names for buttons and icons.
    /// </summary>
    public static class CustomMsgBox
    {
        public enum MButtons
        {
            OK = MessageBoxButtons.OK,
            OKCancel = MessageBoxButtons.OKCancel,
        }

        public enum MIcon
        {
            Info = MessageBoxIcon.Information,
            Warning = MessageBoxIcon.Warning,
            Stop = MessageBoxIcon.Stop,
        }

        public enum MDefaultButton
        {
            Button1 = MessageBoxDefaultButton.Button1,
            Button2 = MessageBoxDefaultButton.Button2,
        }

        public static DialogResult Show(string text)
        {
            return MessageBox.Show(text);
        }

        public static DialogResult Show(string text, string title, MButtons buttons, MIcon icon, MDefaultButton defaultButton = MDefaultButton.Button1)
        {
            return MessageBox.Show(text, title, (MessageBoxButtons)buttons, (MessageBoxIcon)icon, (MessageBoxDefaultButton)defaultButton);
        }
    }
}
