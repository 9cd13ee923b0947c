#region
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;
#endregion

namespace HomeServerConsoleTab.DnsUpdaterClient
{
    // A panel filled with a linear gradient from BackColor to GradientColor.
    [ToolboxBitmap(typeof(Panel))]
    public class GradientPanel : Panel
    {
        private Color _gradientColor;
        private float _rotation;

        /// <summary>
        /// GradientColor property
        /// </summary>
        /// <value>The gradient color.</value>
        public Color GradientColor
        {
            get { return _gradientColor; }
            set { _gradientColor = value; }
        }

        /// <summary>
        /// Rotation property
        /// </summary>
        /// <value>The rotation.</value>
        public float Rotation
        {
            get { return _rotation; }
            set { _rotation = value; }
        }

        /// <summary>
        /// Handles the Paint event
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle clipRect = e.ClipRectangle;

            // An empty clip has nothing to repaint, so no brush is created.
            if (clipRect.IsEmpty)
            {
                return;
            }

            // The brush spans the whole client area, not just the clip, so a partial repaint lines
            // up with the rest of the gradient. Rotation is in degrees; 0 runs from BackColor on
            // the left to GradientColor on the right.
            using (var gradientBrush = new LinearGradientBrush(ClientRectangle, BackColor, GradientColor, Rotation))
            {
                e.Graphics.FillRectangle(gradientBrush, ClientRectangle);
            }
            // The base call comes after the fill, so Paint handlers draw on top of the gradient.
            base.OnPaint(e);
        }
    }
}
