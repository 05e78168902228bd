using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Ardio
{
    /// <summary>
    /// A PictureBox that scales its image with the interpolation mode it is given.
    /// </summary>
    public class SuperPicture : PictureBox
    {
        public InterpolationMode InterpolationMode { get; set; }

        protected override void OnPaint(PaintEventArgs pe)
        {
            pe.Graphics.InterpolationMode = InterpolationMode;
            base.OnPaint(pe);
        }
    }
}
