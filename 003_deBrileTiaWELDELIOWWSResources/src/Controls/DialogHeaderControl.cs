/*
 * Extends the window header with action buttons that write a ResultFlags value into the hosting
 * window. Whenever the visual parent changes, the control looks up its window and keeps it as
 * ActionWindow only if it implements IHaveItemEditResult. ActualActionButtonVisibility is derived
 * from that window and from EnableActionButtons, so the template can hide the buttons when there
 * is nothing to report a result to.
 */
using de.BrileTia.Core.UI;
using de.BrileTia.Metro.Controls;
using System.Windows;
using System.Windows.Input;

namespace de.BrileTia.WELDELIO.WWS.Resources.Controls
{
    public class DialogHeaderControl : WindowHeader
    {
        /// <summary>
        /// Defaults to true; each change recomputes ActualActionButtonVisibility.
        /// </summary>
        public static readonly DependencyProperty EnableActionButtonsProperty = DependencyProperty.Register(nameof(EnableActionButtons), typeof(bool), typeof(DialogHeaderControl), new PropertyMetadata(true, EnableActionButtonsPropertyChangedCallback));
        /// <summary>
        /// Read-only for callers: only this class holds the key, and it sets the value through
        /// UpdateActualActionButtonVisibility.
        /// </summary>
        private static readonly DependencyPropertyKey ActualActionButtonVisibilityPropertyKey = DependencyProperty.RegisterReadOnly(nameof(ActualActionButtonVisibility), typeof(Visibility), typeof(DialogHeaderControl), new FrameworkPropertyMetadata(Visibility.Visible, FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.AffectsRender, ActionWindowPropertyChangedCallback));
        public static DependencyProperty ActualActionButtonVisibilityProperty = ActualActionButtonVisibilityPropertyKey.DependencyProperty;
        private RelayICommand _SetActionAndCloseCommand;
        public IHaveItemEditResult ActionWindow { get; private set; }
        public Visibility ActualActionButtonVisibility
        {
            get { return (Visibility)GetValue(ActualActionButtonVisibilityProperty); }
            private set { SetValue(ActualActionButtonVisibilityPropertyKey, value); }
        }

        public bool EnableActionButtons
        {
            get { return (bool)GetValue(EnableActionButtonsProperty); }
            set { SetValue(EnableActionButtonsProperty, value); }
        }

        /// <summary>
        /// Created on first read and then reused. A ResultFlags command parameter is passed
        /// through, and any other parameter, null included, becomes ResultFlags.None.
        /// </summary>
        public ICommand SetActionAndCloseCommand
        {
            get
            {
                if (_SetActionAndCloseCommand == null)
                    _SetActionAndCloseCommand = new RelayICommand(a =>
                    {
                        ResultFlags f;
                        if (a is ResultFlags)
                            f = (ResultFlags)a;
                        else
                            f = ResultFlags.None;
                        SetActionAndClose(f);
                    });
                return _SetActionAndCloseCommand;
            }
        }

        static DialogHeaderControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DialogHeaderControl), new FrameworkPropertyMetadata(typeof(DialogHeaderControl)));
        }
        protected override void OnVisualParentChanged(DependencyObject oldParent)
        {
            base.OnVisualParentChanged(oldParent);

            // Assigning ActionWindow raises no notification, so ActualActionButtonVisibility is
            // recomputed here as well as when EnableActionButtons changes.
            ActionWindow = Window.GetWindow(this) as IHaveItemEditResult;
            UpdateActualActionButtonVisibility();
        }

        private static void ActionWindowPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as DialogHeaderControl).UpdateActualActionButtonVisibility();
        }
        private static void EnableActionButtonsPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as DialogHeaderControl).UpdateActualActionButtonVisibility();
        }
        /// <summary>
        /// Sets the given flag to true on the hosting window. Does nothing when the control is not
        /// inside an IHaveItemEditResult window. What the flag leads to is up to that window.
        /// </summary>
        private void SetActionAndClose(ResultFlags value)
        {
            ActionWindow?.SetFlag(value, true);
        }
        /// <summary>
        /// Both conditions are needed for Visible. For example, with EnableActionButtons true
        /// inside a plain Window, ActionWindow is null and the buttons collapse.
        /// </summary>
        private void UpdateActualActionButtonVisibility()
        {
            if (EnableActionButtons && ActionWindow != null)
                ActualActionButtonVisibility = Visibility.Visible;
            else
                ActualActionButtonVisibility = Visibility.Collapsed;
        }
    }
}
