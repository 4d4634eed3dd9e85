using System;
using System.Windows;
using System.Xml.Serialization;

namespace de.BrileTia.UI.SaveWindowState.PredefinedElements
{
    /// <summary>
    /// Position and size of a window in its normal state, and whether it was maximized.
    /// </summary>
    [Serializable]
    public sealed class WindowStateElement : StateElement
    {
        [XmlAttribute]
        public double Height { get; set; }
        [XmlAttribute]
        public double Left { get; set; }
        [XmlAttribute]
        public bool Maximized { get; set; }
        [XmlAttribute]
        public double Top { get; set; }
        [XmlAttribute]
        public double Width { get; set; }
    }

    internal sealed class WindowStateHandler : FrameworkElementHandlerBase<Window, WindowStateElement>
    {
        protected override WindowStateElement Get(Window obj)
        {
            Rect bounds = obj.WindowState == WindowState.Normal ? new Rect(obj.Left, obj.Top, obj.ActualWidth, obj.ActualHeight) : obj.RestoreBounds;
            return new WindowStateElement { Left = bounds.Left, Top = bounds.Top, Width = bounds.Width, Height = bounds.Height, Maximized = obj.WindowState == WindowState.Maximized };
        }

        protected override void Restore(Window obj, WindowStateElement data)
        {
            // A position no longer on any screen, e.g. of a removed monitor, is not taken.
            if (!new Rect(SystemParameters.VirtualScreenLeft, SystemParameters.VirtualScreenTop, SystemParameters.VirtualScreenWidth, SystemParameters.VirtualScreenHeight)
                    .IntersectsWith(new Rect(data.Left, data.Top, data.Width, data.Height)))
            {
                return;
            }
            obj.WindowStartupLocation = WindowStartupLocation.Manual;
            obj.Left = data.Left;
            obj.Top = data.Top;
            // A window that sizes itself to its content or cannot be resized keeps its size.
            if (obj.SizeToContent == SizeToContent.Manual && (obj.ResizeMode == ResizeMode.CanResize || obj.ResizeMode == ResizeMode.CanResizeWithGrip))
            {
                obj.Width = data.Width;
                obj.Height = data.Height;
            }
            if (data.Maximized)
            {
                obj.WindowState = WindowState.Maximized;
            }
        }
    }
}
