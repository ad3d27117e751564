using System;
using System.Windows.Forms;

static class Dialogs
{
    // Acts on the next modal form (a message box or a file dialog) once it shows.
    public static void OnNext(Action<Form> act)
    {
        var timer = new Timer { Interval = 200 };
        timer.Tick += (s, e) =>
        {
            foreach (Form f in Application.OpenForms)
            {
                if (f.Modal)
                {
                    timer.Dispose();
                    act(f);
                    return;
                }
            }
        };
        timer.Start();
    }
}
