using System.Windows.Forms;

namespace TRCheck
{
    /// <summary>
    /// The borderless window's minimize button.
    /// </summary>
    public class CustomMinBtn : Button
    {
    }
}
