/*
 * Extends EingangsRechnungBase with a folder and a file path for each record, built from the
 * configured IncomingInvoicesAbsolute path, and with two name fields mapped only in the ToObject
 * direction. FileDirectory and FullPath are computed and have no setters, so the overridden ID and
 * FileName setters raise their change notifications for them.
 */
#define WWS
#define Landmaschinen

using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Data.SQL.Builder;
using System.ComponentModel;
using System.IO;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public class EingangsRechnung : EingangsRechnungBase
    {
        public string FileDirectory
        {
            // Each record gets its own subfolder named after its ID; for example, ID 42 gives
            // IncomingInvoicesAbsolute combined with "42".
            get { return Path.Combine(LocalApplicationSettings.Current.Paths.IncomingInvoicesAbsolute, this.ID.ToString()); }
        }

        public override string FileName
        {
            get { return base.FileName; }
            set
            {
                base.FileName = value;
                RaisePropertyChanged(nameof(FileDirectory));
                RaisePropertyChanged(nameof(FullPath));
            }
        }

        public string FullPath
        {
            get
            {
                // A blank or whitespace FileName yields null instead of the bare folder path.
                if (string.IsNullOrWhiteSpace(FileName)) return null;
                // With ID 42 and FileName "scan.pdf", this gives the folder for 42 combined with
                // "scan.pdf".
                return Path.Combine(FileDirectory, FileName);
            }
        }

        public override long ID
        {
            get { return base.ID; }
            set { base.ID = value;
                RaisePropertyChanged(nameof(FileDirectory));
                RaisePropertyChanged(nameof(FullPath));
            }
        }

        private string _KostenstelleName;
        [Mappable(nameof(KostenstelleName), Direction = MapDirection.ToObject)]
        public string KostenstelleName
        {
            get { return _KostenstelleName; }
            set
            {
                _KostenstelleName = value;
                RaisePropertyChanged(nameof(KostenstelleName));
            }
        }

        private string _LieferantName;
        [Mappable(nameof(LieferantName), Direction = MapDirection.ToObject)]
        public string LieferantName
        {
            get { return _LieferantName; }
            set
            {
                _LieferantName = value;
                RaisePropertyChanged(nameof(LieferantName));
            }
        }
    }
}
