using Raytracer2;
using Xunit;

public class LightingTests
{
    // A floor through the origin facing up (y grows downward), hit at (0, 0, -20) by a ray from
    // above and in front; the reflected ray goes up and ahead, the refracted one down and ahead.
    readonly Plane floor = new Plane(new Vector(0, -1, 0), 0, new Material());
    readonly Vector incidente = new Vector(0, 1, 1).normalizzato();
    readonly Light[] lightAbove = { new Light(0, -20, -20, 1) };

    public LightingTests()
    {
        LightManager.Ambient = 0.1f;
        LightManager.BackGroundcolor = new Color(0, 0, 1);
        LightManager.NIterazioniRiflessione = 4;
    }

    Color Shade(Light[] lights, params Object3D[] others)
    {
        var scene = new Object3D[others.Length + 1];
        scene[0] = floor;
        others.CopyTo(scene, 1);
        var info = floor.IntersectionTest(new Vector(0, -10, -30), incidente);
        return new LightManager().DiffuseLighting(info, lights, scene, incidente);
    }

    static Sphere RedSphere(float x, float y, float z)
    {
        var m = new Material { Color = new Color(1, 0, 0), Illuminable = false };
        return new Sphere(x, y, z, 2, m);
    }

    [Fact]
    public void LitPointAgainstShadowedPoint()
    {
        // Lambert 1 plus the specular highlight 1, plus ambient.
        Assert.Equal(2.1f, Shade(lightAbove).r, 3);
        var occluder = new Sphere(0, -10, -20, 2, new Material());
        Assert.Equal(0.6f, Shade(lightAbove, occluder).r, 3);
        // Soft shadows: some samples around the light are hidden; an object beyond it hides none.
        LightManager.VolumeLightingIterations = 4;
        Light[] soft = { new Light(0, -20, -20, 1) { OmbreProgressive = true } };
        Assert.Equal(0.674f, Shade(soft, occluder).r, 3);
        Assert.Equal(2.1f, Shade(soft, new Sphere(0, -40, -20, 2, new Material())).r, 3);
    }

    [Fact]
    public void NonIlluminableSurfaceIgnoresLights()
    {
        Assert.Equal(0.1f, Shade(new Light[0]).r, 3);
        floor.Material.Illuminable = false;
        Assert.Equal(1.1f, Shade(new Light[0]).r, 3);
    }

    [Fact]
    public void ReflectionShowsTheBackgroundOrTheObjectHit()
    {
        floor.Material.ReflectionLevel = 0.5f;
        var c = Shade(new Light[0]);
        Assert.Equal(0.05f, c.r, 3);
        Assert.Equal(0.55f, c.b, 3);
        c = Shade(new Light[0], RedSphere(0, -10, -10));
        Assert.Equal(0.6f, c.r, 3);
        Assert.Equal(0.05f, c.b, 3);
    }

    [Fact]
    public void RefractionShowsTheBackgroundOrTheObjectBehind()
    {
        floor.Material.RefractionLevel = 0.5f;
        floor.Material.IndexOfRefraction = 1.5f;
        var c = Shade(new Light[0]);
        Assert.Equal(0.55f, c.b, 3);
        c = Shade(new Light[0], RedSphere(0, 8.82f, -15.29f));
        Assert.Equal(0.6f, c.r, 3);
        Assert.Equal(0.05f, c.b, 3);
        // Straight through a pane at z = 20 towards the origin: the nearer white sphere is seen,
        // not the red one whose hit lies nearer the origin.
        var pane = new Plane(new Vector(0, 0, 1), -20, floor.Material);
        var down = new Vector(0, 0, -1);
        Object3D[] scene = { pane, RedSphere(0, 0, 0), new Sphere(0, 0, 15, 1, new Material { Illuminable = false }) };
        c = new LightManager().DiffuseLighting(pane.IntersectionTest(new Vector(0, 0, 40), down), new Light[0], scene, down);
        Assert.Equal(0.6f, c.g, 3);
    }

    [Fact]
    public void ColorsClampAndBouncesCarryTheirCount()
    {
        Assert.Equal(System.Drawing.Color.FromArgb(255, 0, 128), new Color(2.1f, -0.4f, 0.503f).ToColorWinForms());
        var ray = new Vector(0, 1, 1) { Nreflections = 3 };
        Assert.Equal(3, (0.5f * ray.normalizzato() - new Vector(0, -1, 0)).Nreflections);
    }
}
