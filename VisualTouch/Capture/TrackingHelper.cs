/*
 * Even-odd ray test for whether a point lies inside a polygon; fewer than three vertices always
 * gives false.
 */
using System.Drawing;

namespace VisualTouch.Video
{
	public class TrackingHelper
	{
		public TrackingHelper()
		{
		}
	
		public static bool PointInPolygon(PointF p, PointF[] poly) 
		{
			PointF p1, p2;

			bool oddNodes = false; 
			if (poly.Length < 3)
			{
				return oddNodes;
			}
			PointF pj = new PointF(poly[poly.Length-1].X, poly[poly.Length-1].Y);

			for (int i=0; i<poly.Length; i++)
			{
				PointF pi = new PointF(poly[i].X, poly[i].Y);
				
				if (pi.X > pj.X) 
				{
					p1 = pj;
					p2 = pi;
				}
				else 
				{
					p1 = pi;
					p2 = pj;
				}

				// Toggles when the edge spans p.X and p's Y is smaller than the edge's Y there;
				// sorting p1, p2 by X fixes the cross-product sign.
				if ((pi.X < p.X) == (p.X <= pj.X) && ((double)p.Y - p1.Y)*(p2.X - p1.X) 
					< ((double)p2.Y - p1.Y)*(p.X - p1.X)) 
				{
					oddNodes = !oddNodes;
				}

				pj = pi;
			}
			return oddNodes;
		}
	}
}
