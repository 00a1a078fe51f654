/*
 * Static helpers for angle conversion and normalization and for ellipse geometry, with no shared
 * state. PolarToPoint turns an angle in degrees into a point on an ellipse; ComputeAngleDegrees
 * and PolarToPointRounded build on it, and ComputeAngleDegrees then reads the point's direction
 * back through Atan2Degrees. TryPushRectangleOut calls RayEllipseDistance on each rectangle corner
 * to decide whether the rectangle sits inside an ellipse, and to work out how far it can move.
 */
using System.Drawing;

namespace DravoTec.WinForms
{
	internal class GeometryUtils
	{
		public const double Epsilon = 1e-13;
		/// <summary>
		/// Private so the class cannot be instantiated; every member is static.
		/// </summary>
		private GeometryUtils()
		{
		}

		/// <summary>
		/// The small offset lets a value just under an integer, left there by rounding error, floor
		/// to that integer: 3 - 1e-14 floors to 3, not 2.
		/// </summary>
		public static double FloorTolerant (double value)
		{
			return System.Math.Floor(value + 1e-13);
		}

		public static double CeilingTolerant (double value)
		{
			return System.Math.Ceiling(value - 1e-13);
		}

		public static double DegreesToRadians (double degrees)
		{
			return degrees * 3.141592653589793 / 180.0;
		}

		public static double RadiansToDegrees (double radians)
		{
			return radians * 180.0 / 3.141592653589793;
		}

		/// <summary>
		/// Gives the distance from the point to the ellipse edge along the ray from the center:
		/// positive inside, negative outside. Radii 10 and 5 with the point at offset (3,4): the
		/// edge radius is sqrt(2500/(100*0.64+25*0.36)) ≈ 5.85, and the point is 5 away, so the
		/// result is ≈ 0.85.
		/// </summary>
		public static double RayEllipseDistance (int x, int y, int centerX, int centerY, int radiusX, int radiusY)
		{
			double angle;
			angle = 0.0;
			x -= centerX;
			y -= centerY;
			// On either axis the slope is zero or undefined, so the radius on that axis is used
			// directly; the center itself returns the larger radius.
			if (x == 0 || y == 0)
				return (x == 0 && y == 0) ? (double)System.Math.Max(radiusX, radiusY) : (x == 0 ? (double)radiusY - System.Math.Abs((double)y) : (double)radiusX - System.Math.Abs((double)x));
			double slope = (double)y / (double)x;
			// Atan loses the quadrant, but only sin² and cos² are used below, so the sign does not
			// matter.
			angle = System.Math.Atan(slope);
			double sin = System.Math.Sin(angle);
			double cos = System.Math.Cos(angle);
			double radiusXSquared = (double)radiusX * (double)radiusX;
			double radiusYSquared = (double)radiusY * (double)radiusY;
			double ellipseRadius = System.Math.Sqrt(radiusXSquared * radiusYSquared / (radiusXSquared * sin * sin + radiusYSquared * cos * cos));
			double pointDistance = System.Math.Sqrt((double)x * (double)x + (double)y * (double)y);
			return ellipseRadius - pointDistance;
		}

		/// <summary>
		/// Returns false, with rect unchanged, as soon as any corner lies outside the ellipse.
		/// Otherwise it shifts rect by half the smallest corner clearance in direction angle, which
		/// is passed straight to Cos and Sin and so is in radians.
		/// </summary>
		public static bool TryPushRectangleOut (ref System.Drawing.Rectangle rect, ref System.Drawing.Rectangle ellipseBounds, double angle)
		{
			double minDistance;
			int radiusX;
			int radiusY;
			int centerX;
			int centerY;
			double distance;
			radiusX = ellipseBounds.Width / 2;
			radiusY = ellipseBounds.Height / 2;
			centerX = (ellipseBounds.X + ellipseBounds.Right) / 2;
			centerY = (ellipseBounds.Y + ellipseBounds.Bottom) / 2;
			distance = RayEllipseDistance(rect.Right, rect.Y, centerX, centerY, radiusX, radiusY);
			if (distance < 0.0)
				return false;
			minDistance = distance;
			distance = RayEllipseDistance(rect.Right, rect.Bottom, centerX, centerY, radiusX, radiusY);
			if (distance < 0.0)
				return false;
			if (distance < minDistance)
				minDistance = distance;
			distance = RayEllipseDistance(rect.X, rect.Bottom, centerX, centerY, radiusX, radiusY);
			if (distance < 0.0)
				return false;
			if (distance < minDistance)
				minDistance = distance;
			distance = RayEllipseDistance(rect.X, rect.Y, centerX, centerY, radiusX, radiusY);
			if (distance < 0.0)
				return false;
			if (distance < minDistance)
				minDistance = distance;
			// The int cast truncates toward zero, so a shift smaller than one pixel leaves the
			// coordinate unchanged.
			rect.X = rect.X + (int)(minDistance * System.Math.Cos(angle) / 2.0);
			rect.Y = rect.Y + (int)(minDistance * System.Math.Sin(angle) / 2.0);
			return true;
		}

