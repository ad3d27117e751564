/*
 * Intersects rays with an axis-aligned box given by two opposite corners, using the slab method to
 * narrow an entry/exit parameter interval axis by axis. On a hit, IntersectionTest fills an
 * IntersectInfo with the entry point, a face normal chosen by tolerance, and this object. When the
 * material has a texture, it also calls textureMap. That call rewrites the material's texture axes
 * and colour, so the shared Material is changed as a side effect of every textured hit.
 */
namespace Raytracer2
{
    public class BoundingBox : Object3D//oggetto box, comodo per limitare il volume di ricerca nelle scene complesse
    {
        /// <summary>
        /// (x, y, z) act as the lower bounds and (x1, y1, z1) as the upper bounds in the
        /// parallel-ray checks below.
        /// </summary>
        float x ;
        float y ;
        float z ;
        float x1 ;
        float y1 ;
        float z1 ;
        public BoundingBox(float x, float y, float z, float x1, float y1, float z1, Material Material)
        {
            Name = "NoNameBox";
            this.x1 = x1;
            this.y1 = y1;
            this.z1 = z1;
            this.x = x;
            this.y = y;
            this.z = z;
            this.Material = Material;
        }

        /// <summary>
        /// `to` is used as the ray direction, since hit points are computed as from + t*to rather
        /// than as a point on a segment.
        /// </summary>
        public override IntersectInfo IntersectionTest(Vector from, Vector to)
        {
            float t1, t2, t3, t4, t5, t6;
            // ts and ti hold the running entry and exit parameters. They start very wide so the
            // first slab always narrows them.
            float ts = -1000000000000000;
            float ti = 1000000000000000;
            IntersectInfo i = new IntersectInfo();
            // A zero direction component means the ray runs parallel to that slab. It can only hit
            // if the origin already lies between the two planes on that axis.
            if (to.x == 0)
            {
                if ((from.x < x) || (from.x > x1))
                {
                    i.DoesIntersect = false;
                    return i;
                }
            }
            if (to.y == 0)
            {
                if ((from.y < y) || (from.y > y1))
                {
                    i.DoesIntersect = false;
                    return i;
                }
            }
            if (to.z == 0)
            {
                if ((from.z < z) || (from.z > z1))
                {
                    i.DoesIntersect = false;
                    return i;
                }
            }
            // Example: x=2, x1=4, from.x=0, to.x=1 gives t1=2 and t2=4, so ts becomes 2 and ti
            // becomes 4.
            t1 = (x - from.x) / to.x;
            t2 = (x1 - from.x) / to.x;
            float t;
            // The swap keeps t1 as the near plane when the direction component is negative.
            if (t1 > t2)
            {
                t = t1;
                t1 = t2;
                t2 = t;
            }
            if (t1 > ts)
            {
                ts = t1;
            }
            if (t2 < ti)
            {
                ti = t2;
            }
            // An empty interval, or an exit behind the origin, means no hit. Later axes can only
            // shrink the interval further, so this returns early.
            if (ts > ti || ti < 0)
            {
                i.DoesIntersect = false;
                //non colpisce
                return i;
            }
            t3 = (y - from.y) / to.y;
            t4 = (y1 - from.y) / to.y;
            if (t3 > t4)
            {
                t = t3;
                t3 = t4;
                t4 = t;
            }
            if (t3 > ts)
            {
                ts = t3;
            }
            if (t4 < ti)
            {
                ti = t4;
            }
            if (ts > ti || ti < 0)
            {
                i.DoesIntersect = false;
                return i;
                //non colpisce
            }
            t5 = (z - from.z) / to.z;
            t6 = (z1 - from.z) / to.z;
            if (t5 > t6)
            {
                t = t5;
                t5 = t6;
                t6 = t;
            }
            if (t5 > ts)
            {
                ts = t5;
            }
            if (t6 < ti)
            {
                ti = t6;
            }
            if (ts > ti || ti < 0)
            {
                i.DoesIntersect = false;
                return i;
                //non colpisce
            }
            i.DoesIntersect = true;
            // The reported point is at ts, the latest entry parameter across all three slabs.
            i.Posizione = new Vector(from.x + ts * to.x, from.y + ts * to.y, from.z + ts * to.z);
            i.Corrente = this;

            // Each face is matched within 0.0001. On edges and corners several tests match, and
            // the last one wins, so z faces override y faces, which override x faces.
            if ((i.Posizione.x <= x + 0.0001) && (i.Posizione.x >= x - 0.0001))//controllo normali
            {
                i.Normale = new Vector(-1, 0, 0);
            }
            if ((i.Posizione.x <= x1 + 0.0001) && (i.Posizione.x >= x1 - 0.0001))
            {
                i.Normale = new Vector(1, 0, 0);
            }
            if ((i.Posizione.y <= y + 0.0001) && (i.Posizione.y >= y - 0.0001))
            {
                i.Normale = new Vector(0, -1, 0);
            }
            if ((i.Posizione.y <= y1 + 0.0001) && (i.Posizione.y >= y1 - 0.0001))
            {
                i.Normale = new Vector(0, 1, 0);
            }
            if ((i.Posizione.z <= z + 0.0001) && (i.Posizione.z >= z - 0.0001))
            {
                i.Normale = new Vector(0, 0, -1);
            }
            if ((i.Posizione.z <= z1 + 0.0001) && (i.Posizione.z >= z1 - 0.0001))
            {
                i.Normale = new Vector(0, 0, 1);
            }


            // The texture colour is written into the shared Material, not into the IntersectInfo.
            if (this.Material.texture != null)
            {
                this.Material.Color = textureMap(i);
            }
            return i;
        }
          private Color textureMap(IntersectInfo info)
          {
              // The exact float comparisons work because the normals above are built only from the
              // literals 0, 1 and -1.
              if (info.Normale.x == 1f)
              {
                  Material.TextX = new Vector(0f, 0f, 1f);
                  Material.TextY = new Vector(0f, -1f, 0f);
              }

              if (info.Normale.x == -1f)
              {
                  Material.TextX = new Vector(0f, 0f, -1f);
                  Material.TextY = new Vector(0f, -1f, 0f);
              }

              if (info.Normale.y == 1f)
              {
                  Material.TextX = new Vector(0f, 0f, 1f);
                  Material.TextY = new Vector(1f, 0f, 0f);
              }

              if (info.Normale.y == -1f)
              {
                  Material.TextX = new Vector(0f, 0f, -1f);
                  Material.TextY = new Vector(1f, 0f, 0f);
              }

              if (info.Normale.z == 1f)
              {
                  Material.TextX = new Vector(0f, -1f, 0f);
                  Material.TextY = new Vector(-1f, 0f, 0f);
              }
              if (info.Normale.z == -1f)
              {
                  Material.TextX = new Vector(0f, -1f, 0f);
                  Material.TextY = new Vector(1f, 0f, 0f);
              }

              // Crossing a face axis with the hit position and summing the components gives a
              // scalar that varies along that face. It is then scaled into texel units.
              Vector ax = Vector.ProdottoVettoriale(Material.TextY, info.Posizione);
              Vector ay = Vector.ProdottoVettoriale(Material.TextX, info.Posizione);

              float texAx = ((ax.x + ax.y + ax.z) * Material.TextureScaleX);
              float texAy = ((ay.x + ay.y + ay.z) * Material.TextureScaleY);

              // These loops wrap the coordinate into the range 0 to Width. Example with Width 256:
              // -10 becomes 246, and 600 becomes 344 and then 88. Zero is pushed up to 256 and
              // then back down to 0.
              while (texAx <= 0)
              {
                  texAx = texAx + Material.texture.Width;
              }

              while (texAx >= Material.texture.Width)
              {
                  texAx = texAx - Material.texture.Width;
              }

              while (texAy <= 0)
              {
                  texAy = texAy + Material.texture.Height;
              }

              while (texAy >= Material.texture.Height)
              {
                  texAy = texAy - Material.texture.Height;
              }
              return new Color(Material.texture.GetPixel((int)texAx, (int)texAy));
          }
        /// <summary>
        /// Returns Name, which is "NoNameBox" unless changed after construction.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
