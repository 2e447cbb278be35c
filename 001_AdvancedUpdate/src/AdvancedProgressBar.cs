using System.Windows.Forms;

namespace AdvancedUpdate
{
    /// <summary>
    /// The download bar of a FileUpdateCtrl row; FileUpdateCtrl sets its Value from 0 to 100.
    /// </summary>
    public class AdvancedProgressBar : ProgressBar
    {
    }
}
