/*
 * Mutable 2D vector of doubles with Euclidean length and scalar scaling; the int constructor just
 * widens to double.
 */
using System;

namespace VisualTouch.Helper
{
	/// <summary>
	/// Vector class
	/// </summary>
	public class Vector
	{
		public Vector(int x, int y)
		{
			X = x;
			Y = y;
		}

		public Vector(double x, double y)
		{
			X = x;
			Y = y;
		}

		public double X {get;set;}
		public double Y {get;set;}

		public double Length
		{
			get
			{
				// E.g. (3, 4) gives sqrt(9 + 16) = 5.
				return Math.Sqrt(X * X + Y * Y);
			}
		}

		public static Vector Multiply(double scalar, Vector vector)
		{
			return new Vector(scalar*vector.X, scalar*vector.Y);
		}

	}
}
