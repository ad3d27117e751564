/*
 * Reads a DirectX text .x file and turns its first mesh into an array of polygons. loadModel
 * copies just the mesh's vertex-list and face-list lines into a static buffer.
 * secondaTrasformazione then strips spaces and reads the vertex count and vertices through
 * leggiriga, then the face count and faces through leggifaccia. The result is left in the static
 * listafacce. The passes run in that order and hand data over through the static text fields.
 */
namespace Raytracer2
{
    using System;
    using System.IO;
    using System.Windows.Forms;

    
    public class Xloader
    {
        /// <summary>
        /// text1 holds the input of each pass and text2 its output; each pass copies text2 back
        /// into text1.
        /// </summary>
        private static string text1 = "";
        private static string text2 = "";
        /// <summary>
        /// Result of the last load, returned by loadModel.
        /// </summary>
        private static Polygon3D[] listafacce;
        private static System.Globalization.CultureInfo cultura = new System.Globalization.CultureInfo("it-IT");
        public static Object3D[] loadModel(string fileName)
        {
            // A missing file shows a message box and returns null instead of throwing.
            if (!File.Exists(fileName))
            {
                MessageBox.Show("XParserDLL-Constructor:Il file specificato non esiste!");
                return null;
            }
            text2 = "";
            StreamReader r1 = new StreamReader(fileName);
            text1 = r1.ReadToEnd();
            r1.Close();
            StringReader r2 = new StringReader(text1);
            string lineA = "";
            string fineRiga = "";
            int conta = 0;
            bool leggi = false;
            bool letturavertici = false;
            while (true)
            {
                lineA = r2.ReadLine();
                if (lineA == null)
                {
                    break;
                }
                conta++;
                // Only a line that is exactly "Mesh {" starts copying, so a differently spaced
                // header is not matched.
                if (lineA == "Mesh {")
                {
                    leggi = true;
                }
                // Lines of two characters or fewer are never copied, which drops lone braces and
                // blank lines.
                if (lineA.Length > 2)
                {
                    fineRiga = lineA.Substring(lineA.Length - 2, 2);
                    if (leggi)
                    {
                        text2 = text2 + lineA + "\r\n";
                        // The first line ending ";;" closes the vertex list. The next line, the
                        // face count, is read here and appended by the block below.
                        if (fineRiga == ";;")
                        {
                            leggi = false;
                            letturavertici = true;
                            fineRiga = " "; //per evitare il loop infinito
                            lineA = r2.ReadLine();
                        }
                    }
                    // Copies face lines until the next ";;", which ends the face list. fineRiga
                    // was blanked above so the vertex list's ";;" does not end this block at once.
                    if (letturavertici)
                    {
                        if (fineRiga == ";;")
                        {
                            leggi = false;
                            letturavertici = false;
                        }
                        text2 = text2 + lineA + "\r\n";
                    }
                }
            }

            text1 = text2;
            secondaTrasformazione();
            return listafacce;
        }
        /// <summary>
        /// Splits "x;y;z;," into three lines and turns '.' into ','. float.Parse reads them with a
        /// comma-decimal culture on every machine, e.g. "1.5;0;2;," gives 1,5 / 0 / 2.
        /// </summary>
        private static Vector leggiriga(string riga)
        {
            string riga2 = "";
            for (int x = 0; x < riga.Length; x++)
            {
                if (riga.Substring(x, 1) == ";" || riga.Substring(x, 1) == ",")
                {
                    riga2 = riga2 + "\r\n"; /// capo a cappella
                }
                else if (riga.Substring(x, 1) == ".")
                {
                    riga2 = riga2 + ",";
                }
                else
                {
                    riga2 = riga2 + riga.Substring(x, 1);
                }
            }
            StringReader r3 = new StringReader(riga2);
            float v1 = float.Parse(r3.ReadLine(), cultura);
            float v2 = float.Parse(r3.ReadLine(), cultura);
            float v3 = float.Parse(r3.ReadLine(), cultura);
            return new Vector(v1, v2, v3);
        }

