using Xamarin.Forms;

namespace GarneTec.CustomControls
{
    /// <summary>
    /// An Entry without the platform underline; the Android renderer draws its border.
    /// </summary>
    public class BorderlessEntry : Entry
    {
    }
}
