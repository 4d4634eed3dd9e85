/*
 * Draws a bar chart of connection usage. DrawList stores an array and asks for a repaint, and
 * OnRender then draws one bar per entry, scaled against the connection handler's current
 * connection count.
 */
using de.BrileTia.Data;
using de.BrileTia.WELDELIO.WWS.Resources;
using MySqlConnector;
using System.Windows;
using System.Windows.Media;

namespace de.BrileTia.WELDELIO.WWS.GUI.Controls
{
    internal class DBUsedGraph : FrameworkElement
    {
        public static readonly DependencyProperty BarBrushProperty = DependencyProperty.Register("BarBrush", typeof(Brush), typeof(DBUsedGraph));
        public Brush BarBrush { get { return GetValue(BarBrushProperty) as Brush; } set { SetValue(BarBrushProperty, value); } }

        private int[] list;
        public void DrawList(int[] list)
        {
            this.list = list;
            InvalidateVisual();
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            // Nothing is drawn until DrawList has supplied an array.
            if (list == null)
                return;

            double w = RenderSize.Width;
            double h = RenderSize.Height;

            // The bars share the width evenly, and an empty array draws nothing.
            double dw = w / list.Length;
            int max = ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.Current.ConnectionCount;

            Brush barBrush = BarBrush;
            for (int i = 0; i < list.Length; i++)
            {
                // Bars grow up from the bottom edge: a value of 5 out of 10 at height 100 gives a
                // bar 50 high starting at y 50.
                double lh = ((double)list[i] / (double)max) * h;
                drawingContext.DrawRectangle(barBrush, null, new Rect(dw * i, h - lh, dw, lh));
            }

        }

    }
}
