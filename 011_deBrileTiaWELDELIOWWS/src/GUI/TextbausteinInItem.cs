/*
 * Represents one text block attached to a parent record, combining the block's stored text with an
 * optional per-record override. Mappable properties are filled from query results. Each setter
 * raises PropertyChanged for itself and for the read-only properties derived from it, so bound
 * views refresh ActualText and IsTextOverridden without extra calls.
 */
#region Using Directives

using System.ComponentModel;
using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;
using de.BrileTia.WELDELIO.WWS.Objects;

#endregion Using Directives

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    class TextbausteinInItem
        : MappableWWSObject
        , IBezeichnungBeschreibung
        , INotifyPropertyChanged
    {

        #region Public Properties

        /// <summary>
        /// Returns the override when it holds non-whitespace text, otherwise the original. For
        /// example, an OverriddenText of "  " yields OriginalText.
        /// </summary>
        public string ActualText
        {
            get
            {
                if (!IsTextOverridden)
                {
                    return this.OriginalText;
                }
                else
                {
                    return this.OverriddenText;
                }
            }
        }

        private string _Bezeichnung;
        [Mappable]
        public string Bezeichnung
        {
            get => _Bezeichnung;
            set
            {
                _Bezeichnung = value;
                RaisePropertyChanged(nameof(Bezeichnung));
            }
        }

        /// <summary>
        /// A null, empty or whitespace-only override counts as not overridden.
        /// </summary>
        public bool IsTextOverridden => !string.IsNullOrWhiteSpace(OverriddenText);

        private string _OriginalText;

        /// <summary>
        /// Der Text des Textbausteins
        /// </summary>
        [Mappable]
        public string OriginalText
        {
            get => _OriginalText;
            set
            {
                _OriginalText = value;
                RaisePropertyChanged(nameof(OriginalText));
                // ActualText depends on OriginalText, so it is notified as well.
                RaisePropertyChanged(nameof(ActualText));
            }
        }

        private string _OverriddenText;
        [Mappable]
        public string OverriddenText
        {
            get => _OverriddenText;
            set
            {
                _OverriddenText = value;
                RaisePropertyChanged(nameof(OverriddenText));
                RaisePropertyChanged(nameof(IsTextOverridden));
                RaisePropertyChanged(nameof(ActualText));
                // Text is an alias of OverriddenText, so its notification is raised here too.
                RaisePropertyChanged(nameof(Text));
            }
        }

        /// <summary>
        /// Hidden from editor and debugger listings. Reads and writes pass straight through to
        /// OverriddenText, so setting Text raises all of that setter's notifications.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public string Text { get => OverriddenText; set => OverriddenText = value; }

        private long _TextbausteinID;
        [Mappable]
        public long TextbausteinID
        {
            get => _TextbausteinID;
            set
            {
                _TextbausteinID = value;
                RaisePropertyChanged(nameof(TextbausteinID));
            }
        }


        #endregion Public Properties
    }
}
