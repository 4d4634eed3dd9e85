/*
 * Button control whose options are held in a PrintFlags value. Clicking the template's drop-down
 * button sets IsExpanded, which binds two-way by default. Each IsExpanded change anchors the
 * grid's context menu to the button. PrintButtonToggleFlagCommand flips options in Flags, and the
 * window-state handler saves and restores Flags, stored in XML as a converted string.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using de.BrileTia.Core.UI;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.UI.SaveWindowState;
using de.BrileTia.UI.SaveWindowState.PredefinedElements;
using System.ComponentModel;
using de.BrileTia.Core;

namespace de.BrileTia.WELDELIO.WWS.Resources.Controls
{
    [TemplatePart(Name = "PART_OpenDropDownButton", Type = typeof(Button))]
    [TemplatePart(Name = "PART_Grid", Type = typeof(Grid))]
    [TemplatePart(Name = "PART_Menu", Type = typeof(ContextMenu))]

    public class PrintButton : ContentControl
    {
        private Grid PART_Grid;
        private ContextMenu PART_Menu;
        private Button PART_OpenDropDownButton;

        static PrintButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PrintButton), new FrameworkPropertyMetadata(typeof(PrintButton)));
        }

        [Category("BrileTia WELDELIO")]
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }
        [Category("BrileTia WELDELIO")]
        public PrintFlags Flags
        {
            get { return (PrintFlags)GetValue(FlagsProperty); }
            set { SetValue(FlagsProperty, value); }
        }
        [Category("BrileTia WELDELIO")]
        public bool IsExpanded
        {
            get { return (bool)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }
        [Category("BrileTia WELDELIO")]
        public PrintFlags OptionVisibilityMask
        {
            get { return (PrintFlags)GetValue(OptionVisibilityMaskProperty); }
            set { SetValue(OptionVisibilityMaskProperty, value); }
        }


        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(PrintButton), new PropertyMetadata(null as PropertyChangedCallback));
        /// <summary>
        /// Defaults to CUSTOM. This is the value that PrintButtonToggleFlagCommand toggles and that
        /// is kept in window state.
        /// </summary>
        public static readonly DependencyProperty FlagsProperty = DependencyProperty.Register("Flags", typeof(PrintFlags), typeof(PrintButton), new PropertyMetadata(PrintFlags.CUSTOM));
        /// <summary>
        /// Binds two-way by default, so a bound source learns when the drop-down button expands the
        /// control.
        /// </summary>
        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register("IsExpanded", typeof(bool), typeof(PrintButton), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsExpandedPropertyChangedCallback));
        /// <summary>
        /// The default mask is PREVIEW combined with PRINT.
        /// </summary>
        public static readonly DependencyProperty OptionVisibilityMaskProperty = DependencyProperty.Register("OptionVisibilityMask", typeof(PrintFlags), typeof(PrintButton), new PropertyMetadata(PrintFlags.PREVIEW | PrintFlags.PRINT));


        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The template must contain PART_OpenDropDownButton as a Button, because the direct
            // cast and the Click subscription run without a null check. The handler only ever sets
            // IsExpanded to true.
            PART_OpenDropDownButton = (Button)GetTemplateChild("PART_OpenDropDownButton");
            PART_OpenDropDownButton.Click += (s, e) => { IsExpanded = true; };
            PART_Grid = (Grid)GetTemplateChild("PART_Grid");
            PART_Menu = (ContextMenu)GetTemplateChild("PART_Menu");
        }

        private static void OnIsExpandedPropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            // Does nothing before the template is applied or when the grid has no ContextMenu.
            // Otherwise the menu is placed relative to the whole PrintButton rather than the grid.
            if (dependencyObject is PrintButton i && i.PART_Grid != null && i.PART_Grid.ContextMenu != null)
            {
                i.PART_Grid.ContextMenu.PlacementTarget = i;
            }
        }
    }

    internal class PrintButtonToggleFlagCommand : CommandBase<PrintButton>
    {
        public PrintFlags Flag { get; set; }

        public override bool CanExecute(PrintButton parameter)
        {
            // A null parameter disables the command.
            return parameter != null;
        }
        public override void Execute(PrintButton parameter)
        {
            // A multi-bit Flag toggles by HasFlag, which needs all its bits. For example, with
            // Flags = PREVIEW and Flag = PREVIEW | PRINT, HasFlag is false, so both bits end up
            // set; a second run clears both.
            if (parameter.Flags.HasFlag(Flag))
                parameter.Flags &= ~Flag;
            else
                parameter.Flags |= Flag;
        }
    }
    [System.Serializable]
    public class PrintButtonWindowStateElement : StateElement
    {
        [System.Xml.Serialization.XmlIgnore]
        public PrintFlags Flags { get; set; }
        /// <summary>
        /// XmlIgnore skips Flags itself, so it is written through this string form, converted with
        /// the ChangeType extension in both directions.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("Flags")]
        public string FlagsXML
        {
            get { return Flags.ChangeType<string>(); }
            set { Flags = value.ChangeType<PrintFlags>(); }
        }
    }
    internal class PrintButtonWindowStateHandler : FrameworkElementHandlerBase<PrintButton, PrintButtonWindowStateElement>
    {
        protected override PrintButtonWindowStateElement Get(PrintButton obj)
        {
            return new PrintButtonWindowStateElement()
            {
                Flags = obj.Flags,
            };
        }

        protected override void Restore(PrintButton obj, PrintButtonWindowStateElement data)
        {
            // Only Flags is restored; IsExpanded is not part of the saved state.
            obj.Flags = data.Flags;
        }
    }
}
