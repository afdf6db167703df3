/*
 * Turns mouse drags on a control into rectangle selections. MouseDown starts a drag at the press
 * point, MouseMove draws a focus rectangle from the start to the pointer, and MouseUp raises
 * RectSelected with the rectangle from the start to the release point. When IsEnabled is false,
 * all three handlers return at once.
 */
using System.Windows.Forms;
using System.Drawing;
using Point=System.Drawing.Point;
using melsatix.drawing;

namespace melsatix.ui
{
	public class SelectionDrawer
	{
		private Point pStart;
		private Point pEnd;
		private bool fInSel=false;
        public bool IsEnabled=true;
		private Control parent;

		public SelectionDrawer(Control parent)
		{
			this.parent=parent;
			parent.MouseDown += new MouseEventHandler(parent_MouseDown);
			parent.MouseUp += new MouseEventHandler(parent_MouseUp);
			parent.MouseMove += new MouseEventHandler(parent_MouseMove);
		}

		private void parent_MouseDown(object sender, MouseEventArgs e)
		{
            if (!IsEnabled)
                return;
            fInSel=true;
			pStart.X = e.X;
			pStart.Y = e.Y;
			pEnd = pStart; 
		}

		private void parent_MouseUp(object sender, MouseEventArgs e)
		{
            if (!IsEnabled)
                return;
            if (!fInSel)
            {
                return;
            }
			// The last rectangle drawn during the drag is drawn once more before the end point is
			// set to the release point.
			drawSelRect(pStart, pEnd);
			pEnd.X = e.X;
			pEnd.Y = e.Y;
            Rectangle rect = GraphicsHelper.createRectangleFromTwoPoints(pStart,pEnd);
			OnRectSelected(rect);
			fInSel=false;
		}
		private void parent_MouseMove(object sender, MouseEventArgs e)
		{
            if (!IsEnabled)
                return;
            if (!fInSel)
                return;
			// Each rectangle is drawn twice: the old one is drawn again before the end point
			// moves, and the new one is drawn after.
			drawSelRect(pStart,pEnd);
			pEnd.X = e.X;
			pEnd.Y = e.Y;
			drawSelRect(pStart, pEnd);
		}

        private void drawSelRect(Point p0, Point p1)
        {
            Rectangle rect = GraphicsHelper.createRectangleFromTwoPoints(p0, p1);
            GraphicsHelper.drawFocusRect(rect, parent);
        }
		public delegate void RectSelectedEventHandler(object sender, Rectangle r);

		public event RectSelectedEventHandler RectSelected;

		protected void OnRectSelected(Rectangle r)
		{
			if (RectSelected != null)
				RectSelected(this,r);
		}
	}
}
