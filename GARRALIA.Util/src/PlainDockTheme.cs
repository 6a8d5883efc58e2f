/*
 * Builds a dock-panel theme by taking every factory the library's internal default theme sets and
 * then swapping in two of its own: a pane caption that paints the pane's caption text on a
 * system-coloured bar, and an auto-hide strip that is always zero-sized. All the set-up happens in
 * the constructor; the dock panel later calls the two Create methods through the Extender
 * factories.
 */
using System;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace GARRALIA
{
    /// <summary>
    /// DockPanelSuite 3 lays nothing out without a theme, and no theme package is served. This theme takes the
    /// plain parts of the library's built-in (designer) theme, adds a caption bar naming each pane and leaves out
    /// the auto-hide strip (no pane here auto-hides; the built-in one covers the whole panel).
    /// </summary>
    public class PlainDockTheme : ThemeBase, DockPanelExtender.IDockPaneCaptionFactory, DockPanelExtender.IAutoHideStripFactory
    {
        public PlainDockTheme()
        {
            // The built-in theme type is internal, so it is found by name and created with
            // nonPublic true; only its Extender is used.
            DockPanelExtender builtIn = ((ThemeBase)Activator.CreateInstance(typeof(DockPanel).Assembly.GetType("WeifenLuo.WinFormsUI.Docking.DefaultTheme"), true)).Extender;
            foreach (System.Reflection.PropertyInfo factory in typeof(DockPanelExtender).GetProperties())
            {
                // Only non-null factories are copied, so a factory the built-in theme leaves unset
                // keeps this Extender's own value.
                if (factory.GetValue(builtIn, null) != null)
                    factory.SetValue(Extender, factory.GetValue(builtIn, null), null);
            }
            // These two are set after the copy loop, which would otherwise overwrite them with the
            // built-in factories.
            Extender.DockPaneCaptionFactory = this;
            Extender.AutoHideStripFactory = this;
        }

        public AutoHideStripBase CreateAutoHideStrip(DockPanel panel)
        {
            return new NoAutoHideStrip(panel);
        }

        private class NoAutoHideStrip : AutoHideStripBase
        {
            public NoAutoHideStrip(DockPanel panel) : base(panel)
            {
            }

            protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
            {
                // Whatever bounds the panel asks for, the strip is placed at the origin with 0×0
                // size, so it takes no room.
                base.SetBoundsCore(0, 0, 0, 0, specified);
            }

            protected override int MeasureHeight()
            {
                return 0;
            }

            protected override IDockContent HitTest(System.Drawing.Point point)
            {
                return null;
            }

            protected override System.Drawing.Rectangle GetTabBounds(Tab tab)
            {
                return System.Drawing.Rectangle.Empty;
            }
        }

        public DockPaneCaptionBase CreateDockPaneCaption(DockPane pane)
        {
            return new Caption(pane);
        }

        private class Caption : DockPaneCaptionBase
        {
            public Caption(DockPane pane) : base(pane)
            {
            }

            protected override int MeasureHeight()
            {
                // With a 13-pixel font the bar is 19 pixels high, which leaves room around the
                // vertically centred text.
                return Font.Height + 6;
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                e.Graphics.FillRectangle(System.Drawing.SystemBrushes.ActiveCaption, ClientRectangle);
                TextRenderer.DrawText(e.Graphics, DockPane.CaptionText, Font, ClientRectangle, System.Drawing.SystemColors.ActiveCaptionText, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
            }
        }
    }
}
