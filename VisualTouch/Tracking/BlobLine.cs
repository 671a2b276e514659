/*
 * A horizontal pixel run on row y spanning columns min to max inclusive; isAttached tests whether
 * another run joins it.
 */
using System;

namespace VisualTouch.Tracking
{
  public class BlobLine
  {
    private short min;
    private short max;
    private int id;
    private short y;

    public BlobLine(short min, short max, short y, int id)
    {
      this.min = min;
      this.max = max;
      this.id = id;
      this.y = y;
    }

    public short getMin()
    {
      return this.min;
    }

    public short getMax()
    {
      return this.max;
    }

    public short getY()
    {
      return this.y;
    }

    public int getID()
    {
      return this.id;
    }

    public bool isAttached(BlobLine bl)
    {
      // Runs attach when their rows are under 5 apart and their spans overlap with 5 pixels of
      // slack: 10–20 on row 3 and 24–30 on row 6 attach, since 24 < 25.
      if ((Math.Abs(bl.getY() - y) < 5)
       && ((bl.getMin() < (max + 5)) && (bl.getMax() > (min -5))))
      {
        return(true);
      }
      
      return(false);
    }
    
    public short getCenter()
    {
      return((short)((min + max) / 2));
    }
  }
}
