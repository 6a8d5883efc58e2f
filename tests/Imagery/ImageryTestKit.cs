using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace GARRALIA.Tests.Imagery
{
    /// <summary>Source images, dialog answers and access to the forms' private handlers for the Imagery tests.</summary>
    static class ImageryTestKit
    {
        /// <summary>
        /// Writes count RGB GeoTIFFs (width x height, 1 m pixels, WGS 84 / UTM 17N) side by side from easting 500000,
        /// northing 4400000, each with its .tfw world file (and the SRS in GDAL's .aux.xml).
        /// </summary>
        public static string MakeSourceFolder(string dir, int count, int width = 200, int height = 160)
        {
            Directory.CreateDirectory(dir);
            for (int i = 0; i < count; i++)
            {
                string tif = Path.Combine(dir, "img" + i + ".tif");
                using (Bitmap bmp = new Bitmap(width, height, PixelFormat.Format24bppRgb))
                {
                    for (int y = 0; y < height; y++)
                        for (int x = 0; x < width; x++)
                            bmp.SetPixel(x, y, Color.FromArgb(20 + x % 200, 20 + y % 200, 60 + 40 * i));
                    bmp.Save(tif, ImageFormat.Tiff);
                }
                File.WriteAllLines(Path.ChangeExtension(tif, ".tfw"), new[] { "1", "0", "0", "-1", (500000.5 + i * width).ToString(), "4399999.5" });
                File.WriteAllText(tif + ".aux.xml", "<PAMDataset><SRS>EPSG:32617</SRS></PAMDataset>");
            }
            return dir;
        }

        public static object Get(object o, string field)
        {
            return o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        public static void Set(object o, string field, object value)
        {
            o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(o, value);
        }

        /// <summary>Calls a private handler or method of a form.</summary>
        public static object Call(object o, string method, params object[] args)
        {
            return o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
        }

        public static void Click(object form, string handler)
        {
            Call(form, handler, form, EventArgs.Empty);
        }

        static readonly List<System.Windows.Forms.Timer> Answers = new List<System.Windows.Forms.Timer>();

        /// <summary>Answers the next dialog whose type name is typeName (MessageBoxForm for a message box).</summary>
        public static void Answer(string typeName, Action<Form> answer)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            Answers.Add(timer);
            timer.Tick += delegate
            {
                foreach (Form form in System.Windows.Forms.Application.OpenForms)
                {
                    if (form.GetType().Name == typeName && form.Visible)
                    {
                        timer.Stop();
                        answer(form);
                        return;
                    }
                }
            };
            timer.Start();
        }

        /// <summary>Answers the next open-file dialog with path, which Mono's dialog opens in path's folder.</summary>
        public static void AnswerFileDialog(string path)
        {
            // Mono's dialog opens in the last folder kept in ~/.mono/mwf_config, and hangs if that folder is gone.
            typeof(Form).Assembly.GetType("System.Windows.Forms.MWFConfig").GetMethod("SetValue", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .Invoke(null, new object[] { "FileDialog", "LastFolder", System.IO.Path.GetDirectoryName(path) });
            Answer("DialogForm", f =>
            {
                object dialog = Get(f, "owner");
                Func<string, object> field = name => typeof(FileDialog).GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(dialog);
                ((ComboBox)field("fileNameComboBox")).Text = path;
                ((Button)field("openSaveButton")).PerformClick();
            });
        }

        /// <summary>Stops the answers whose dialog never came, so that they answer no later test's dialog.</summary>
        public static void StopAnswers()
        {
            Answers.ForEach(t => t.Dispose());
            Answers.Clear();
        }

        /// <summary>Runs the message loop until done() holds; false after timeoutSeconds.</summary>
        public static bool Pump(Func<bool> done, int timeoutSeconds = 60)
        {
            DateTime end = DateTime.Now.AddSeconds(timeoutSeconds);
            while (!done())
            {
                if (DateTime.Now > end)
                    return false;
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(10);
            }
            return true;
        }

        public static TreeNode Find(TreeNodeCollection nodes, string text)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Text == text)
                    return node;
                TreeNode found = Find(node.Nodes, text);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
