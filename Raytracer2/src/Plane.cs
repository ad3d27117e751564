/*
 * Implements an infinite plane n·p + d = 0 as a scene object, with an optional texture lookup on
 * each hit. The constructor and aggiornaTexture load the material's images from their paths.
 * IntersectionTest solves for the ray distance and fills an IntersectInfo. When a texture is
 * loaded, it also writes the texel colour into the material for the shader to read.
 */
namespace Raytracer2
{
    public class Plane : Object3D
    {
        private float d;
        private Vector Normale;
        public Plane(Raytracer2.Vector Normale, float d, Material Material)
        {
            Name = "NoNamePlane";
            this.Normale = Normale;
            this.d = d;
            this.Material = Material;
            if (Material.bumpMapPath != null)
            {
                // The using block disposes the file-backed Image after copying it into a new
                // Bitmap, which releases the lock Image.FromFile holds on the file.
                using (System.Drawing.Image immagine = System.Drawing.Image.FromFile(this.Material.bumpMapPath)) this.Material.bumpMap = new System.Drawing.Bitmap(immagine);
            }
            if (Material.texturePath != null)
            {
                using (System.Drawing.Image immagine = System.Drawing.Image.FromFile(this.Material.texturePath)) this.Material.texture = new System.Drawing.Bitmap(immagine);
            }
        }
        public override IntersectInfo IntersectionTest(Raytracer2.Vector from, Raytracer2.Vector to)
        {
            IntersectInfo intersection = new IntersectInfo();
            float dist;
            float k = Vector.ProdottoScalare(this.Normale, to);
            // k ≥ 0 means the ray is parallel to the plane or runs along the normal, so only the
            // side the normal faces can be hit.
            if (k >= 0)
            {
                return intersection;
            }
            float h = -1 * (Vector.ProdottoScalare(this.Normale, from) + this.d);
            // Distance is in units of the length of to, so to need not be normalised. Normal
            // (0,1,0), d = 5, from the origin along (0,−1,0): k = −1, h = −5, dist = 5, hit at
            // (0,−5,0).
            dist = h / k;
            // A plane behind the ray origin is missed.
            if (dist < 0)
            {
                return intersection;
            }
            intersection.DoesIntersect = true;
            intersection.Posizione = new Vector(from.x + dist * to.x, from.y + dist * to.y, from.z + dist * to.z);
            intersection.Normale = new Vector(this.Normale);
            intersection.Corrente = this;
            if (this.Material.texture != null)
            {
                // Texture coordinates come from cross products of the hit point with the texture
                // axes, summed and scaled.
                Vector ax = Vector.ProdottoVettoriale(this.Material.TextY, intersection.Posizione);
                Vector ay = Vector.ProdottoVettoriale(this.Material.TextX, intersection.Posizione);
                float x = (ax.x + ax.y + ax.z) * this.Material.TextureScaleX;
                float y = (ay.x + ay.y + ay.z) * this.Material.TextureScaleY;
                // % keeps the sign of a negative coordinate, so the loops below move it into [0,
                // width). An exact 0 goes to width and back to 0.
                x %= this.Material.texture.Width;
                y %= this.Material.texture.Height;
                while (x <= 0)
                {
                    x += this.Material.texture.Width;
                }
                while (x >= this.Material.texture.Width)
                {
                    x -= this.Material.texture.Width;
                }
                while (y <= 0)
                {
                    y += this.Material.texture.Height;
                }
                while (y >= this.Material.texture.Height)
                {
                    y -= this.Material.texture.Height;
                }
                // The texel is stored in the Material's Color, which DiffuseLighting reads as the
                // surface colour.
                intersection.Corrente.Material.Color = new Color(this.Material.texture.GetPixel((int)x, (int)y));
            }
            return intersection;
        }

        public override string ToString()
        {
            return this.Name;
        }
        /// <summary>
        /// Reloads both images from their current paths, as the constructor does.
        /// </summary>
        public void aggiornaTexture()
        {
            if (this.Material.bumpMapPath != null)
            {
                using (System.Drawing.Image immagine = System.Drawing.Image.FromFile(this.Material.bumpMapPath)) this.Material.bumpMap = new System.Drawing.Bitmap(immagine);
            }
            if (this.Material.texturePath != null)
            {
                using (System.Drawing.Image immagine = System.Drawing.Image.FromFile(this.Material.texturePath)) this.Material.texture = new System.Drawing.Bitmap(immagine);
            }
        }
    }
}
