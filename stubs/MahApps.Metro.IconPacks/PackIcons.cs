// Stand-in for MahApps.Metro.IconPacks, so the program's code compiles and runs; it is not the
// real library. An icon here is a plain Control that only keeps its Kind: it draws nothing.
// The Kind enums hold only the kinds the program names.
using System.Windows;
using System.Windows.Controls;

namespace MahApps.Metro.IconPacks
{
    public abstract class PackIconBase<TKind> : Control
    {
        public static readonly DependencyProperty KindProperty =
            DependencyProperty.Register(nameof(Kind), typeof(TKind), typeof(PackIconBase<TKind>));

        public TKind Kind
        {
            get => (TKind)GetValue(KindProperty);
            set => SetValue(KindProperty, value);
        }
    }

    public class PackIconFontAwesome : PackIconBase<PackIconFontAwesomeKind>
    {
    }

    public class PackIconEntypo : PackIconBase<PackIconEntypoKind>
    {
    }

    public enum PackIconFontAwesomeKind
    {
        Copy,
        DownloadSolid,
        Key
    }

    public enum PackIconEntypoKind
    {
        AlignTop
    }

    public enum PackIconModernKind
    {
        InformationCircle,
        Questioncircle,
        Stop
    }
}
