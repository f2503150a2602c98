/*
 * Loads one of the library's GIF loading animations from this assembly's manifest resources,
 * chosen by an AnimationImage value. A value with no case raises a SolnovanException carrying its
 * integer value and the current stack trace.
 */
#region IMPORTS

using System;
using System.Reflection;
using System.Drawing;
using Talrilia.CALLAREL_Operations.Exceptions;

#endregion IMPORTS

namespace Talrilia.TalbeVo.Animations
{
    public class AnimationSupport
    {
        public static Image GetAnimation(AnimationImage image)
        {
            // The animations are embedded in this library, under the default namespace plus folder
            // plus file name, like the icons.
            Assembly assembly = Assembly.GetExecutingAssembly();
            #region SWITCH

            switch (image)
            {
                case AnimationImage.LoaderBar1:
                    // Each call returns a new Image over a resource stream that stays open, which
                    // GDI+ needs for the image's lifetime. A name with no matching resource gives
                    // a null stream, and Image.FromStream then throws.
                    return Image.FromStream(assembly.GetManifestResourceStream("TalbeVo.Animations.loader_bar1.gif"));
                case AnimationImage.LoaderBigCirleBall:
                    return Image.FromStream(assembly.GetManifestResourceStream("TalbeVo.Animations.loader_big_circle_ball.gif"));
                case AnimationImage.LoaderXboxCircle:
                    return Image.FromStream(assembly.GetManifestResourceStream("TalbeVo.Animations.loader_xbox_circle.gif"));
                default:
                    throw new SolnovanException(
                        "Unknown AnimationImage member", Convert.ToInt32(image), Environment.StackTrace);
            }

            #endregion SWITCH
        }
    }
}
