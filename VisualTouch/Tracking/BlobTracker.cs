/*
 * Turns foreground pixels, fed in row-major order through AddBlobPixel, into runs stored in the
 * BlobLineCollection, and then into blobs. Reading BufferedBlobs closes the open run, groups all
 * runs and caches the result together with the filtered blobs. FinishTracking merges those blobs
 * into the processed list and clears the collection.
 */
using System;

namespace VisualTouch.Tracking
{
  public class BlobTracker
  {
    private short bx = -1;
    private short by = -1;

    private short x;
    private short y;
    private short min = -1;
    private short max = -1;
    private int id;
    private int c;
    
    private BlobLine bl;
    private BlobLineCollection blc;
    private BlobList ProcessedBlobs;
    private BlobList _BufferedBlobs;
    private BlobList _FilteredBlobs;
      
    public BlobTracker(BlobLineCollection blc, BlobList bloblist)
    {
      this.blc = blc;

      this.ProcessedBlobs = bloblist;
    }

    // buffered list for keeping blobs on current frame

    public BlobList BufferedBlobs
    {
        get
        {
            // The list is built on the first read only; later reads return the same list, even
            // after more pixels are added.
            if ((this._BufferedBlobs == null) && (blc !=null))
            {

            if ((max != -1) && (min != -1))
            {

                max = this.bx;
                bl = new BlobLine(min, max, this.by, id);
                blc.add(bl);
                bl = null;
            }

            

            this._BufferedBlobs = blc.getBlobList(out this._FilteredBlobs);

        
            }

            return this._BufferedBlobs;
         
        }
       
        
    }

    // filtered list for keeping blobs that are out of acceptable range
    public BlobList FilteredBlobs
    {
        get
        {
            return this._FilteredBlobs;
        }

    }
      
    public void AddBlobPixel(short x, short y)
    {
      // On the same row, a gap of more than 2 columns closes the current run: pixels at 10, 11, 12
      // and then 16 store run 10–12 and start a new run at 16. A change of row closes the previous
      // row's run.
      if (y == by)
      {
        if (Math.Abs(x - bx) > 2)
        {
          max = bx;
          bl = new BlobLine(min, max, y, id);
          blc.add(bl);
          bl = null;
          id++;
          min = x;
        }
      }
      
      else
      {
        if (by != -1)
        {
          max = bx;
          bl = new BlobLine(min, max, by, id);
          blc.add(bl);
          bl = null;
          id++;
        }
        min = x;
      }
      bx = x;
      by = y;
      
    }

    /// <summary>
    /// This should be called at the end of every frame, blobs shoud be merged after detection on current frame
    /// </summary>
    /// <param name="maxHistory"></param>
    /// <returns></returns>
    public BlobList FinishTracking(byte maxHistory)
    {

        // With no processed list nothing is merged. FilteredBlobs is only set once BufferedBlobs
        // has been read.
        if (this.ProcessedBlobs != null)
        {
            this.ProcessedBlobs.merge(this.BufferedBlobs, maxHistory);
            this.blc.clear();
        }
      return (this.FilteredBlobs);
    }

  }
}
