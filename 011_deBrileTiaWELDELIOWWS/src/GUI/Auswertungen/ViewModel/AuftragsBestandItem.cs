/*
 * Extends an offer/order position with order-level data: the order date, the delivered quantity,
 * the Kommissiosnnummer text and the order status. Each property raises PropertyChanged with its
 * own name and carries a Mappable attribute limited to MapDirection.ToObject.
 * AuftragsBestandViewModel supplies these values in its select as aliased fields, a subquery and a
 * join.
 */
using System;
using de.BrileTia.Core.Mapper;
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.GUI.Auswertungen.ViewModel {
    internal class AuftragsBestandItem : AngebotAuftragPosition {
        private DateTime? _AuftragDatum;
        private long? _GelieferteMenge;
        private string _Kommissiosnnummer;
        private AuftragStatus _StatusAuftrag;

        [Mappable(Direction = MapDirection.ToObject)]
        public DateTime? AuftragDatum {
            get { return _AuftragDatum; }
            set {
                _AuftragDatum = value;
                RaisePropertyChanged(nameof(AuftragDatum));
            }
        }

        [Mappable(Direction = MapDirection.ToObject)]
        public long? GelieferteMenge {
            get { return _GelieferteMenge; }
            set {
                _GelieferteMenge = value;
                RaisePropertyChanged("GelieferteMenge");
            }
        }

        [Mappable(Direction = MapDirection.ToObject)]
        public string Kommissiosnnummer {
            get { return _Kommissiosnnummer; }
            set {
                _Kommissiosnnummer = value;
                RaisePropertyChanged("Kommissiosnnummer");
            }
        }

        [Mappable(Direction = MapDirection.ToObject)]
        public AuftragStatus StatusAuftrag {
            get { return _StatusAuftrag; }
            set {
                _StatusAuftrag = value;
                RaisePropertyChanged("StatusAuftrag");
            }
        }
    }
}
