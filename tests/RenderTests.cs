/*
 * Drives the real Form1 window. RenderCubo builds and shows it as Main does, pumps messages until
 * its ray counter reaches a target or a minute passes, then captures the screen under it. One test
 * checks shading at fixed pixels and after a repaint. The other saves through the toolbar,
 * answering the file dialog via Dialogs.OnNext, and compares the PNG with the screen.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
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
        // For 240 × 200 this is 241 × 200 × 9 = 433,800 rays.
        int all = (form.Width + 1) * form.Height * 9;
        // The deadline ends the wait even if the counter stops short; the capture then shows
        // whatever was drawn.
        var end = DateTime.Now.AddSeconds(60);
        while (form.totaleraggi < all && DateTime.Now < end)
        {
            // Handles the window's pending messages on this thread, so the form can process its
            // events and paint while the test waits.
            Application.DoEvents();
        }
        return Shown(form);
    }

    static Bitmap Shown(Form1 form)
    {
        var screen = new Bitmap(form.Width, form.Height);
        using (var g = Graphics.FromImage(screen))
        {
            // Copies from the on-screen top-left of the client area, so the window must be visible
            // and uncovered.
            g.CopyFromScreen(form.PointToScreen(Point.Empty), Point.Empty, screen.Size);
        }
        return screen;
    }

    [Fact]
    public void CuboIsShadedWhereItStandsOnABlackBackground()
    {
        Form1 form;
        var screen = RenderCubo(out form);
        // Painted again once the render is over, as when the window is uncovered, it still shows it.
        form.Refresh();
        var again = Shown(form);
        form.Close();
        Assert.Equal(screen.GetPixel(90, 100).ToArgb(), again.GetPixel(90, 100).ToArgb());
        int front = screen.GetPixel(90, 100).R, side = screen.GetPixel(165, 90).R, bottom = screen.GetPixel(120, 150).R;
        // Red falls from the front face to the side to the bottom, all above zero; the message
        // lists the three values.
        Assert.True(front > side && side > bottom && bottom > 0, front + " " + side + " " + bottom);
        Assert.Equal(Color.Black.ToArgb(), screen.GetPixel(15, 60).ToArgb());
        Assert.Equal(Color.Black.ToArgb(), screen.GetPixel(225, 60).ToArgb());
    }

    [Fact]
    public void ToolbarButtonSavesTheRenderAsShownAndCancelWritesNothing()
    {
        Form1 form;
        var screen = RenderCubo(out form);
        string saved = Path.Combine(Path.GetTempPath(), "render-" + Guid.NewGuid() + ".png");
        string cancelled = Path.ChangeExtension(saved, ".cancel.png");
        ClickSave(form, saved, f => f.AcceptButton);
        ClickSave(form, cancelled, f => f.CancelButton);
        form.Close();
        Assert.False(File.Exists(cancelled));
        using (var png = new Bitmap(saved))
        {
            Assert.Equal(ImageFormat.Png, png.RawFormat);
            foreach (var p in new[] { new Point(90, 100), new Point(165, 90), new Point(120, 150), new Point(15, 60) })
            {
                Assert.Equal(screen.GetPixel(p.X, p.Y).ToArgb(), png.GetPixel(p.X, p.Y).ToArgb());
            }
        }
        File.Delete(saved);
    }

    // Clicks the toolbar's button, types the file name into the dialog and presses a button.
    static void ClickSave(Form1 form, string fileName, Func<Form, IButtonControl> button)
    {
        // Registered before the click, because the handler's modal dialog blocks Invoke until it
        // closes; the timer still ticks inside the dialog's loop.
        Dialogs.OnNext(f =>
        {
            f.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = fileName;
            button(f).PerformClick();
        });
        var toolBar = (ToolBar)form.Controls[0];
        // The private click handler is called by reflection with the toolbar's first button.
        typeof(Form1).GetMethod("toolBar1_ButtonClick", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(form, new object[] { toolBar, new ToolBarButtonClickEventArgs(toolBar.Buttons[0]) });
    }
}
