namespace Raytracer2
{
    using System;
	/// <summary>
	/// Point or direction in space. Nreflections counts the bounces of a ray; a vector made from
	/// another by normalizzato() or by the operators keeps that vector's count (the left one's
	/// for a difference).
	/// </summary>
	public class Vector
	{
		public float x;
		public float y;
		public float z;
		public int Nreflections;
		public Vector(float x,float y,float z)
		{
			this.x=x;
			this.y=y;
			this.z=z;
		}
		public Vector(Vector old) : this(old.x,old.y,old.z)
		{
			Nreflections=old.Nreflections;
		}
		public float norma()
		{
			return (float)Math.Sqrt(x*x+y*y+z*z);
		}
		public Vector normalizzato()
		{
			return this*(1/norma());
		}
		public static float ProdottoScalare(Vector a,Vector b)
		{
			return a.x*b.x+a.y*b.y+a.z*b.z;
		}
		public static Vector ProdottoVettoriale(Vector a,Vector b)
		{
			return new Vector(a.y*b.z-a.z*b.y,a.z*b.x-a.x*b.z,a.x*b.y-a.y*b.x);
		}
		public static float Distanza(Vector a,Vector b)
		{
			return (a-b).norma();
		}
		public static Vector operator -(Vector a,Vector b)
		{
			Vector v = new Vector(a.x-b.x,a.y-b.y,a.z-b.z);
			v.Nreflections=a.Nreflections;
			return v;
		}
		public static Vector operator *(float k,Vector a)
		{
			Vector v = new Vector(k*a.x,k*a.y,k*a.z);
			v.Nreflections=a.Nreflections;
			return v;
		}
		public static Vector operator *(Vector a,float k)
		{
			return k*a;
		}
		public override string ToString()
		{
			return "("+x+"; "+y+"; "+z+")";
		}
	}
}
