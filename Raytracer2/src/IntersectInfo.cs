/*
 * Carries the result of one ray–object test: whether it hit, the hit point and normal, and the
 * object hit.
 */
namespace Raytracer2
{
	/// <summary>
	/// Summary description for IntersectInfo.
	/// </summary>
	public class IntersectInfo
	{
		public bool DoesIntersect;
        public Vector Posizione;
        public Vector Normale;
        public float distanza;
        public Color ColoreDaCorreggere;
        public Object3D Corrente;
        /// <summary>
        /// Defaults describe a miss, with Corrente left null; the shading code checks it to tell
        /// whether a hit was found.
        /// </summary>
        public IntersectInfo()
        {
            this.DoesIntersect = false;
            this.Posizione=new Vector(0,0,0);
            this.Normale = new Vector(0, 0, 0);
            this.ColoreDaCorreggere = new Color(255,255,255);
        }
	}
}
