using System;
using System.Drawing;
using System.Windows.Forms;
using Raytracer2;
using Color = System.Drawing.Color;
using Xunit;

public class RenderTests
{
    // Shows Form1 as Main does, at a small size, and pumps its messages until the render of
    // cubo.x has cast all its rays; returns what the window shows.
    static Bitmap RenderCubo(out Form1 form)
    {
        form = new Form1(1, new Object3D[0], new Light[0]);
        form.Show();
        form.Size = new Size(240, 200);
        int all = (form.Width + 1) * form.Height * 9;
        var end = DateTime.Now.AddSeconds(60);
        while (form.totaleraggi < all && DateTime.Now < end)
        {
            Application.DoEvents();
        }
        var screen = new Bitmap(form.Width, form.Height);
        using (var g = Graphics.FromImage(screen))
        {
            g.CopyFromScreen(form.PointToScreen(Point.Empty), Point.Empty, screen.Size);
        }
        return screen;
    }

    [Fact]
    public void CuboIsShadedWhereItStandsOnABlackBackground()
    {
        Form1 form;
        var screen = RenderCubo(out form);
        form.Close();
        int front = screen.GetPixel(90, 100).R, side = screen.GetPixel(165, 90).R, bottom = screen.GetPixel(120, 150).R;
        Assert.True(front > side && side > bottom && bottom > 0, front + " " + side + " " + bottom);
        Assert.Equal(Color.Black.ToArgb(), screen.GetPixel(15, 60).ToArgb());
        Assert.Equal(Color.Black.ToArgb(), screen.GetPixel(225, 60).ToArgb());
    }
}