		/// <summary>
		/// Wraps into [0, 360) by repeated steps, so the loop count grows with the size of the
		/// input; 725 becomes 5 and -30 becomes 330.
		/// </summary>
		public static void NormalizeAngle (ref double angle)
		{
			while (angle >= 360.0)
			{
				angle = angle - 360.0;
			}
			while (angle < 0.0)
			{
				angle = angle + 360.0;
			}
		}

		public static void NormalizeAngle (ref short angle)
		{
			while (angle >= 360)
			{
				angle = (short)(angle - 360);
			}
			while (angle < 0)
			{
				angle = (short)(angle + 360);
			}
		}

		public static void NormalizeAngle (ref int angle)
		{
			while (angle >= 360)
			{
				angle -= 360;
			}
			while (angle < 0)
			{
				angle += 360;
			}
		}

		/// <summary>
		/// When the radii differ by 2 or less the ellipse is treated as a circle and the angle is
		/// returned as is.
		/// </summary>
		public static double ComputeAngleDegrees (double angle, int radiusX, int radiusY)
		{
			double x;
			double y;
			double result;
			if (System.Math.Abs(radiusX - radiusY) <= 2)
			{
				return angle;
			}
			PolarToPoint(angle, radiusX, radiusY, 0, 0, out x, out y);
			result = Atan2Degrees(x, y);
			// Atan2 returns values in (-180, 180]. A negative result is moved into [0, 360) only
			// when the input angle was positive, so negative inputs keep a negative answer.
			if (result < 0.0 && angle > 0.0)
			{
				result += 360.0;
			}
			return result;
		}

		public static double Atan2Degrees (double x, double y)
		{
			// The parameters are named (x, y) but passed to Atan2 as (y, x), which gives the
			// direction of the point (x, y).
			return RadiansToDegrees(System.Math.Atan2(y, x));
		}

		public static void PolarToPoint (double angle, int radiusX, int radiusY, int centerX, int centerY, out double x, out double y)
		{
			double radians;
			double sin;
			double cos;
			radians = DegreesToRadians(angle);
			sin = System.Math.Sin(radians);
			cos = System.Math.Cos(radians);
			if (sin == 0.0 && cos == 0.0)
			{
				sin = 0.0;
				cos = 1.0;
			}
			y = centerY + radiusY * sin;
			x = centerX + radiusX * cos;
		}

		public static void PolarToPointRounded (double angle, int radiusX, int radiusY, int centerX, int centerY, out int x, out int y)
		{
			double exactX;
			double exactY;
			PolarToPoint(angle, radiusX, radiusY, centerX, centerY, out exactX, out exactY);
			// Floor(v + 0.5) rounds halves upward: 2.5 gives 3 and -2.5 gives -2.
			y = (int)System.Math.Floor(exactY + 0.5);
			x = (int)System.Math.Floor(exactX + 0.5);
		}

		/// <summary>
		/// Returns how far angle differs from the direction of a point derived from the ellipse.
		/// Near-circular radii return angle unchanged.
		/// </summary>
		public static double ComputeEllipseArcAngle (double angle, double radiusX, double radiusY, bool flip)
		{
			double pointX;
			double pointY;
			double radians;
			double parameter;
			double sin;
			double cos;
			if (System.Math.Abs(radiusX - radiusY) <= 2.0)
			{
				return angle;
			}

			radians = DegreesToRadians(angle);
			parameter = System.Math.Atan2(-(radiusY * radiusY * System.Math.Tan(radians)), radiusX * radiusX);
			sin = System.Math.Sin(parameter);
			cos = System.Math.Cos(parameter);
			pointX = (radiusX * radiusY * System.Math.Cos(parameter + radians)) / System.Math.Sqrt(radiusX * radiusX * sin * sin + radiusY * radiusY * cos * cos);
			pointY = (radiusX * radiusY * System.Math.Sin(parameter + radians)) / System.Math.Sqrt(radiusX * radiusX * sin * sin + radiusY * radiusY * cos * cos);
			// With flip set, or angle in [-270, -90), angle is moved by 180 degrees before the
			// difference is taken.
			if (flip || (angle < -90.0 && angle >= -270.0))
				angle = angle - 180.0;
			return angle - Atan2Degrees(pointX, pointY);
		}

		/// <summary>
		/// Gives floor and ceiling of the square root, raising upper until lower*upper is at least
		/// value: 7 gives 2 and 4, 6 gives 2 and 3, and 9 gives 3 and 3.
		/// </summary>
		public static void IntegerSqrtBounds (int value, out int lower, out int upper)
		{
			double root;
			root = System.Math.Sqrt((double)value);
			lower = (int)System.Math.Floor(root);
			upper = (int)System.Math.Ceiling(root);
			if (lower * upper < value)
			{
				upper++;
			}
		}

		public static double Distance (System.Drawing.Point first, System.Drawing.Point second)
		{
			return System.Math.Sqrt((double)(((first.X - second.X) * (first.X - second.X)) + ((first.Y - second.Y) * (first.Y - second.Y))));
		}
	}
}
