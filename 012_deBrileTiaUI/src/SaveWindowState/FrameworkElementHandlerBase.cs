using System;
using System.Windows;

namespace de.BrileTia.UI.SaveWindowState
{
    /// <summary>
    /// Saves and restores the state of one kind of element. Handlers need no registration: every
    /// non-abstract subclass in the loaded assemblies is used for the elements of its type.
    /// </summary>
    public abstract class FrameworkElementHandlerBase
    {
        public abstract Type ElementType { get; }
        public abstract Type StateType { get; }

        internal abstract StateElement GetState(FrameworkElement element);

        internal abstract void RestoreState(FrameworkElement element, StateElement state);
    }

    public abstract class FrameworkElementHandlerBase<TElement, TState> : FrameworkElementHandlerBase
        where TElement : FrameworkElement
        where TState : StateElement
    {
        public override Type ElementType => typeof(TElement);
        public override Type StateType => typeof(TState);

        internal override StateElement GetState(FrameworkElement element) => this.Get((TElement)element);

        internal override void RestoreState(FrameworkElement element, StateElement state) => this.Restore((TElement)element, (TState)state);

        /// <summary>
        /// The state to save; null saves nothing for the element.
        /// </summary>
        protected abstract TState Get(TElement obj);

        protected abstract void Restore(TElement obj, TState data);
    }
}
