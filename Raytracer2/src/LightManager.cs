/*
 * Computes the colour seen at a ray hit from Lambert diffuse and a specular term per light,
 * recursive reflection and refraction rays, and shadow tests against every object. These are
 * blended by the material's reflection and refraction levels. Recursion goes through new
 * LightManager instances calling DiffuseLighting on the nearest hit of each secondary ray. Depth
 * is counted on the Nreflections field carried by the ray vector. Ambient level, background
 * colour, reflection depth and soft-shadow sample count are static, so every instance shares them,
 * and Form1 sets them before rendering.
 */
namespace Raytracer2
{
    //inclusione delle librerie di sistema
	using System;
    using System.Drawing;
    /// <summary>
    /// Summary description for LightManager.
    /// </summary>
    public class LightManager
    {
        /// <summary>
        /// Added to the light intensity after the shadow tests, so shadowing never dims it.
        /// </summary>
        public static float Ambient;
        /// <summary>
        /// Returned for secondary rays that hit nothing, and used by Form1 for primary misses.
        /// </summary>
        public static Color BackGroundcolor;
        /// <summary>
        /// Maximum reflection depth; Form1 overwrites this default of 2 with 4.
        /// </summary>
        public static int NIterazioniRiflessione = 2;
        /// <summary>
        /// Soft-shadow samples per axis; N gives N³ samples per light.
        /// </summary>
        public static int VolumeLightingIterations;

        // calcola il colore finale di ogni punto, e al tempo stesso calcola i raggi
        // di riflessione e rifrazione del raggio

