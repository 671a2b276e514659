/*
 * Checks the multi-point calibration against a fixed perspective view of the primary screen.
 * Calibrate lays a 3x3 grid of targets and maps each through ScreenToCamera to get the camera
 * point a pen there would give. It then builds an MPBlobTransform from matching camera and screen
 * cells. The tests check that this transform maps camera points back and survives being written
 * and read, and that grid points, cells, the perspective mapping and a single CalibPolygon behave
 * as expected. All expected screen points come from the primary screen's bounds, so they vary with
 * its size.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Utils.Calibration;
using Utils.Settings;
using Xunit;

namespace Tests
{
    public class CalibrationTests
    {
        /// <summary>The camera sees the screen through this perspective distortion.</summary>
        private static readonly PerspectiveTransform ScreenToCamera;

        static CalibrationTests()
        {
            Rectangle s = Screen.PrimaryScreen.Bounds;
            // Screen corners, clockwise from top-left, go to a skewed quad inside a 640x480 camera
            // frame.
            ScreenToCamera = PerspectiveTransform.getQuadToQuad(0, 0, s.Width, 0, s.Width, s.Height, 0, s.Height,
                100, 80, 540, 60, 580, 420, 60, 440);
        }

        /// <summary>A 3x3 calibration, as MPCalibrationForm makes it from the camera points of its targets.</summary>
        public static MPBlobTransform Calibrate(out IList<PointF> screen, out IList<PointF> camera)
        {
            screen = MultiPointCalibration.CalcVertices(3, 3, 60);
            camera = new List<PointF>();
            foreach (PointF p in screen)
                camera.Add(ScreenToCamera.Transform(p));
            // Camera and screen cells are built from points in the same order, so cell i of one
            // pairs with cell i of the other; 9 points in rows of 3 give 4 cells.
            IList<SimplePolygon> src = MultiPointCalibration.CalcCalibAreas(camera, 3);
            IList<SimplePolygon> dst = MultiPointCalibration.CalcCalibAreas(screen, 3);
            var transform = new MPBlobTransform(3, 3, 5, 2000);
            for (int i = 0; i < src.Count; i++)
                transform.AddArea(new CalibPolygon(src[i], dst[i], 640, 480));
            return transform;
        }

        private static void AssertNear(PointF expected, PointF actual, float tolerance)
        {
            Assert.InRange(actual.X, expected.X - tolerance, expected.X + tolerance);
            Assert.InRange(actual.Y, expected.Y - tolerance, expected.Y + tolerance);
        }

        [Fact]
        public void CalibrationMapsCameraPointsToScreenPointsAndSurvivesItsFile()
        {
            IList<PointF> screen, camera;
            MPBlobTransform transform = Calibrate(out screen, out camera);
            for (int i = 0; i < screen.Count; i++)
                AssertNear(screen[i], transform.TransformPoint(camera[i]), 1);

            // Different weights for X and Y put this point inside the top-left cell but off its
            // diagonal, away from every target.
            var inside = new PointF(screen[4].X * 0.7f + screen[0].X * 0.3f, screen[4].Y * 0.4f + screen[0].Y * 0.6f);
            AssertNear(inside, transform.TransformPoint(ScreenToCamera.Transform(inside)), 1);
            // outside the grid, the nearest cell still gives a point
            AssertNear(new PointF(10, 10), transform.TransformPoint(ScreenToCamera.Transform(new PointF(10, 10))), 1);

            string file = Path.GetTempFileName();
            ObjectWriter.write(transform, file);
            var read = (MPBlobTransform)ObjectReader.read(file);
            File.Delete(file);
            // Comparing exact results shows that the read transform computes the same mapping, not
            // just a close one.
            Assert.Equal(transform.TransformPoint(new PointF(320, 240)), read.TransformPoint(new PointF(320, 240)));
            Assert.Equal(4, read.Areas.Count);

            // a four-point transform is written with its corners and computed anew when read
            var quad = new BlobTransform(640, 480, 5, 2000);
            quad.setTransform(new double[] { 100, 80, 540, 60, 580, 420, 60, 440 });
            ObjectWriter.write(quad, file);
            var readQuad = (BlobTransform)ObjectReader.read(file);
            File.Delete(file);
            Assert.Equal(quad.TransformPoint(new PointF(320, 240)), readQuad.TransformPoint(new PointF(320, 240)));

            // switched off, the calibration no longer follows resolution changes
            transform.UseResolutionNotifier = false;
            Assert.False(transform.UseResolutionNotifier);
            Assert.False(ResolutionChangeNotifier.Instance.IsAttached(transform));

            // The result lists the outer corners camera[0], [2], [8] and [6] as x,y pairs, each
            // pushed out to 1.35 times its distance from their mean; a corner 100 units out lands
            // 135 out.
            double[] spread = transform.CreateSrcPointsWithOffset(1.35f);
            var centre = new PointF((camera[0].X + camera[2].X + camera[6].X + camera[8].X) / 4, (camera[0].Y + camera[2].Y + camera[6].Y + camera[8].Y) / 4);
            PointF[] corners = { camera[0], camera[2], camera[8], camera[6] };
            for (int i = 0; i < 4; i++)
                AssertNear(new PointF(centre.X + 1.35f * (corners[i].X - centre.X), centre.Y + 1.35f * (corners[i].Y - centre.Y)),
                    new PointF((float)spread[2 * i], (float)spread[2 * i + 1]), 0.01f);
        }

        [Fact]
        public void PerspectiveTransformMapsAQuadOntoAnother()
        {
            // The unit square scales onto 10..30 by 20..60, so (0.5,0.5) goes to (20,40); with a
            // null destination, transform returns a new array.
            PerspectiveTransform scale = PerspectiveTransform.getQuadToQuad(0, 0, 1, 0, 1, 1, 0, 1, 10, 20, 30, 20, 30, 60, 10, 60);
            Assert.Equal(new[] { 20.0, 40.0 }, scale.transform(new[] { 0.5, 0.5 }, null));

            double[] dst = new double[2];
            // Given a destination, transform fills and returns that same array.
            Assert.Same(dst, ScreenToCamera.transform(new double[] { 0, 0 }, dst));
            Assert.Equal(100, dst[0], 6);
            Assert.Equal(80, dst[1], 6);
            Rectangle s = Screen.PrimaryScreen.Bounds;
            AssertNear(new PointF(580, 420), ScreenToCamera.Transform(new PointF(s.Width, s.Height)), 0.001f);
            // a projective, not an affine, mapping: the screen's centre is not the quad's centre
            PointF c = ScreenToCamera.Transform(new PointF(s.Width / 2f, s.Height / 2f));
            // The quad's corner X values average 320, and the projected centre misses that even
            // when both are rounded to one decimal.
            Assert.NotEqual(320f, c.X, 1);
        }

        [Fact]
        public void GridPointsAndCellsComeRowByRowFromTopLeft()
        {
            Rectangle s = Screen.PrimaryScreen.Bounds;
            IList<PointF> points = MultiPointCalibration.CalcVertices(3, 2, 60);
            Assert.Equal(6, points.Count);
            // Vertices start 60 from the edges and run row by row: 3 columns and 2 rows give 6
            // points, with the middle column at half the width.
            Assert.Equal(new PointF(60, 60), points[0]);
            Assert.Equal(new PointF(s.Width / 2f, 60), points[1]);
            Assert.Equal(new PointF(s.Width - 60, s.Height - 60), points[5]);

            IList<SimplePolygon> cells = MultiPointCalibration.CalcCalibAreas(points, 3);
            Assert.Equal(2, cells.Count);
            // Cell 1 is the right cell; its corners run top-left, top-right, bottom-left,
            // bottom-right.
            Assert.Equal(points[1], cells[1].P1);
            Assert.Equal(points[2], cells[1].P2);
            Assert.Equal(points[4], cells[1].P3);
            Assert.Equal(points[5], cells[1].P4);
        }

        [Fact]
        public void CalibPolygonContainsOnlyPointsInsideItsCell()
        {
            var cell = new CalibPolygon(new SimplePolygon(new PointF(10, 10), new PointF(50, 12), new PointF(8, 40), new PointF(52, 44)),
                new SimplePolygon(new PointF(0, 0), new PointF(100, 0), new PointF(0, 100), new PointF(100, 100)));
            Assert.True(cell.Contains(new PointF(30, 25)));
            Assert.True(cell.Contains(new PointF(50, 42)));
            Assert.False(cell.Contains(new PointF(30, 5)));
            Assert.False(cell.Contains(new PointF(55, 25)));
            // (10,10) is the camera cell's first corner, so it maps to the screen cell's first
            // corner.
            Assert.Equal(new[] { 0.0, 0.0 }, cell.Remap(new double[] { 10, 10 }), new Tolerance());

            // moved to another screen cell, then back to the cell it was made with
            cell.DstPol = new SimplePolygon(new PointF(200, 0), new PointF(300, 0), new PointF(200, 100), new PointF(300, 100));
            // CalcPT rebuilds the mapping from the new DstPol; CalcOriginalPT goes back to the
            // polygons the cell was constructed with.
            cell.CalcPT();
            Assert.Equal(new[] { 200.0, 0.0 }, cell.Remap(new double[] { 10, 10 }), new Tolerance());
            cell.CalcOriginalPT();
            Assert.Equal(new[] { 0.0, 0.0 }, cell.Remap(new double[] { 10, 10 }), new Tolerance());
        }

        /// <summary>
        /// Compares within 1e-6; the constant hash keeps near-equal values from hashing apart.
        /// </summary>
        private class Tolerance : IEqualityComparer<double>
        {
            public bool Equals(double a, double b) { return System.Math.Abs(a - b) < 1e-6; }
            public int GetHashCode(double d) { return 0; }
        }
    }
}
