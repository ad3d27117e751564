/*
 * Implements a sphere scene object with optional spherical texture mapping and bump mapping.
 * IntersectionTest solves the ray–sphere quadratic, picks a root depending on Inversenormals, and
 * builds the hit point and normal. When the paths are set, it then writes a texel into the
 * material colour and perturbs the normal from the bump map. The constructor and aggiornaTexture
 * load the images these lookups read.
 */
namespace Raytracer2
{

    using System;
    using System.Windows.Forms;
    using System.Drawing;
	/// <summary>
	/// Summary description for Sphere.
	/// </summary>
	public class Sphere : Object3D
	{
		public float x;
		public float y;
		public float z;
		public float raggio;
		public Sphere( float x, float y, float z, float raggio, Material  Material)
		{
            Name = "NoNameSphere";
            this.x=x;
			this.y=y;
			this.z=z;
			this.raggio=raggio;
			this.Material = Material;
            if (Material.bumpMapPath != null)
            {
                using (Image immagine = System.Drawing.Image.FromFile(this.Material.bumpMapPath)) this.Material.bumpMap = new Bitmap(immagine);
            }
            if (Material.texturePath != null)
            {
                using (Image immagine = System.Drawing.Image.FromFile(this.Material.texturePath)) this.Material.texture = new Bitmap(immagine);
            }
        }

