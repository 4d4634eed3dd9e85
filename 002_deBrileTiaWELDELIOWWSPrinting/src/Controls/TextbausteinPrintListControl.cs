/*
 * Defines an items control for listing assigned text blocks in print layouts. It adds two command
 * slots, a label visibility switch and a shared preview flag to ItemsControl. All of this state
 * lives in dependency properties registered once in the static constructor, so the template and
 * bindings read and write it through the WPF property system. The class has no instance logic of
 * its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using de.BrileTia.Printing.Controls;

namespace de.BrileTia.WELDELIO.WWS.Printing.Controls
{
    /// <summary>
    /// TextbaustenListControl zur Anzeige von zugeordneten Textbausteinen in Liste
    /// </summary>
    // ReSharper disable once ClassNeverInstantiated.Global
    public class TextbausteinPrintListControl : ItemsControl
    {
        #region Constructors

        /// <summary>
        /// Runs once for the type before its first use. Every dependency property field below is
        /// assigned only here, which is why those fields can stay readonly.
        /// </summary>
        static TextbausteinPrintListControl() {

            // No default value is given, so AddCommand reads null until something sets or binds
            // it. The class itself never executes this command or RemoveCommand; running them is
            // left to whatever binds to them.
            AddCommandProperty =
                DependencyProperty.Register(nameof(AddCommand),
                                            typeof(ICommand),
                                            typeof(TextbausteinPrintListControl),
                                            new PropertyMetadata());

            RemoveCommandProperty =
                DependencyProperty.Register(nameof(RemoveCommand),
                                            typeof(ICommand),
                                            typeof(TextbausteinPrintListControl),
                                            new PropertyMetadata());

            // Defaults to Visible. The metadata flags make a change re-run measure, arrange and
            // render, because collapsing the labels changes the list's size.
            TextBlockLabelVisibilityProperty =
                DependencyProperty.Register(nameof(TextBlockLabelVisibility),
                                            typeof(Visibility),
                                            typeof(TextbausteinPrintListControl),
                                            new FrameworkPropertyMetadata(Visibility.Visible,
                                                                          FrameworkPropertyMetadataOptions.AffectsMeasure |
                                                                          FrameworkPropertyMetadataOptions.AffectsArrange |
                                                                          FrameworkPropertyMetadataOptions.AffectsRender));

            // Makes WPF resolve the default style keyed by this type instead of inheriting
            // ItemsControl's.
            DefaultStyleKeyProperty
                .OverrideMetadata(typeof(TextbausteinPrintListControl),
                                  new FrameworkPropertyMetadata(typeof(TextbausteinPrintListControl)));

            // Reuses the existing PageProperties preview property instead of registering a new
            // one. Both owners therefore share one property identity and its original metadata,
            // and a value set through either field is the same entry on this element.
            IsPreviewProperty = PageProperties.IsPreviewProperty.AddOwner( typeof( TextbausteinPrintListControl ) );

        }
        #endregion


        #region Command Properties


        /// <summary>
        /// Der Command der zum hinzufügen von Daten wird
        /// </summary>
        public ICommand AddCommand
        {
            get => (ICommand)GetValue(AddCommandProperty);
            set => SetValue(AddCommandProperty, value);
        }
        public static readonly DependencyProperty AddCommandProperty;

        public bool? IsPreview {
            get => (bool?)GetValue( IsPreviewProperty );
            set => SetValue( IsPreviewProperty, value );
        }

        /// <summary>
        /// Der Command der beim Löschen von Daten wird
        /// </summary>
        public ICommand RemoveCommand
        {
            get => (ICommand)GetValue(RemoveCommandProperty);
            set => SetValue(RemoveCommandProperty, value);
        }
        public static readonly DependencyProperty RemoveCommandProperty;


        /// <summary>
        /// Ob die Überschriften der Textbausteine angezeigt werden oder nicht
        /// </summary>
        public Visibility TextBlockLabelVisibility {
            get => (Visibility)GetValue(TextBlockLabelVisibilityProperty);
            set => SetValue(TextBlockLabelVisibilityProperty, value);
        }
        public static readonly DependencyProperty TextBlockLabelVisibilityProperty;


        #endregion

        public static readonly DependencyProperty IsPreviewProperty;

    }
}
