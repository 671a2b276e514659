/*
 * An empty class with only a parameterless constructor.
 */
using System.Drawing.Imaging;

namespace  VisualTouch.Tracking
{
    public class  LensCorrection
    {
        public LensCorrection()
        { 
        
        }
    }
}
