/*
 * An integer 2D grid coordinate with value equality and component-wise arithmetic. Each operator
 * returns a new instance and leaves its operands unchanged, and operands must not be null.
 */
using System;

namespace CasualUtilities
{
	[Serializable]
	public class Index2D
	{
		public int x;
		public int y;
		
		public Index2D() {
			x = 0;
			y = 0;
		}
		
		public Index2D(int _a, int _b) {
			x = _a;
			y = _b;
		}
		
		public int a {
			get {return x;}
		}
		
		public int b {
			get {return y;}
		}
		
		public bool IsIn(int minX, int maxX, int minY, int maxY)
		{
			// The ranges are half-open: the minimum is included and the maximum is excluded. So
			// IsIn(0, 3, 0, 3) holds for (2, 0) but not for (3, 0).
			return (minX <= x) && (maxX > x) && (minY <= y) && (maxY > y);
		}
		
		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			
			Index2D objAsPoint = obj as Index2D; 
			if (objAsPoint == null) return false;
			
			return  x == objAsPoint.x
				&&  y == objAsPoint.y;
		}
		
		public bool Equals(Index2D other)
		{
			if (other == null) return false;
			
			return  x == other.x
				&&  y == other.y;
		}
		
		public override int GetHashCode()
		{
			// Equal coordinates give equal hashes. Swapped pairs such as (1, 2) and (2, 1) also
			// share a hash.
			return x ^ y;
		}
		
		public override string ToString()
		{
			return string.Format("({0},{1})", x, y);
		}
		
		// adding
		public static Index2D operator+ (Index2D left, Index2D right)
		{
			return new Index2D(left.x + right.x, left.y + right.y);
		}
		
		// subtracting
		public static Index2D operator- (Index2D left, Index2D right)
		{
			return new Index2D(left.x - right.x, left.y - right.y);
		}
		
		// scalar multiplication
		public static Index2D operator* (Index2D left, int right)
		{
			return new Index2D(left.x * right, left.y * right);
		}
		
		// component-wise multiplication
		public static Index2D operator* (Index2D left, Index2D right)
		{
			return new Index2D(left.x * right.x, left.y * right.y);
		}
	}
}
