namespace Raytracer2
{
	/// <summary>
	/// Flat convex face (triangle or quad). Its normal comes from the first three vertices in
	/// their order; like Plane only its front side can be hit.
	/// </summary>
	public class Polygon3D : Object3D
	{
		private Vector[] vertici;
		private Vector Normale;
		private float d;
		public Polygon3D(Vector[] vertici, Material Material)
		{
			Name = "NoNamePolygon";
			this.vertici = vertici;
			this.Material = Material;
			Normale = Vector.ProdottoVettoriale(vertici[1] - vertici[0], vertici[2] - vertici[0]).normalizzato();
			d = -Vector.ProdottoScalare(Normale, vertici[0]);
		}
		public override IntersectInfo IntersectionTest(Vector from, Vector to)
		{
			IntersectInfo intersection = new IntersectInfo();
			float k = Vector.ProdottoScalare(Normale, to);
			if (k >= 0)
			{
				return intersection;
			}
			float dist = -(Vector.ProdottoScalare(Normale, from) + d) / k;
			if (dist < 0)
			{
				return intersection;
			}
			Vector punto = new Vector(from.x + dist * to.x, from.y + dist * to.y, from.z + dist * to.z);
			// The point lies inside when it is on the inner side of every edge.
			for (int i = 0; i < vertici.Length; i++)
			{
				Vector a = vertici[i];
				Vector b = vertici[(i + 1) % vertici.Length];
				if (Vector.ProdottoScalare(Vector.ProdottoVettoriale(b - a, punto - a), Normale) < 0)
				{
					return intersection;
				}
			}
			intersection.DoesIntersect = true;
			intersection.Posizione = punto;
			intersection.Normale = new Vector(Normale);
			intersection.Corrente = this;
			return intersection;
		}
	}
}