        public Raytracer2.Color DiffuseLighting(Raytracer2.IntersectInfo info, Raytracer2.Light[] Lights, Raytracer2.Object3D[] listaOggetti, Raytracer2.Vector incidente)
        {
            //variabili utili
            float rosso, verde, blu;
            // Highlight summed over the lights and added equally to all three channels at the end,
            // so it whitens the colour.
            float specular = 0;
            Color reflectionraycolor = new Color(0, 0, 0);
            Color refractionraycolor = reflectionraycolor;
            // Read after the intersection test that produced info, which may have written a texel
            // into Material.Color.
            rosso = info.Corrente.Material.Color.r;
            verde = info.Corrente.Material.Color.g;
            blu = info.Corrente.Material.Color.b;
            Vector Direzione;
            float intensitaLuce = 0;
            float coseno;
            IntersectInfo penumbra;

            // CALCOLO DIFFUSA - Algoritmo di DIFFUSIONE LAMBERT 
            if (info.Corrente.Material.Illuminable)
            {
                foreach (Light piLuce in Lights)
                {
                    if (piLuce != null)
                    {
                        // vettore tra il punto di intersezione e la luce
                        Direzione = new Vector(piLuce.Posizione.x - info.Posizione.x, piLuce.Posizione.y - info.Posizione.y, piLuce.Posizione.z - info.Posizione.z).normalizzato();
                        // lambert: lavora con il coseno dell'angolo tra la direz. della luce e la normale
						// il valore viene usato come "fattore di intensita’" della luce
                        coseno = Vector.ProdottoScalare(info.Normale, Direzione);
                        // Lights behind the surface (cosine ≤ 0) add neither diffuse nor specular
                        // light. The specular term is this same cosine to the power 80, so only
                        // near head-on light counts: 0.99 gives about 0.45 and 0.9 about 0.0002.
                        if (coseno > 0)
                        {
                            // se il materiale ha uno specular non a 0
                            if (info.Corrente.Material.Specular == true)
                            {
                                // applicazione reale delle formule di phong sullo specular
                                specular += (float)System.Math.Pow(coseno, 80) * piLuce.Intensity;
                            }
                            // intensitaLuce e l'intensita' della luce sull'ogg.
                            intensitaLuce += coseno * piLuce.Intensity;
                        }
                    }
                }
            }
            else
            {
                // Non-illuminable materials take full intensity whatever the lights, though the
                // shadow tests below can still lower it.
                intensitaLuce = 1;
            }
            // vettore del raggio riflesso / rifratto
            Vector RiflVect = null;

            //CALCOLO RIFLESSIONE (RIBALTAMENTO)
            IntersectInfo tmp = new IntersectInfo();
            // Sentinel that any real hit is nearer than.
            Vector distCorr = new Vector(float.MaxValue, float.MaxValue, float.MaxValue);
            IntersectInfo NearestReflection = new IntersectInfo();
            //se sono inferiori al massimo numero consentito (dovuto a funz. ricorsiva metodo)
            // e il livello di riflessione e' superiore a 0
            if (incidente.Nreflections < LightManager.NIterazioniRiflessione && info.Corrente.Material.ReflectionLevel > 0)
            {
                // formule per il raggio riflesso (proprieta' vettoriali)
                RiflVect = incidente - 2 * (Vector.ProdottoScalare(incidente, info.Normale)) * info.Normale;
                // r = i - 2(i·n)n mirrors the incoming direction about the normal; i=(0,-1,0) on
                // n=(0,1,0) gives (0,1,0). The reflected ray keeps the incoming depth, which is
                // raised only when a hit is found, just before recursing.
                RiflVect.Nreflections = incidente.Nreflections;

                // vengono svolti calcoli per tutti i raggi riflessi che intersecano gli oggetti nella scena
				// per il piu' vicino si richiama ricorsivamente il metodo per i nuovi valori di lighting
                for (int ibis = 0; ibis < listaOggetti.Length; ibis++)
                {
                    Object3D oggetto = listaOggetti[ibis];
                    // The surface being shaded is skipped so the ray does not hit it again at its
                    // own origin.
                    if (oggetto != info.Corrente)
                    {
                        tmp = oggetto.IntersectionTest(info.Posizione, RiflVect);
                        // Nearest is judged by distance from the hit point being shaded.
                        if (tmp.DoesIntersect && Vector.Distanza(info.Posizione, tmp.Posizione) < Vector.Distanza(info.Posizione, distCorr))
                        {
                            NearestReflection = tmp;
                            distCorr = tmp.Posizione;
                        }
                    }
                }
                // Corrente stays null in the fresh IntersectInfo unless some test returned a hit.
                if (NearestReflection.Corrente != null)
                {
                    RiflVect.Nreflections++;
                    // Recursion ends because each step raises Nreflections and the depth test
                    // above stops at NIterazioniRiflessione.
                    reflectionraycolor = new LightManager().DiffuseLighting(NearestReflection, Lights, listaOggetti, RiflVect);
                }
                else
                { reflectionraycolor = LightManager.BackGroundcolor; }
            }

			//CACLOLO RIFRAZIONE
            distCorr = new Vector(100000, 100000, 100000);
            // Filled field by field below from the nearest hit, so only Corrente, Posizione and
            // Normale are set.
            IntersectInfo NearestRefraction = new IntersectInfo();
            // variabili utili per il raggio refratto (fisica!)
            float cosangIncid;
            float n;
            float senoriflessione;
            float senorifrazione;
            float cosAngRifrazione;

            //se sono inferiori al massimo numero consentito (dovuto a funz. ricorsiva metodo)
            // e il livello di rifrazione e' superiore a 0
            if (incidente.Nreflections <= LightManager.NIterazioniRiflessione && info.Corrente.Material.RefractionLevel > 0)
            {
                // This block uses <= where reflection uses <, so refraction may go one level
                // deeper. Snell's law with n = 1/IndexOfRefraction gives sin t = n·sin i and cos t
                // = √(1−sin²t). With index 1.5 and cos i = 0.8: sin i = 0.6, n ≈ 0.667, sin t =
                // 0.4, cos t ≈ 0.917.
                cosangIncid = System.Math.Abs(Vector.ProdottoScalare(info.Normale.normalizzato(), incidente.normalizzato()));
                // Index 1 gives n = 1 and cos t = cos i, so the ray below continues unbent.
                n = 1 / info.Corrente.Material.IndexOfRefraction;
                senoriflessione = (float)System.Math.Sqrt((1 - cosangIncid * cosangIncid));
                senorifrazione = senoriflessione * n;
                cosAngRifrazione = (float)System.Math.Sqrt((1 - senorifrazione * senorifrazione));
                // t = n·i − (cos t − n·cos i)·N, with i normalised.
                RiflVect = n * (incidente.normalizzato()) - ((cosAngRifrazione - n * cosangIncid) * info.Normale);
                for (int k = 0; k < listaOggetti.Length; k++)
                {
                    Object3D oggetto = listaOggetti[k];
                    if (oggetto != info.Corrente)
                    {
                        tmp = oggetto.IntersectionTest(info.Posizione, RiflVect);
                        if (tmp.DoesIntersect && Vector.Distanza(info.Posizione, tmp.Posizione) < Vector.Distanza(info.Posizione, distCorr))
                        {
                            distCorr = tmp.Posizione;
                            NearestRefraction.Corrente = oggetto;
                            NearestRefraction.Posizione = tmp.Posizione;
                            NearestRefraction.Normale = tmp.Normale;
                        }
                    }
                }
                if (NearestRefraction.Corrente != null)
                {
                    RiflVect.Nreflections++;
                    // Same depth rule as the reflection recursion.
                    refractionraycolor = new LightManager().DiffuseLighting(NearestRefraction, Lights, listaOggetti, RiflVect);
                }
                else
                {
                    refractionraycolor = LightManager.BackGroundcolor;
                }
            }

            // CACLOLO DELLE OMBRE
            foreach (Light pLuce in Lights)
            {
                if (pLuce != null)
                {
                    // Lights with Ombre false skip the shadow test and keep their full
                    // contribution.
                    if (pLuce.Ombre)
                    {
                        for (int i = 0; i < listaOggetti.Length; i++)
                        {
                            Object3D oggetto = listaOggetti[i];
                            // Only objects with illuminable materials cast shadows.
                            if (oggetto.Material.Illuminable)
                            {
                                //ombra progressiva
                                if (pLuce.OmbreProgressive)
                                {
                                    // Samples a VLI³ grid around the light, with each axis offset
                                    // by VLI·(VLI/2 − k) for k = 1..VLI. VLI = 4 gives offsets 4,
                                    // 0, −4 and −8, so 64 samples in all.
                                    for (int alfa = 1; alfa <= VolumeLightingIterations; alfa++)
                                    {
                                        for (int beta = 1; beta <= VolumeLightingIterations; beta++)
                                        {
                                            for (int delta = 1; delta <= VolumeLightingIterations; delta++)
                                            {
                                                Vector campione = new Vector(pLuce.Posizione.x + VolumeLightingIterations * (VolumeLightingIterations / 2f - alfa), pLuce.Posizione.y + VolumeLightingIterations * (VolumeLightingIterations / 2f - beta), pLuce.Posizione.z + VolumeLightingIterations * (VolumeLightingIterations / 2f - delta));
                                                penumbra = oggetto.IntersectionTest(info.Posizione, campione - info.Posizione);
                                                // As for hard shadows, only a hit between the point and the sample counts.
                                                if (penumbra.DoesIntersect && Vector.Distanza(info.Posizione, campione) > Vector.Distanza(info.Posizione, penumbra.Posizione))
                                                {
                                                    // The shaded object never shadows itself.
                                                    if (oggetto != info.Corrente)
                                                    {
                                                        // Each blocked sample divides the intensity by 1 +
                                                        // 1.8/VLI³. With all 64 samples blocked the factor
                                                        // is about 1.028^64 ≈ 5.9, leaving about 17%. Any
                                                        // blocked sample also removes the highlight.
                                                        intensitaLuce /= (1f + 1.8f / VolumeLightingIterations / VolumeLightingIterations / VolumeLightingIterations);
                                                        specular = 0;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                //ombra semplice
                                else
                                {
                                    // The direction goes straight from the point towards the
                                    // light, unnormalised.
                                    penumbra = oggetto.IntersectionTest(info.Posizione, pLuce.Posizione - info.Posizione);
                                    if (penumbra.DoesIntersect && oggetto != info.Corrente)
                                    {
                                        // The hit must lie nearer than the light, so objects
                                        // beyond the light cast no shadow.
                                        if (Vector.Distanza(info.Posizione, pLuce.Posizione) > Vector.Distanza(info.Posizione, penumbra.Posizione))
                                        {
                                            intensitaLuce *= 0.5f;
                                            specular = 0;
                                            // Each blocked light halves the total intensity once,
                                            // and break stops further tests for that light, so two
                                            // blocked lights leave a quarter.
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // No clamping here; channels above 1 pass to the caller as they are.
            intensitaLuce += LightManager.Ambient;
            // The surface colour keeps the share left after reflection and refraction. Red 1,
            // intensity 0.9, ReflectionLevel 0.3 and a reflected red of 0.5 give 1·0.9·0.7 +
            // 0.5·0.3 = 0.78.
            rosso = rosso * intensitaLuce * (1 - info.Corrente.Material.ReflectionLevel - info.Corrente.Material.RefractionLevel) + reflectionraycolor.r * info.Corrente.Material.ReflectionLevel + refractionraycolor.r * info.Corrente.Material.RefractionLevel;
            verde = verde * intensitaLuce * (1 - info.Corrente.Material.ReflectionLevel - info.Corrente.Material.RefractionLevel) + reflectionraycolor.g * info.Corrente.Material.ReflectionLevel + refractionraycolor.g * info.Corrente.Material.RefractionLevel;
            blu = blu * intensitaLuce * (1 - info.Corrente.Material.ReflectionLevel - info.Corrente.Material.RefractionLevel) + reflectionraycolor.b * info.Corrente.Material.ReflectionLevel + refractionraycolor.b * info.Corrente.Material.RefractionLevel;
            rosso += specular;
            verde += specular;
            blu += specular;
            return new Color(rosso, verde, blu);
        }
    }
}
