using System;
using System.Drawing;
using System.Windows.Forms;

namespace WordlePC
{
	/// <summary>
	/// Draws an hourglass whose upper bulb holds Value out of Maximum of the sand and whose lower
	/// bulb holds the rest. Any pair of ints is drawn: a Value past Maximum shows a full upper
	/// bulb, and one at or below zero an empty one.
	/// </summary>
	public class HourGlass : System.Windows.Forms.UserControl
	{
		private int maximum = 10;
		private int value = 5;

		public static Brush whiteBrush = new SolidBrush(Color.White);
		public static Brush sandBrush = new SolidBrush(Color.SandyBrown);
		public static Pen blackPen = new Pen(Color.Black);

		public HourGlass()
		{
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
		}

		public int Maximum
		{
			get
			{
				return maximum;
			}
			set
			{
				maximum = value;
				Invalidate();
			}
		}

		public int Value
		{
			get
			{
				return value;
			}
			set
			{
				this.value = value;
				Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.FillRectangle(whiteBrush, 0, 0, Width, Height);

			int w = Width - 1;
			int mid = (Height - 1) / 2;
			if (w < 2 || mid < 2)
				return;
			// The share of the sand still in the upper bulb, from 0 to 1.
			double upper = maximum <= 0 ? 0 : Math.Max(0.0, Math.Min(1.0, (double)value / maximum));

			// Each bulb is a triangle with its tip at the neck; at a distance d from the neck a
			// bulb is w * d / mid wide. The upper sand sinks towards the neck, the lower sand
			// piles up from the bottom.
			int top = (int)(mid * upper);
			int half = (int)(w * top / (2.0 * mid));
			if (top > 0)
				g.FillPolygon(sandBrush, new Point[] {
					new Point(w / 2 - half, mid - top), new Point(w / 2 + half, mid - top), new Point(w / 2, mid) });
			// The top of the lower pile is as far from the neck as the upper sand's surface, so
			// it is as wide.
			int below = mid - top;
			if (below > 0)
				g.FillPolygon(sandBrush, new Point[] {
					new Point(0, 2 * mid), new Point(w, 2 * mid),
					new Point(w / 2 + half, 2 * mid - below), new Point(w / 2 - half, 2 * mid - below) });

			g.DrawPolygon(blackPen, new Point[] {
				new Point(0, 0), new Point(w, 0), new Point(w / 2, mid),
				new Point(w, 2 * mid), new Point(0, 2 * mid), new Point(w / 2, mid) });
		}
	}
}
