namespace Raytracer2
{
	/// <summary>
	/// Base of every object in the scene: from is the ray origin, to its direction.
	/// </summary>
	public abstract class Object3D
	{
		public string Name;
		public Material Material;
		public abstract IntersectInfo IntersectionTest(Vector from, Vector to);
	}
}
