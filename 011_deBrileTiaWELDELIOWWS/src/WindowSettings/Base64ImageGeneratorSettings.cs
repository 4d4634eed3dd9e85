/*
 * Serializable settings for generating images as Base64: the file name and two generation flags.
 */
using System;

namespace de.BrileTia.WELDELIO.WWS.WindowSettings
{
    [Serializable]
    public class Base64ImageGeneratorSettings
    {
        public string FileName { get; set; }
        public bool GenerateBrush { get; set; }
        public bool GenerateNamespaces { get; set; }
    }
}
