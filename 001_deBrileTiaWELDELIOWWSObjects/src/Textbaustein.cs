using de.BrileTia.Core.Mapper;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    /// <summary>
    /// A stored text block that can be attached to documents.
    /// </summary>
    [TableName("Textbaustein")]
    public class Textbaustein : MappableObjectID, ITextbaustein
    {
        [Mappable(nameof(Bezeichnung))]
        public string Bezeichnung
        {
            get => _Bezeichnung;
            set
            {
                _Bezeichnung = value;
                RaisePropertyChanged();
            }
        }
        private string _Bezeichnung;

        /// <summary>
        /// Text blocks can always be edited before printing.
        /// </summary>
        public bool CanEdit => true;

        [Mappable("idTextbaustein")]
        public override long ID
        {
            get => base.ID;
            set => base.ID = value;
        }

        [Mappable(nameof(Text))]
        public string Text
        {
            get => _Text;
            set
            {
                _Text = value;
                RaisePropertyChanged();
            }
        }
        private string _Text;
    }
}
