/*
 * Casts rays at each shape and checks the object IntersectionTest reports, the hit's z and its
 * normal's z. Each shape gets a ray that hits, one passing beside and one pointing away, and
 * one-sided surfaces also get one from behind.
 */
using System.Drawing;
using System.IO;
using Raytracer2;
using Xunit;

public class IntersectionTests
{
    static readonly Vector Origin = new Vector(0, 0, 0);
    static readonly Vector AlongZ = new Vector(0, 0, 1);

    /// <summary>
    /// Only z components are compared, to three decimals, and Assert.Same requires this exact
    /// object as Corrente.
    /// </summary>
    static void AssertHit(IntersectInfo info, Object3D obj, float z, float normalZ)
    {
        Assert.True(info.DoesIntersect);
        Assert.Same(obj, info.Corrente);
        Assert.Equal(z, info.Posizione.z, 3);
        Assert.Equal(normalZ, info.Normale.z, 3);
    }

    [Fact]
    public void SphereTakesNearerRootAndInvertedNormalsTakeTheFarOne()
    {
        var sphere = new Sphere(0, 0, 10, 2, new Material());
        // Hits at z = 8 and 12 fit centre z = 10 and radius 2; the nearer one is expected, with
        // its normal facing the ray.
        AssertHit(sphere.IntersectionTest(Origin, AlongZ), sphere, 8, -1);
        Assert.False(sphere.IntersectionTest(new Vector(5, 0, 0), AlongZ).DoesIntersect);
        Assert.False(sphere.IntersectionTest(Origin, new Vector(0, 0, -1)).DoesIntersect);

        // From inside, the root ahead of the ray.
        AssertHit(sphere.IntersectionTest(new Vector(0, 0, 10), AlongZ), sphere, 12, 1);

        sphere.Material.Inversenormals = true;
        // Inversenormals on this sphere's material makes the far point the expected one, with its
        // normal pointing inward.
        AssertHit(sphere.IntersectionTest(Origin, AlongZ), sphere, 12, -1);

        // A textured sphere hit at its far pole, where v comes out just above 1.
        var textured = new Material { texturePath = Path.GetTempFileName() };
        new Bitmap(4, 4).Save(textured.texturePath);
        var globe = new Sphere(0, 0, 10, 2, textured);
        // The image is deleted before any hit is tested, so the sphere must read it while it is
        // being built.
        File.Delete(textured.texturePath);
        AssertHit(globe.IntersectionTest(new Vector(0, 0, 20), new Vector(0, 0, -1)), globe, 12, 1);
    }

    [Fact]
    public void PlaneIsHitOnlyOnItsFrontSideAheadOfTheRay()
    {
        var plane = new Plane(new Vector(0, 0, -1), 10, new Material());
        // The plane z = 10 faces the origin; from z = 20 a ray either sees its back or points
        // away, and misses.
        AssertHit(plane.IntersectionTest(Origin, AlongZ), plane, 10, -1);
        Assert.False(plane.IntersectionTest(new Vector(0, 0, 20), new Vector(0, 0, -1)).DoesIntersect);
        Assert.False(plane.IntersectionTest(new Vector(0, 0, 20), AlongZ).DoesIntersect);
    }

    [Fact]
    public void BoundingBoxHitsTheNearFaceAndMissesBesideOrBehind()
    {
        var box = new BoundingBox(-1, -1, 9, 1, 1, 11, new Material());
        AssertHit(box.IntersectionTest(Origin, AlongZ), box, 9, -1);
        AssertHit(box.IntersectionTest(Origin, new Vector(0.05f, 0.05f, 1)), box, 9, -1);
        Assert.False(box.IntersectionTest(new Vector(3, 0, 0), AlongZ).DoesIntersect);
        Assert.False(box.IntersectionTest(Origin, new Vector(0, 0, -1)).DoesIntersect);
    }

    [Fact]
    public void PolygonIsHitInsideItsEdgesOnItsFrontSide()
    {
        // Vertex order gives normal (0,0,-1), since (0,2,0) × (2,2,0) = (0,0,-4), so the quad
        // faces the origin and sits at z = 10.
        var quad = new Polygon3D(new[] { new Vector(-1, -1, 10), new Vector(-1, 1, 10), new Vector(1, 1, 10), new Vector(1, -1, 10) }, new Material());
        AssertHit(quad.IntersectionTest(Origin, AlongZ), quad, 10, -1);
        Assert.Equal("NoNamePolygon", quad.Name);
        Assert.False(quad.IntersectionTest(Origin, new Vector(0.5f, 0, 1)).DoesIntersect);
        Assert.False(quad.IntersectionTest(new Vector(0, 0, 20), new Vector(0, 0, -1)).DoesIntersect);
        Assert.False(quad.IntersectionTest(new Vector(0, 0, 20), AlongZ).DoesIntersect);

        // Reversed order gives normal (0,0,1), so only rays from z = 20 hit; x = 0.5 keeps the hit
        // off the diagonal edge through the centre.
        var reversed = new Polygon3D(new[] { new Vector(1, -1, 10), new Vector(1, 1, 10), new Vector(-1, 1, 10) }, new Material());
        Assert.False(reversed.IntersectionTest(Origin, AlongZ).DoesIntersect);
        AssertHit(reversed.IntersectionTest(new Vector(0.5f, 0, 20), new Vector(0, 0, -1)), reversed, 10, 1);
    }
}
