/*
 * Describes a point light by position and intensity, with hard shadows on and sampled soft shadows
 * off by default.
 */
namespace Raytracer2
{
	/// <summary>
	/// Summary description for Light.
	/// </summary>
	public class Light
	{
		public Vector Posizione;
		public float Intensity;
		public bool Ombre;
		public bool OmbreProgressive;
		public Light(float x,float y,float z,float Intensity)
		{
			Posizione=new Vector(x,y,z);
			this.Intensity=Intensity;
			Ombre = true;
			OmbreProgressive=false;
		}
        public override string ToString()
        {
            return Posizione.ToString()+"; Intensity="+Intensity.ToString();
        }
	}
}
