using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DQ4_MAP;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DQ4_MAP.Tests {
    /// <summary>
    /// Opens the sample images in Form1 as Program does and reaches its private members, menu items and
    /// handlers by name. Modal dialogs are answered from a Windows Forms timer started before the call.
    /// </summary>
    static class Ui {
        public static readonly string[] Names = { "dq4.sfc", "dq6.sfc", "dq3.sfc" };
        static readonly string dir = Path.Combine(Path.GetTempPath(), "dq4map-tests-" + Process.GetCurrentProcess().Id);
        const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        //A fresh copy of the sample image of one layout.
        public static string Rom(int game) {
            if(!File.Exists(Path.Combine(dir, Names[0]))) SampleRom.Program.Main(new[] { dir });
            string copy = Path.Combine(dir, Guid.NewGuid() + ".sfc");
            File.Copy(Path.Combine(dir, Names[game]), copy);
            return copy;
        }

        public static Form1 Open(int game) { return Open(game, Rom(game)); }

        public static Form1 Open(int game, string path) {
            Form1.Type_Game = game;
            Form1 form = new Form1();
            form.Show();
            Assert.True(form.OpenRom(path));
            return form;
        }

        public static T Get<T>(this Form1 form, string name) { return (T)typeof(Form1).GetField(name, All).GetValue(form); }

        public static void Set(this Form1 form, string name, object value) { typeof(Form1).GetField(name, All).SetValue(form, value); }

        public static object Call(this Form1 form, string name, params object[] args) {
            return typeof(Form1).GetMethod(name, All).Invoke(form, args);
        }

        public static void Press(this Form1 form, string item) { form.Get<ToolStripItem>(item).PerformClick(); }

        public static LayData Lay(this Form1 form, int lay) { return form.Get<LayData[]>("layData")[lay]; }

        public static byte[] Bytes(this Form1 form) { return form.Get<byte[]>("dqrom"); }

        public static void Mouse(this Form1 form, string handler, MouseButtons button, int x, int y) {
            form.Call(handler, null, new MouseEventArgs(button, 1, x, y, 0));
        }

        //Runs action with a key (shift, ctrl) held down on the X server.
        public static void Hold(this Form1 form, string key, Action action) {
            System.Drawing.Point center = form.PointToScreen(new System.Drawing.Point(form.Width / 2, form.Height / 2));
            Xdotool("mousemove " + center.X + " " + center.Y);
            Xdotool("keydown " + key);
            try {
                for(int i = 0; i < 50 && Control.ModifierKeys == Keys.None; i++) Application.DoEvents();
                action();
            } finally {
                Xdotool("keyup " + key);
                for(int i = 0; i < 50 && Control.ModifierKeys != Keys.None; i++) Application.DoEvents();
            }
        }

        static void Xdotool(string args) {
            Process.Start(new ProcessStartInfo("xdotool", args) { UseShellExecute = false }).WaitForExit();
            System.Threading.Thread.Sleep(50);
        }

        //Answers the next modal form (a dialog or a message box) with answer, and returns what it showed.
        public static Form Answer(Action<Form> answer, Action call) {
            Form shown = null;
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) => {
                Form modal = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
                if(modal == null) return;
                timer.Stop();
                shown = modal;
                answer(modal);
            };
            timer.Start();
            call();
            timer.Stop();
            return shown;
        }

        public static Form Answer(DialogResult result, Action call) { return Answer(f => f.DialogResult = result, call); }

        //The message a (Mono) message box shows.
        public static string MessageText(Form box) {
            return (string)box.GetType().GetField("msgbox_text", All).GetValue(box);
        }

        //The text boxes of a dialog in the order they stand.
        public static TextBox[] Boxes(Form form) {
            return form.Controls.OfType<TextBox>().OrderBy(b => b.Top).ToArray();
        }
    }
}
