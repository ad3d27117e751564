/*
 * Stores a ray as two public vector endpoints, given directly or taken from another ray.
 */
namespace PrimoRaytracer
{
    using vettore = Raytracer2.Vector;

    public class raggio
    {
        public vettore inizio, fine;

        public raggio(vettore inizio, vettore fine)
        {
            this.inizio = inizio;
            this.fine = fine;
        }

        /// <summary>
        /// Reads both fields of the given ray, so passing null throws.
        /// </summary>
        public raggio(raggio ray)
        {
            this.inizio = ray.inizio;
            this.fine = ray.fine;
        }
    }
}
