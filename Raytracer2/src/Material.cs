/*
 * Holds a surface's colour, shading switches, reflection and refraction levels, index of
 * refraction, and texture and bump-map images with their scales and axes. Plane and Sphere load
 * the bitmaps from the path fields. Their intersection tests also write texture colours into
 * Color, so objects sharing one Material share those changes.
 */
namespace Raytracer2
{
    using System.Drawing;

	public class Material
	{

		public Color Color;
		public bool Specular;
		public float ReflectionLevel;
		public float RefractionLevel;
		public float IndexOfRefraction;
		public bool Illuminable;

		public string texturePath;
        public string bumpMapPath;
		public System.Drawing.Bitmap texture;
        public System.Drawing.Bitmap bumpMap;
		public float TextureScaleX;
		public float TextureScaleY;
        public float bumpScaleX;
        public float bumpScaleY;
		public Vector TextX;
		public Vector TextY;
        public Vector bumpMapX;
        public Vector bumpMapY;
        public bool Inversenormals;
        public string name;
		/// <summary>
		/// Defaults: a white, illuminable, specular surface with no reflection or refraction and
		/// index 1. It has no images, scale 1, and texture axes along x and z.
		/// </summary>
		public Material()
		{
			Color = new Color(1.0f,1.0f,1.0f);
			Specular=true;
			ReflectionLevel=0.0f;
			RefractionLevel = 0.0f;
			IndexOfRefraction = 1.0f;
			Illuminable=true;
			texturePath=null;
            bumpMapPath = null;
			texture=null;
            bumpMap = null;
			TextureScaleX=1;  TextureScaleY=1;
            bumpScaleX = 1; bumpScaleY = 1;
            TextX = new Vector(1, 0, 0);
            TextY = new Vector(0, 0, 1);
        
            bumpMapX= new Vector(1, 0, 0);
            bumpMapY= new Vector(0, 0, 1);
            Inversenormals = false;
            name = "(Default)";

        }

		/// <summary>
		/// Bitmaps and Vector axes are shared with old as the same objects, not duplicated.
		/// </summary>
		public Material(Material old)
		{
			Color = old.Color;
			Specular=old.Specular;
			ReflectionLevel = old.ReflectionLevel;
			RefractionLevel = old.RefractionLevel;
			IndexOfRefraction = old.IndexOfRefraction;
			Illuminable=old.Illuminable;
            texturePath = old.texturePath;
            bumpMapPath = old.bumpMapPath;
			texture=old.texture;
            bumpMap = old.bumpMap;
            TextureScaleX = old.TextureScaleX;
			TextureScaleY = old.TextureScaleY;
			bumpScaleX = old.bumpScaleX;
            bumpScaleY = old.bumpScaleY;
			TextX =old.TextX;
			TextY=old.TextY;
            bumpMapX = old.bumpMapX;
            bumpMapY = old.bumpMapY;
            Inversenormals = old.Inversenormals;
            name = old.name;
		}

        public override string ToString()
        {
            return name;
        }
	}
}
