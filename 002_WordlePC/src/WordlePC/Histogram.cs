using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;

namespace WordlePC
{
   // General purpose control to plot "column" style histograms
   // Each bar of the plot actually is itemized with multi colored
   // segments.
   public class Histogram: UserControl
   {
      private ArrayList columnNames = new ArrayList();
      private ArrayList columnValues = new ArrayList();
      public static Brush whiteBrush = new SolidBrush (Color.White);
      /// <summary>
      /// Only three brushes exist, so a column with more than three values fails during painting.
      /// </summary>
      public static Brush[] columnBrush = new Brush[3] {
         new SolidBrush (Color.Red),
         new SolidBrush (Color.Yellow),
         new SolidBrush (Color.Blue) };
      public static Brush redBrush = new SolidBrush (Color.Red);
      public static Brush blackBrush = new SolidBrush (Color.Black);
      public static Brush greyBrush = new SolidBrush (Color.Gray);
      public static Pen blackPen = new Pen (Color.Black);
      public static Pen greyPen = new Pen(Color.Gray);
      public double LowValue = 0;	// Range to plot in Y axis
      public double HighValue = 999;
      public int TextHeight = 20;	// How much area for text captions
      public int VerticalDivisions = 3; // Number of greyed lines

      public int DecimalPlaces = 0;	// How many decimal places on grey lines

      public Histogram() {
      }

      /// <summary>
      /// Painting the background is left empty because OnPaint fills the whole area itself, which
      /// avoids a flicker from a second fill.
      /// </summary>
      protected override void OnPaintBackground(PaintEventArgs e) {
      }

      /// Clear out any columns we had in there before
      public void Clear() {
         columnNames.Clear();
         columnValues.Clear();
      }

      // Add a column of data, and its caption name
      public void Add(String name, double[] v) {
         columnNames.Add(name);
         columnValues.Add(v);
      }

      // Make the Y axis the right values for the data we have
      // as min and max.
      public void AutoScale(bool updatemin,
                            bool updatemax) {
         double newlow = System.Double.MaxValue;
         double newhigh = System.Double.MinValue;
         foreach (double[] d in columnValues) {
            newlow = Math.Min(newlow, d[0]);
            // The first and last values are taken as a column's lowest and highest, so each array
            // is expected to be sorted ascending and not empty.
            newhigh = Math.Max(newhigh, d[d.Length-1]);
         }
         if (updatemin)
            LowValue = newlow;
         if (updatemax)
            HighValue = newhigh;
      }

      protected override void OnPaint(PaintEventArgs e) {
         // Erase whole thing
	     e.Graphics.FillRectangle(whiteBrush, 0, 0, Width, Height);

         // See what we have to work with
         int numColumns = columnNames.Count;
         if (numColumns == 0)
            return;

         // Decide the dimensions of the inidividual colomns we draw
         int columnWidth = Width/(numColumns+1);
         int columnPixels = columnWidth*8/10; // each of the data bars
         int column0Indent = (columnWidth-columnPixels)/2; // first column
         // Figure out what font is good size for the captions, based
         // on the number of columns there are per displayed.  Leave some
         // whitespace at the bottom to show the captions.

         // Find biggest caption
         int biggestCaption = 0;
         for (int i = 0; i < columnNames.Count; i++) {
            biggestCaption = Math.Max(biggestCaption,
                                      columnNames[i].ToString().Length);
         }
         // The caption font is two thirds of the smaller of the caption band and the per-letter
         // width, and at least 1; with no caption longer than zero characters this divides by zero.
         int fontsize = Math.Max(1, Math.Min(TextHeight*2/3, columnWidth/biggestCaption*2/3));
         Font f = new Font(FontFamily.GenericSansSerif, fontsize);

         // Draw each column
         for (int i = 0; i < columnNames.Count; i++) {
            string columnName = (string)columnNames[i];
            double[] columnValueArray = (double[])columnValues[i];
            SizeF s = e.Graphics.MeasureString(columnName, f);
            e.Graphics.DrawString(columnName,
                                  f, blackBrush,
                                  columnWidth*i + column0Indent + columnWidth/2 - s.Width/2,
                                  Height - TextHeight/2 - s.Height/2);

            // Actually, the values are all layered, and drawn on
            // top of one another in different colors, sorted decreasing
            // so each column is a footprint from front
            for (int j = columnValueArray.Length-1; j >= 0; j--) {
               double columnValue = columnValueArray[j];
               // Values outside LowValue to HighValue give heights past the plot area or below
               // zero, and equal bounds divide by zero.
               int columnHeight =
               (int)((Height-TextHeight)*(columnValue - LowValue)/
                     (HighValue - LowValue));
               e.Graphics.FillRectangle(columnBrush[j],
                                        columnWidth*i + column0Indent,
                                        Height-TextHeight-columnHeight,
                                        columnPixels,
                                        columnHeight);
            }
         }

         // Draw horizontal grey lines, with captions
         // to indicate values.
         int divHeight = (Height-TextHeight)/VerticalDivisions;
         for (int i = 0; i <= VerticalDivisions; i++) {
            e.Graphics.DrawLine(greyPen, 0, divHeight*i,
                                Width-1, divHeight*i);
            // Lines are labeled from HighValue at the top down to LowValue at the bottom; with a
            // range of 0 to 999 and three divisions the labels read 999, 666, 333, 0.
            double value = LowValue +
                           (HighValue - LowValue)*
                           (VerticalDivisions-i)/VerticalDivisions;
            string sval = "" + Math.Round(value, DecimalPlaces);
            SizeF s = e.Graphics.MeasureString(sval, f);
            e.Graphics.DrawString(sval,
                                  f, greyBrush,
                                  Width-s.Width-1,
                                  divHeight*i);
         }
         e.Graphics.DrawRectangle(blackPen, 0, 0, Width-1, Height-1);
         f.Dispose();
      }
   }
}
