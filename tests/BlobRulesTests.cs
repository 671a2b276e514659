/*
 * Checks the tracking rules: blob filtering by size and side ratio, session ids kept across
 * frames, the inverted mask of the background subtraction, and each infrared level's values. Find
 * paints rectangles into a 200x100 frame pixel by pixel, and the tracker fills the BlobList passed
 * in, so calls that share one list act as consecutive frames.
 */
using System.Drawing;
using VisualTouch.Tracking;
using VisualTouch.Video;
using Xunit;

namespace Tests
{
    public class BlobRulesTests
    {
        /// <summary>Finds the blobs of a frame holding the given rectangles of bright pixels.</summary>
        private static BlobList Find(BlobList tracked, int min, int max, params Rectangle[] spots)
        {
            var lines = new BlobLineCollection(min, max, 2.5f, 100);
            var tracker = new BlobTracker(lines, tracked);
            for (short y = 0; y < 100; y++)
                for (short x = 0; x < 200; x++)
                    foreach (Rectangle r in spots)
                        if (r.Contains(x, y))
                            tracker.AddBlobPixel(x, y);
            tracker.FinishTracking(1);
            return tracked;
        }

        [Fact]
        public void BlobsOutsideTheSizeOrRatioBoundsAreFilteredOut()
        {
            // Only the 6x6 square survives: the 2x2 has 4 pixels, under 5; the 60x40 has 2400,
            // over 2000; and the 40x4 strip fits the size bounds but not the ratio.
            BlobList found = Find(new BlobList(10), 5, 2000, new Rectangle(10, 10, 6, 6), new Rectangle(100, 10, 2, 2),
                new Rectangle(10, 50, 40, 4), new Rectangle(100, 50, 60, 40));
            Assert.Equal(1, found.Count);
            // Columns 10 to 15 put the centre at 12.5.
            Assert.InRange(found.get(0).FCenterX, 12, 13);

            Assert.Equal(0, Find(new BlobList(10), 40, 2000, new Rectangle(10, 10, 6, 6)).Count);
        }

        [Fact]
        public void BlobIdsAreKeptAcrossFramesAndNewBlobsGetNewIds()
        {
            var tracked = new BlobList(10);
            Find(tracked, 5, 2000, new Rectangle(10, 10, 6, 6));
            long id = tracked.get(0).getSessionID();

            // Shifted by 4 and 2 pixels, the square keeps its id, while the far new square gets
            // another.
            Find(tracked, 5, 2000, new Rectangle(14, 12, 6, 6), new Rectangle(100, 50, 6, 6));
            Assert.Equal(2, tracked.Count);
            Assert.Equal(id, tracked.get(0).getSessionID());
            Assert.NotEqual(id, tracked.get(1).getSessionID());

            Find(tracked, 5, 2000, new Rectangle(150, 10, 6, 6));
            Assert.NotEqual(id, tracked.get(0).getSessionID());
        }

        [Fact]
        public void TheSubtractionMaskHoldsEverythingOutsideThePolygon()
        {
            byte[] mask = BackgroundSubstractionFilter.ConvertPolygonToInvertedBitmap(
                new[] { new PointF(2, 2), new PointF(8, 2), new PointF(8, 6), new PointF(2, 6) }, 10, 8);
            // The mask is row-major and 10 wide, so index 45 is pixel (5,4), inside the polygon,
            // giving 0; (0,0), (9,4) and (5,7) lie outside, giving 1.
            Assert.Equal(1, mask[0]);
            Assert.Equal(0, mask[4 * 10 + 5]);
            Assert.Equal(1, mask[4 * 10 + 9]);
            Assert.Equal(1, mask[7 * 10 + 5]);
        }

        [Fact]
        public void EachSensitivityLevelGivesItsValues()
        {
            // Index 7 is the threshold in hundredths, since Camera.Engine divides it by 100;
            // Custom gives eight zeros.
            Assert.Equal(99, InfraredSensitivity.GetValues(InfraredSensitivity.Level.Low)[7]);
            Assert.Equal(new[] { 3, 0, 0, 1000, 0, 0, 0, 80 }, InfraredSensitivity.GetValues(InfraredSensitivity.Level.Middle));
            Assert.Equal(8, InfraredSensitivity.GetValues(InfraredSensitivity.Level.High)[0]);
            Assert.Equal(20, InfraredSensitivity.GetValues(InfraredSensitivity.Level.VeryHigh)[7]);
            Assert.Equal(100, InfraredSensitivity.GetValues(InfraredSensitivity.Level.HighBrightness)[1]);
            Assert.Equal(new int[8], InfraredSensitivity.GetValues(InfraredSensitivity.Level.Custom));
        }
    }
}
