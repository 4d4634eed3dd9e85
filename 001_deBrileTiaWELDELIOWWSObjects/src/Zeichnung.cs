using System;
using System.IO;
using System.Linq;
using System.Windows.Media.Imaging;
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    /// <summary>
    /// A technical drawing of an article. The file and its preview are stored below the drawings
    /// folder of the local settings; the record keeps their paths relative to it.
    /// </summary>
    [TableName("Zeichnung")]
    public class Zeichnung : MappableObjectID, IArtikelInfo
    {
        private object _PreviewImage;

        public string AbsoluteFilePath => GetAbsolutePath(Speicherort);

        public string AbsolutePreviewFilePath => GetAbsolutePath(VorschauDatei);

        [Mappable("ArtikelBezeichnung", Direction = MapDirection.ToObject)]
        public string ArtikelBezeichnung
        {
            get => _ArtikelBezeichnung;
            set
            {
                _ArtikelBezeichnung = value;
                RaisePropertyChanged();
            }
        }
        private string _ArtikelBezeichnung;

        [Mappable("Artikel"), Relation(typeof(Artikel), nameof(ID))]
        public long ArtikelID
        {
            get => _ArtikelID;
            set
            {
                _ArtikelID = value;
                RaisePropertyChanged();
            }
        }
        private long _ArtikelID;

        [Mappable("ArtikelTeilekennzeichnung", Direction = MapDirection.ToObject)]
        public string ArtikelTeilekennzeichnung
        {
            get => _ArtikelTeilekennzeichnung;
            set
            {
                _ArtikelTeilekennzeichnung = value;
                RaisePropertyChanged();
            }
        }
        private string _ArtikelTeilekennzeichnung;

        [Mappable("ArtikelVersorgungsnumer", Direction = MapDirection.ToObject)]
        public string ArtikelVersorgungsnumer
        {
            get => _ArtikelVersorgungsnumer;
            set
            {
                _ArtikelVersorgungsnumer = value;
                RaisePropertyChanged();
            }
        }
        private string _ArtikelVersorgungsnumer;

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

        [Mappable(nameof(Datum))]
        public DateTime? Datum
        {
            get => _Datum;
            set
            {
                _Datum = value;
                RaisePropertyChanged();
            }
        }
        private DateTime? _Datum;

        [Mappable("idZeichnung")]
        public override long ID
        {
            get => base.ID;
            set => base.ID = value;
        }

        /// <summary>
        /// The preview as ImageSource, loaded from the preview file on first read (without locking
        /// it); set to null to load it again. Null when there is no preview file. Typed object, so
        /// the record also loads where WPF is missing.
        /// </summary>
        public object PreviewImage
        {
            get
            {
                if (_PreviewImage == null && File.Exists(AbsolutePreviewFilePath))
                {
                    var image = new BitmapImage();
                    image.BeginInit();
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.UriSource = new Uri(AbsolutePreviewFilePath);
                    image.EndInit();
                    _PreviewImage = image;
                }
                return _PreviewImage;
            }
            set
            {
                _PreviewImage = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Path of the drawing file, relative to the drawings folder.
        /// </summary>
        [Mappable(nameof(Speicherort))]
        public string Speicherort
        {
            get => _Speicherort;
            set
            {
                _Speicherort = value;
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(AbsoluteFilePath));
            }
        }
        private string _Speicherort;

        /// <summary>
        /// Path of the preview image, relative to the drawings folder.
        /// </summary>
        [Mappable(nameof(VorschauDatei))]
        public string VorschauDatei
        {
            get => _VorschauDatei;
            set
            {
                _VorschauDatei = value;
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(AbsolutePreviewFilePath));
            }
        }
        private string _VorschauDatei;

        /// <summary>
        /// A new relative path for a copy of the source file: a folder of its own and the file
        /// name, with "Vorschau_" in front for a preview, e.g. "3f2a...\Vorschau_teil.png".
        /// </summary>
        public static string GetFinalFileNameFromSourceFile(string sourceFile, bool isPreviewFile)
        {
            return Path.Combine(Guid.NewGuid().ToString("N"), (isPreviewFile ? "Vorschau_" : "") + Path.GetFileName(sourceFile));
        }

        /// <summary>
        /// Removes the folders of the file and the preview when they are empty.
        /// </summary>
        public void TryDeleteDirectory()
        {
            foreach (var file in new[] { AbsoluteFilePath, AbsolutePreviewFilePath }.Where(f => f != null))
            {
                var directory = Path.GetDirectoryName(file);
                if (Directory.Exists(directory) && !Directory.EnumerateFileSystemEntries(directory).Any() && directory != GetAbsolutePath(""))
                    Directory.Delete(directory);
            }
        }

        public void TryDeleteFile() => TryDelete(AbsoluteFilePath);

        public void TryDeletePreviewFile() => TryDelete(AbsolutePreviewFilePath);

        private static string GetAbsolutePath(string relativePath)
        {
            return relativePath == null ? null : Path.GetFullPath(Path.Combine(LocalApplicationSettings.Current.Paths.TechnicalDrawingsAbsolute, relativePath));
        }

        /// <summary>
        /// A file that is missing or in use is left as it is.
        /// </summary>
        private static void TryDelete(string file)
        {
            try
            {
                if (file != null && File.Exists(file))
                    File.Delete(file);
            }
            catch (IOException)
            {
            }
        }
    }
}
