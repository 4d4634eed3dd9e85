/*
 * Base view model for create-and-edit screens whose item carries text blocks. It extends the load
 * cycle so the text block list always belongs to the item currently loaded.
 */
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.GUI.ViewModel
{
    abstract class ErstellenBearbeitenTextBausteineViewModelBase<T, TTextBausteinInBase> : ErstellenBearbeitenViewModelBase<T>
        where T : Objects.MappableObjectID, new()
        where TTextBausteinInBase : Objects.TextbausteinInBase, new()
    {
        private TextbausteinInListEditViewModel<T, TTextBausteinInBase> _Textbausteine;

        public TextbausteinInListEditViewModel<T, TTextBausteinInBase> Textbausteine
        {
            get => _Textbausteine;
            private set
            {
                _Textbausteine = value;
                RaisePropertyChanged();
            }
        }

        protected override void PostLoad(T item)
        {
            base.PostLoad(item);
            // Created only after the base has finished loading, so the list is built for the
            // loaded item. The setter's notification refreshes bound views.
            Textbausteine = new TextbausteinInListEditViewModel<T, TTextBausteinInBase>(item);
        }

        protected override void PreLoad()
        {
            base.PreLoad();
            // Cleared before loading, so views never show the previous item's text blocks while
            // the next item loads.
            Textbausteine = null;
        }
    }
}
