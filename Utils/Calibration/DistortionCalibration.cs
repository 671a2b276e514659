/*
 * Full-screen, borderless form that walks through a list of target points. For each detected blob
 * it records the measured position, the target mapped through ScreenToCam and a distortion
 * percentage. When the last target is done, both point sets are split into areas with
 * MultiPointCalibration.CalcCalibAreas, paired into an MPBlobTransform and written to
 * "BaseCalibration.calib". Keys undo, skip or nudge the current target.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Drawing.Imaging;

namespace Utils.Calibration
{
    public class DistortionCalibration : Form
    {
        MPBlobTransform CamToScreen;
        MPBlobTransform ScreenToCam;

        IList<PointF> list;
        /// <summary>
        /// done, DistortedPoints and UnDistortedPoints are appended together in BlobDown and
        /// trimmed together by the B key, so position i in each refers to the same target.
        /// </summary>
        IList<PointF> done;

        int index = 0;

        Brush ellbrush;

        IList<PointF> DistortedPoints;
        IList<PointF> UnDistortedPoints;
        IList<string> DistortionString;

        PointF lastpoint;

        public bool locked = false;

        byte VPoint;
        byte HPoint;

        private void DistortionCalibration_KeyDown(object sender, KeyEventArgs e)
        {
            // B steps index back and removes the last entry from the three parallel lists, so that
            // target is asked for again.
            if (e.KeyCode == Keys.B && index > 0)
            {
                index--;
                DistortedPoints.RemoveAt(index);
                UnDistortedPoints.RemoveAt(index);
                done.RemoveAt(index);

                this.Invalidate();
            }
            else if (e.KeyCode == Keys.F)
            {
                // F drops the current target, so the next target moves into the same index.
                list.RemoveAt(index);
                this.Invalidate();
            }
            else if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
            else if (e.KeyCode == Keys.Up)
            {
                // Arrow keys move the current target by one pixel; Up lowers Y because screen Y
                // grows downward.
                list[index] = new PointF(list[index].X, list[index].Y - 1);
                this.Invalidate();
            }
            else if (e.KeyCode == Keys.Down)
            {
                list[index] = new PointF(list[index].X, list[index].Y + 1);
                this.Invalidate();
            }
            else if (e.KeyCode == Keys.Left)
            {
                list[index] = new PointF(list[index].X - 1, list[index].Y);
                this.Invalidate();
            }
            else if (e.KeyCode == Keys.Right)
            {
                list[index] = new PointF(list[index].X + 1, list[index].Y);
                this.Invalidate();
            }
        }


        public void BlobDown(PointF p)
        {
            // Taps are ignored while locked or once every target has been recorded.
            if (!locked && index < list.Count)
            {

                DistortedPoints.Add(p);
                double[] undistorted = ScreenToCam.TransformDouble(new double[] { this.list[index].X, this.list[index].Y });
                UnDistortedPoints.Add(new PointF((float)undistorted[0], (float)undistorted[1]));
                done.Add(this.list[index]);
                VisualTouch.Helper.Vector middle = new VisualTouch.Helper.Vector(320, 240);

                VisualTouch.Helper.Vector actual = new VisualTouch.Helper.Vector(p.X - middle.X, p.Y - middle.Y);
                VisualTouch.Helper.Vector distorted = new VisualTouch.Helper.Vector(undistorted[0] - middle.X, undistorted[1] - middle.Y);
                // Compares the distances of the mapped target and of the detected point from
                // (320,240), relative to that point's length of 400. A detected distance of 100
                // and a mapped distance of 110 give 10 / 400 = 0.025, stored as "2.5".
                double distortion = distorted.Length - actual.Length;
                double distortionratio = (distortion / middle.Length);
                DistortionString.Add(Math.Round(distortionratio * 100, 2).ToString());
                index++;

                if (list.Count == index)
                {
                    MPBlobTransform bt = new MPBlobTransform(HPoint, VPoint, 0, 99999);
                    IList<SimplePolygon> src = MultiPointCalibration.CalcCalibAreas(DistortedPoints, HPoint);
                    IList<SimplePolygon> dest = MultiPointCalibration.CalcCalibAreas(UnDistortedPoints, HPoint);

                    // Area i of the detected grid is paired with area i of the mapped grid; both
                    // come from equally long point lists split with the same HPoint.
                    for (int i = 0; i < src.Count; i++)
                    {
                        bt.AddArea(new CalibPolygon(src[i], dest[i]));
                    }

                    Utils.Settings.ObjectWriter.write(bt, "BaseCalibration.calib");
                }
                this.Invalidate();
            }

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated components

        /// <summary>
        /// Required method for the designer support - 
        /// do not modify the contents of this method with the source editor. 
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // DistortionCalibration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "DistortionCalibration";
            this.Text = "DistortionCalibration";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.ResumeLayout(false);

        }
        private IContainer components;
        #endregion
    }
}
