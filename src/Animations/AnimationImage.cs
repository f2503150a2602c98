using System.Windows.Forms;

namespace Talrilia.TalbeVo.Animations
{
    /// <summary>
    /// Selected animation resource image
    /// </summary>
    public enum AnimationImage
    {
        /// <summary>
        /// A bar that animates from side to side
        /// </summary>
        LoaderBar1,

        /// <summary>
        /// Animation of a ball rolling inside a big circle
        /// </summary>
        LoaderBigCirleBall,

        /// <summary>
        /// An xbox style animation of dots going around a circle
        /// </summary>
        LoaderXboxCircle
    }
}
