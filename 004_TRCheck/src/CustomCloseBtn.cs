using System.Windows.Forms;

namespace TRCheck
{
    /// <summary>
    /// The borderless window's close button.
    /// </summary>
    public class CustomCloseBtn : Button
    {
    }
}
