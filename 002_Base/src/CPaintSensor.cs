/*
 * Draws sensor markers with WinForms graphics. Triangles, circles and squares are centered on a
 * CoordSensor's m_nX/m_nY and carry its m_strText label, and there are smaller legend versions
 * that fit inside a PictureBox. The marker methods size each shape from the picture's dimensions
 * and draw the outline with a pen that grows from 2 to 4 pixels when m_bSelect is set. The Color
 * variants first fill with the given color when bColorAktiv is true, then draw a fixed 2-pixel
 * outline so the border stays on top. EntfernenFigur clears a picture, and the triangle variants
 * share the static m_Pligon buffer.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Base
{
    public class CPaintSensor
    {
        /// <summary>
        /// Holds the triangle as three edge pairs, with each shared vertex stored twice. It is
        /// static and refilled at the start of every call that uses it, so its contents only mean
        /// something within that call.
        /// </summary>
        private static Point[] m_Pligon = new Point[6];

        public static void EntfernenFigur(PictureBox picture, PaintEventArgs e)
        {
            // Covers the whole client area in the picture's own BackColor so earlier drawing
            // disappears. The brush is created here, so it is disposed here.
            Brush brush = new SolidBrush(picture.BackColor);
            e.Graphics.FillRectangle(brush, 0, 0, picture.Width, picture.Height);
            brush.Dispose();
        }

        public static void ErstellungDreieck(PictureBox picture, ref Graphics g, CoordSensor sensor)
        {
            // The triangle is a little larger than the picture: for a 20x20 picture nHeight is 24
            // and nWidth is 27. With integer halves the apex sits at (X, Y-12) and the base runs
            // from (X-13, Y+12) to (X+13, Y+12).
            int nHeight = picture.Height + 4;
            int nWidth = picture.Width + 7;

            // A selected sensor gets a 4-pixel outline; any other sensor gets a 2-pixel one.
            using (Pen pen = new Pen(Color.Black, ((sensor.m_bSelect) ? 4 : 2)))
            {
                g.DrawLine(pen, new Point((int)sensor.m_nX, (int)(sensor.m_nY - nHeight / 2)), new Point((int)(sensor.m_nX - nWidth / 2), (int)(sensor.m_nY + nHeight / 2)));
                g.DrawLine(pen, new Point((int)(sensor.m_nX - nWidth / 2), (int)(sensor.m_nY + nHeight / 2)), new Point((int)(sensor.m_nX + nWidth / 2), (int)(sensor.m_nY + nHeight / 2)));
                g.DrawLine(pen, new Point((int)(sensor.m_nX + nWidth / 2), (int)(sensor.m_nY + nHeight / 2)), new Point((int)sensor.m_nX, (int)(sensor.m_nY - nHeight / 2)));
            }

            // The font is created on each call and disposed at the end. Brushes.Black is a shared
            // stock brush and is not disposed.
            Font drawFont = new Font("Arial", 10);
            Brush drawBrush = Brushes.Black;
            // Text starts 9 pixels left of the center, or 5 when the label is a single character,
            // so short labels stay roughly centered. The vertical shift of -3 puts the label in
            // the lower, wider part of the triangle.
            int nOffset = 9;
            
            if(sensor.m_strText.Length == 1)
            {
                nOffset = 5;
            }

            PointF drawPoint = new PointF(sensor.m_nX - nOffset, sensor.m_nY - 3);

            g.DrawString(sensor.m_strText, drawFont, drawBrush, drawPoint);         
            drawFont.Dispose();
        }

        public static void ErstellungKreis(PictureBox picture, ref Graphics g, CoordSensor sensor)
        {
            // The circle's diameter is the picture height plus 2. For a 20x20 picture the bounding
            // box is 22 pixels square, from X-11 to X+11 and Y-11 to Y+11. nWidth only sets the
            // vertical offset of the box.
            int nHeight = picture.Height + 2;
            int nWidth = picture.Width + 2;
            using (Pen pen = new Pen(Color.Black, ((sensor.m_bSelect) ? 4 : 2)))
                g.DrawEllipse(pen, (int)sensor.m_nX - nHeight / 2, (int)sensor.m_nY - nWidth / 2, nHeight, nHeight);

            Font drawFont = new Font("Arial", 10);
            Brush drawBrush = Brushes.Black;
            int nOffset = 9;
            
            if(sensor.m_strText.Length == 1)
            {
                nOffset = 5;
            }

            // A shift of -8 lifts the 10-point text so it sits around the circle's center rather
            // than below it.
            PointF drawPoint = new PointF(sensor.m_nX - nOffset, sensor.m_nY - 8);

            g.DrawString(sensor.m_strText, drawFont, drawBrush, drawPoint); 
            drawFont.Dispose();
        }

        public static void ErstellungQuadrat(PictureBox picture, ref Graphics g, CoordSensor sensor)
        {
            // Same geometry as the circle: the side is the picture height plus 2, and the top-left
            // corner lies half of height+2 to the left and half of width+2 above the sensor point.
            int nHeight = picture.Height + 2;
            int nWidth = picture.Width + 2;

            using (Pen pen = new Pen(Color.Black, ((sensor.m_bSelect) ? 4 : 2)))
                g.DrawRectangle(pen, (int)sensor.m_nX - nHeight / 2, (int)sensor.m_nY - nWidth / 2,nHeight, nHeight);
            
            Font drawFont = new Font("Arial", 10);
            Brush drawBrush = Brushes.Black;
            int nOffset = 9;
            
            if(sensor.m_strText.Length == 1)
            {
                nOffset = 5;
            }

            PointF drawPoint = new PointF(sensor.m_nX - nOffset, sensor.m_nY - 9);

            g.DrawString(sensor.m_strText, drawFont, drawBrush, drawPoint);
            drawFont.Dispose();
        }

        public static void ErstellungDreieckColor(PictureBox picture, ref Graphics g, CoordSensor sensor, Color clr, bool bColorAktiv)
        {
            // Uses the same enlarged size as ErstellungDreieck, so colored and plain triangles
            // line up.
            int nHeight = picture.Height + 4;
            int nWidth = picture.Width + 7;

            m_Pligon[0] = new Point((int)sensor.m_nX, (int)(sensor.m_nY - nHeight / 2));
            m_Pligon[1] = new Point((int)(sensor.m_nX - nWidth / 2), (int)(sensor.m_nY + nHeight / 2));

            m_Pligon[2] = new Point((int)(sensor.m_nX - nWidth / 2), (int)(sensor.m_nY + nHeight / 2));
            m_Pligon[3] = new Point((int)(sensor.m_nX + nWidth / 2), (int)(sensor.m_nY + nHeight / 2));

            m_Pligon[4] = new Point((int)(sensor.m_nX + nWidth / 2), (int)(sensor.m_nY + nHeight / 2));
            m_Pligon[5] = new Point((int)sensor.m_nX, (int)(sensor.m_nY - nHeight / 2));
            
            // The fill is drawn before the outline so the black border covers the fill's edge.
            // With bColorAktiv false, only the outline and label appear. FillPolygon takes the
            // repeated vertices and still covers the triangle.
            if (bColorAktiv)
                using (SolidBrush brush = new SolidBrush(clr))
                    g.FillPolygon(brush, m_Pligon);

            // Unlike the plain variant, this outline is always 2 pixels wide, whatever m_bSelect
            // holds.
            using (Pen pen = new Pen(Color.Black, 2))
            {
                g.DrawLine(pen, m_Pligon[0], m_Pligon[1]);
                g.DrawLine(pen, m_Pligon[2], m_Pligon[3]);
                g.DrawLine(pen, m_Pligon[4], m_Pligon[5]);
            }

            Font drawFont = new Font("Arial", 10);
            Brush drawBrush = Brushes.Black;
            int nOffset = 9;
            
            if(sensor.m_strText.Length == 1)
            {
                nOffset = 5;
            }

            PointF drawPoint = new PointF(sensor.m_nX - nOffset, sensor.m_nY - 3);

            g.DrawString(sensor.m_strText, drawFont, drawBrush, drawPoint);
            drawFont.Dispose();
        }

        public static void ErstellungKreisColor(PictureBox picture, ref Graphics g, CoordSensor sensor, Color clr, bool bColorAktiv)
        {
            int nHeight = picture.Height + 2;
            int nWidth = picture.Width + 2;

            if (bColorAktiv)
                using (SolidBrush brush = new SolidBrush(clr))
                    g.FillEllipse(brush, (int)sensor.m_nX - nHeight / 2, (int)sensor.m_nY - nWidth / 2, nHeight, nHeight);

            using (Pen pen = new Pen(Color.Black, 2))
                g.DrawEllipse(pen, (int)sensor.m_nX - nHeight / 2, (int)sensor.m_nY - nWidth / 2,nHeight, nHeight);

            Font drawFont = new Font("Arial", 10);
            Brush drawBrush = Brushes.Black;
            int nOffset = 9;
            
            if(sensor.m_strText.Length == 1)
            {
                nOffset = 5;
            }

            PointF drawPoint = new PointF(sensor.m_nX - nOffset, sensor.m_nY - 8);

            g.DrawString(sensor.m_strText, drawFont, drawBrush, drawPoint); 
            drawFont.Dispose();

        }

        public static void ErstellungQuadratColor(PictureBox picture, ref Graphics g, CoordSensor sensor, Color clr, bool bColorAktiv)
        {
            int nHeight = picture.Height + 2;
            int nWidth = picture.Width + 2;

            if (bColorAktiv)
                using (SolidBrush brush = new SolidBrush(clr))
                    g.FillRectangle(brush, (int)sensor.m_nX - nHeight / 2, (int)sensor.m_nY - nWidth / 2,nHeight, nHeight);

            using (Pen pen = new Pen(Color.Black, 2))
                g.DrawRectangle(pen, (int)sensor.m_nX - nHeight / 2, (int)sensor.m_nY - nWidth / 2,nHeight, nHeight);

            Font drawFont = new Font("Arial", 10);
            Brush drawBrush = Brushes.Black;
            int nOffset = 9;
            
            if(sensor.m_strText.Length == 1)
            {
                nOffset = 5;
            }

            PointF drawPoint = new PointF(sensor.m_nX - nOffset, sensor.m_nY - 9);

            g.DrawString(sensor.m_strText, drawFont, drawBrush, drawPoint);
            drawFont.Dispose();
        }


        public static void ErstellungInformationDreieck(PictureBox picture, ref Graphics g)
        {
            // The legend triangle is drawn in the picture's own coordinates, apex at the top
            // center and base along the bottom. Each side stays 2 pixels inside the edges.
            g.DrawLine(Pens.Black, new Point(picture.Width / 2, 2), new Point(2, picture.Height - 2));
            g.DrawLine(Pens.Black, new Point(2, picture.Height - 2), new Point(picture.Width - 2, picture.Height - 2));
            g.DrawLine(Pens.Black, new Point(picture.Width - 2, picture.Height - 2), new Point(picture.Width / 2, 2));
        }

        public static void ErstellungInformationKreis(PictureBox picture, ref Graphics g)
        {
            // The bounding box starts at (3, 0) and is 5 pixels narrower and 7 shorter than the
            // picture; for a 30x30 picture that is a 25x23 box.
            g.DrawEllipse(Pens.Black, 3, 0, picture.Width-5, picture.Height-7);
        }

        public static void ErstellungInformationQuadrat(PictureBox picture, ref Graphics g)
        {
            g.DrawRectangle(Pens.Black, 3, 0, picture.Width - 5, picture.Height - 7);
        }


        public static void ErstellungInformationKreisColor(PictureBox picture, ref Graphics g, Color clr, bool bColorAktiv)
        {
            // Fills exactly the box the outline uses, then draws the outline over it.
            if (bColorAktiv)
                using (SolidBrush brush = new SolidBrush(clr))
                    g.FillEllipse(brush, 3, 0, picture.Width - 5, picture.Height - 7);

            g.DrawEllipse(Pens.Black, 3, 0, picture.Width - 5, picture.Height - 7);
        }

        public static void ErstellungInformationQuadratColor(PictureBox picture, ref Graphics g, Color clr, bool bColorAktiv)
        {
            if (bColorAktiv)
                using (SolidBrush brush = new SolidBrush(clr))
                    g.FillRectangle(brush, 3, 0, picture.Width - 5, picture.Height - 7);

            g.DrawRectangle(Pens.Black, 3, 0, picture.Width - 5, picture.Height - 7);
        }

        public static void ErstellungInformationDreieckColor(PictureBox picture, ref Graphics g, Color clr, bool bColorAktiv)
        {
            // Same three edges as ErstellungInformationDreieck, written into the shared buffer so
            // the fill and the lines use identical points.
            m_Pligon[0] = new Point(picture.Width / 2, 2);
            m_Pligon[1] = new Point(2, picture.Height - 2);

            m_Pligon[2] = new Point(2, picture.Height - 2);
            m_Pligon[3] = new Point(picture.Width - 2, picture.Height - 2);

            m_Pligon[4] = new Point(picture.Width - 2, picture.Height - 2);
            m_Pligon[5] = new Point(picture.Width / 2, 2);

            if (bColorAktiv)
                using (SolidBrush brush = new SolidBrush(clr))
                    g.FillPolygon(brush, m_Pligon);

            g.DrawLine(Pens.Black, m_Pligon[0], m_Pligon[1]);
            g.DrawLine(Pens.Black, m_Pligon[2], m_Pligon[3]);
            g.DrawLine(Pens.Black, m_Pligon[4], m_Pligon[5]);
        }

    }
}
