namespace Raytracer2
{
	/// <summary>
	/// Colour with r, g and b on a 0..1 scale; lighting may push a channel outside it.
	/// </summary>
	public class Color
	{
		public float r;
		public float g;
		public float b;
		public Color(float r,float g,float b)
		{
			this.r=r;
			this.g=g;
			this.b=b;
		}
		public Color(System.Drawing.Color c) : this(c.R/255f,c.G/255f,c.B/255f)
		{
		}
		public static Color operator +(Color c1,Color c2)
		{
			return new Color(c1.r+c2.r,c1.g+c2.g,c1.b+c2.b);
		}
		public static Color operator /(Color c,float k)
		{
			return new Color(c.r/k,c.g/k,c.b/k);
		}
		/// <summary>
		/// Each channel is clamped to 0..255.
		/// </summary>
		public System.Drawing.Color ToColorWinForms()
		{
			return System.Drawing.Color.FromArgb(canale(r),canale(g),canale(b));
		}
		private static int canale(float valore)
		{
			return (int)System.Math.Max(0,System.Math.Min(255,valore*255));
		}
	}
}
