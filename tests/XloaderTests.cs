/*
 * Loads the cubo.x beside the test binaries as six Polygon3D faces, then a temporary text mesh
 * with decimal coordinates. Also checks that a missing file shows a modal message before giving
 * null.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Raytracer2;
using Xunit;

public class XloaderTests
{
    [Fact]
    public void LoadsCuboThenATriangleWithDecimalsInTheSameProcess()
    {
        var cube = Xloader.loadModel(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cubo.x"));
        Assert.Equal(6, cube.Length);
        Assert.All(cube, face => Assert.IsType<Polygon3D>(face));

        string file = Path.GetTempFileName();
        // Vertex order gives normal (0,0,-1), since (1.5,3,0) × (3,0,0) = (0,0,-9), so the
        // triangle faces the ray from the origin.
        File.WriteAllText(file, "xof 0303txt 0032\nMesh {\n  3;\n  -1.5;-1.5;2.5;,\n  0.0;1.5;2.5;,\n  1.5;-1.5;2.5;;\n  1;\n  3;0,1,2;;\n}\n");
        var triangle = Xloader.loadModel(file);
        File.Delete(file);
        var hit = Assert.Single(triangle).IntersectionTest(new Vector(0, 0, 0), new Vector(0, 0, 1));
        Assert.True(hit.DoesIntersect);
        Assert.Equal(2.5f, hit.Posizione.z, 3);
    }

    [Fact]
    public void MissingFileGivesNullAfterItsMessage()
    {
        bool messageShown = false;
        Dialogs.OnNext(f =>
        {
            messageShown = true;
            f.Close();
        });
        // The handler closes the message, so loadModel can return.
        Assert.Null(Xloader.loadModel(Path.Combine(Path.GetTempPath(), "missing.x")));
        Assert.True(messageShown);
    }
}
