namespace Raytracer2
{
	/// <summary>
	/// Flat convex face (triangle or quad). Its normal comes from the first three vertices in
	/// their order; it is hit as its Plane is, and only inside its edges.
	/// </summary>
	public class Polygon3D : Object3D
	{
		private Vector[] vertici;
		private Plane piano;
		public Polygon3D(Vector[] vertici, Material Material)
		{
			Name = "NoNamePolygon";
			this.vertici = vertici;
			this.Material = Material;
			Vector normale = Vector.ProdottoVettoriale(vertici[1] - vertici[0], vertici[2] - vertici[0]).normalizzato();
			piano = new Plane(normale, -Vector.ProdottoScalare(normale, vertici[0]), Material);
		}
		public override IntersectInfo IntersectionTest(Vector from, Vector to)
		{
			IntersectInfo intersection = piano.IntersectionTest(from, to);
			if (!intersection.DoesIntersect)
			{
				return intersection;
			}
			// The point lies inside when it is on the inner side of every edge.
			for (int i = 0; i < vertici.Length; i++)
			{
				Vector a = vertici[i];
				Vector b = vertici[(i + 1) % vertici.Length];
				if (Vector.ProdottoScalare(Vector.ProdottoVettoriale(b - a, intersection.Posizione - a), intersection.Normale) < 0)
				{
					return new IntersectInfo();
				}
			}
			intersection.Corrente = this;
			return intersection;
		}
	}
}
