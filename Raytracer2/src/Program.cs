namespace Raytracer2
{
	using System;
	using System.Windows.Forms;
	public class Program
	{
		/// <summary>
		/// Shows the splash, then the main window; Form1_Load replaces the empty lists.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.Run(new RayTracer2.splash());
			Application.Run(new Form1(1, new Object3D[0], new Light[0]));
		}
	}
}
