/*
 * Runs the splash in its own message loop, which must end and dispose it. Then builds Form1 as
 * Main does and checks its title, single toolbar image and tooltip. Tests in this assembly run one
 * at a time.
 */
using System.Windows.Forms;
using Raytracer2;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
    [Fact]
    public void SplashClosesItselfThenMainWindowIsBuilt()
    {
        var splash = new RayTracer2.splash();
        Assert.Equal(new System.Drawing.Size(760, 296), splash.BackgroundImage.Size);
        Application.Run(splash);
        Assert.True(splash.IsDisposed);

        var form = new Form1(1, new Object3D[0], new Light[0]);
        Assert.Equal("J Tracer by Sample Author", form.Text);
        var toolBar = (ToolBar)form.Controls[0];
        Assert.Single(toolBar.ImageList.Images);
        Assert.Equal("Saves current Render", toolBar.Buttons[0].ToolTipText);
    }
}