        /// <summary>
        /// Face lines look like "3;0,1,2;,": the first number is the vertex count and the rest
        /// index into the vertex list, so that line is a triangle of vertices 0, 1 and 2. Each face
        /// gets its own default Material.
        /// </summary>
        private static Polygon3D leggifaccia(string riga, Vector[] listavertici)
        {
            string riga2 = "";
            for (int x = 0; x < riga.Length; x++)
            {
                if (riga.Substring(x, 1) == ";" || riga.Substring(x, 1) == ",")
                {
                    riga2 = riga2 + "\r\n";
                }
                else { riga2 = riga2 + riga.Substring(x, 1); }
            }
            StringReader r3 = new StringReader(riga2);
            int lung = Int32.Parse(r3.ReadLine());
            Vector[] listavert = new Vector[lung];
            for (int a = 0; a < lung; a++)
            {
                // An index beyond the vertex list throws IndexOutOfRangeException.
                listavert[a] = listavertici[int.Parse(r3.ReadLine())];
            }
            return new Polygon3D(listavert, new Material());
        }

        /// <summary>
        /// Second pass over the filtered text. A line ending in a single ';' is a count, and the
        /// lines after it are read as that many vertices, then faces.
        /// </summary>
        private static void secondaTrasformazione()
        {
            bool a = false; //se a=true allora stiamo scrivendo una riga valida
            bool b = false; //se b=true segnala di avere finito di leggere
            Vector[] vett = new Vector[1];
            text2 = "";
            string subst;
            // Removes every space, so "Mesh {" becomes "Mesh{" and indentation disappears.
            for (int i = 0; i < text1.Length; i++)
            {
                subst = text1.Substring(i, 1);
                if (subst != " ")
                {
                    text2 = text2 + subst;
                }
            }
            text1 = text2;
            StringReader r2 = new StringReader(text1);
            string lineA = "";
            while (true)
            {
                lineA = r2.ReadLine();
                if (lineA == null)
                {
                    break;
                }
                if (lineA == "Mesh{")
                {
                    a = true;
                    lineA = r2.ReadLine();
                }
                if (a && lineA.Length > 1)
                {
                    // Vertex and face lines end in ',' or ";;", so only a count line such as "8;"
                    // passes this test.
                    if (lineA.Substring(lineA.Length - 1, 1) == ";" && lineA.Substring(lineA.Length - 2, 1) != ";")
                    {
                        int quanti = int.Parse(lineA.Substring(0, lineA.Length - 1));
                        vett = new Vector[quanti];
                        for (int x = 0; x < quanti; x++)
                        {
                            // lineA keeps the last vertex line, which ends in ";;" and so triggers
                            // the check below.
                            vett[x] = leggiriga((lineA = r2.ReadLine()));
                        }
                    }
                    // End of the vertex list: switch to face reading and move on to the face count
                    // line.
                    if (lineA.Substring(lineA.Length - 2, 2) == ";;")
                    {
                        a = false;
                        b = true;
                        lineA = r2.ReadLine();
                    }
                }

                if (b)
                {
                    if (lineA.Length > 1)
                    {
                        if (lineA.Substring(lineA.Length - 1, 1) == ";" && lineA.Substring(lineA.Length - 2, 1) != ";")
                        {
                            int quanti = int.Parse(lineA.Substring(0, lineA.Length - 1));
                            listafacce = new Polygon3D[quanti];
                            for (int x = 0; x < quanti; x++)
                            {
                                listafacce[x] = leggifaccia((lineA = r2.ReadLine()), vett);
                            }
                        }
                        if (lineA.Substring(lineA.Length - 2, 2) == ";;")
                        {
                            // The face list's closing ";;" ends the scan, so any later mesh is
                            // ignored.
                            break;
                        }
                    }
                }
            }
        }
    
        }
    }