        public override IntersectInfo IntersectionTest(Raytracer2.Vector from, Raytracer2.Vector to)
        {
            float PI = 3.1415f;


            IntersectInfo intersection = new IntersectInfo();
			// Normalising makes the quadratic's leading term 1, so q and c below are its b and c.
			to=to.normalizzato();
			float dist;
			float distance1;
			float q = 2 * ( to.x * (from.x - this.x) + to.y * (from.y - this.y) + to.z * (from.z - this.z));
			float c;
			float a1 = (from.x-this.x)*(from.x-this.x);
			float a2 = (from.y-this.y)*(from.y-this.y);
			float a3 = (from.z-this.z)*(from.z-this.z);
			c = (a1 + a2 + a3) - this.raggio* this.raggio;
			// Example: from the origin along (0,0,1), centre (0,0,10), radius 2: q = −20, c = 96,
			// discrim = 16.
			float discrim = q * q - 4.0f * c;
			if (discrim < 0)
			{
				intersection.DoesIntersect = false;
				return intersection;
			}
			float rootdiscrim = (float)System.Math.Sqrt(discrim);
			// Roots are kept doubled as −q ± √discrim and halved after the choice; in the example
			// they are 24 and 16.
			dist = -q + rootdiscrim;
			distance1 = -q - rootdiscrim;
			if (dist<0 && distance1<0)
			{
				return intersection;
			}
			// Inverted spheres take the far root and flip the normal, so the inside surface faces
			// the ray.
			if (this.Material.Inversenormals)
			{
				dist = System.Math.Max(dist,distance1);
			}
			else
			{
				// The nearer root, unless it lies behind the origin, as for a ray that starts inside.
				dist = distance1 < 0 ? dist : System.Math.Min(dist,distance1);
			}
			// In the example min(24,16) halved gives 8, so the hit point is (0,0,8) with normal
			// (0,0,−1).
			dist /= 2;
			intersection.DoesIntersect=true;
			intersection.Posizione = new Vector(from.x+ dist*to.x,from.y+ dist*to.y,from.z+ dist*to.z);
			intersection.Normale= new Vector(intersection.Posizione.x - this.x,intersection.Posizione.y - this.y,intersection.Posizione.z - this.z).normalizzato();
			if (this.Material.Inversenormals)
			{
				intersection.Normale*=-1;
			}
			intersection.Corrente=this;
			if (this.Material.texturePath!=null)//trasforma qualche punto in colore
			{
				// v is the angle from −TextY to the normal over π, running 0 to 1 from pole to
				// pole.
				float angolo = (float)System.Math.Acos(-1*Vector.ProdottoScalare(this.Material.TextY,intersection.Normale));
				float v = angolo/PI;
				// The angle to TextX within that slice, over 2π, covers half a turn (0 to 0.5).
				// The sign of (TextY × TextX)·N then picks u or 1−u to cover the other half.
				float angolo2 =(float)( System.Math.Acos(Vector.ProdottoScalare(intersection.Normale,this.Material.TextX)/System.Math.Sin(angolo))/(2*PI));
				float u;
				if (Vector.ProdottoScalare(Vector.ProdottoVettoriale(this.Material.TextY,this.Material.TextX),intersection.Normale)>0)
				{
					u= angolo2;
				}
				else
				{
					u=1-angolo2;
				}
				u=u*this.Material.texture.Width;
				v= this.Material.texture.Height*v;
				// Texels on the border or outside the image are skipped, and the colour stays as
				// it was.
				if (u>0 && v>0 && u<this.Material.texture.Width && v<this.Material.texture.Height)
				{
					// The texel goes into the Material's Color, which DiffuseLighting reads as the
					// surface colour.
					intersection.Corrente.Material.Color = new Color(this.Material.texture.GetPixel((int)u,(int)v));
				}
			}
            if (this.Material.bumpMapPath != null)
            {
                // Same mapping as the texture, using the bump-map axes.
                float angolo = (float)System.Math.Acos(-1 * Vector.ProdottoScalare(this.Material.bumpMapY, intersection.Normale));
                float v = angolo / PI;
                float angolo2 = (float)(System.Math.Acos(Vector.ProdottoScalare(intersection.Normale, this.Material.bumpMapX) / System.Math.Sin(angolo)) / (2 * PI));
                float u;
                if (Vector.ProdottoScalare(Vector.ProdottoVettoriale(this.Material.bumpMapY, this.Material.bumpMapX), intersection.Normale) > 0)
                {
                    u = angolo2;
                }
                else
                {
                    u = 1 - angolo2;
                }
                u = u * this.Material.bumpMap.Width;
                v = this.Material.bumpMap.Height * v;
                if (u > 0 && v > 0 && u < this.Material.bumpMap.Width && v < this.Material.bumpMap.Height)
                {
                    float xb, yb, zb;
                    // Red maps to the normal component as R/30 − 1, and green and blue to the
                    // tangents as value/128 − 1. A pixel of (128,128,128) gives yb = zb = 0 and
                    // leaves the normal's direction unchanged.
                    xb = (this.Material.bumpMap.GetPixel((int)u, (int)v).R / 30f) - 1;
                    yb = (this.Material.bumpMap.GetPixel((int)u, (int)v).G / 128f) - 1;
                    zb = (this.Material.bumpMap.GetPixel((int)u, (int)v).B / 128f) - 1;

                    Raytracer2.Vector nz = intersection.Normale.normalizzato();
                    // A fixed reference vector builds a tangent frame: bn = Rifv × nz and v3 = nz
                    // × bn are both perpendicular to the normal.
                    Raytracer2.Vector Rifv = new Vector(0.33f, -1, 0.33f).normalizzato();

                    Raytracer2.Vector bn = Vector.ProdottoVettoriale(Rifv, nz);
                    Raytracer2.Vector v3 = Vector.ProdottoVettoriale(nz, bn);

                    bn = bn.normalizzato();
                    v3 = v3.normalizzato();

                    Raytracer2.Vector normalePerturbata = new Vector(    (xb * nz.x) + (yb * bn.x) + (zb * v3.x),
                                                                        (xb * nz.y) + (yb * bn.y) + (zb * v3.y),
                                                                        (xb * nz.z) + (yb * bn.z) + (zb * v3.z)   );
                    // The shader sees the perturbed normal; the hit point itself is unchanged.
                    intersection.Normale = normalePerturbata.normalizzato();
                }
            }
            return intersection;
		}

		public override string ToString()
		{
			return this.Name;
		}
        public void aggiornaTexture()
        {
            if (this.Material.bumpMapPath!=null)
            {
                using (Image immagine = System.Drawing.Image.FromFile(this.Material.bumpMapPath)) this.Material.bumpMap = new Bitmap(immagine);
            }
            if (this.Material.texturePath != null)
            {
                using (Image immagine = System.Drawing.Image.FromFile(this.Material.texturePath)) this.Material.texture = new Bitmap(immagine);
            }
        }
    }
}
