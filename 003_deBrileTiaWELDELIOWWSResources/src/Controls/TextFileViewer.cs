/*
 * Shows a text file: setting FilePath reads the whole file into the read-only FileContent, which
 * the template displays.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using de.BrileTia.Core;
using System.ComponentModel;

namespace de.BrileTia.WELDELIO.WWS.Resources.Controls
{
    public class TextFileViewer : Control
    {
        static TextFileViewer()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TextFileViewer), new FrameworkPropertyMetadata(typeof(TextFileViewer)));
        }
        
        public string FileContent
        {
            get { return (string)GetValue(FileContentProperty); }
            private set { SetValue(FileContentPropertyKey, value); }
        }
        [Category("BrileTia WELDELIO")]
        public string FilePath
        {
            get { return (string)GetValue(FilePathProperty); }
            set { SetValue(FilePathProperty, value); }
        }

        /// <summary>
        /// The callback runs only when the path value actually changes, so assigning the same path
        /// again does not reread the file.
        /// </summary>
        public static readonly DependencyProperty FilePathProperty = DependencyProperty.Register(nameof(FilePath), typeof(string), typeof(TextFileViewer), new PropertyMetadata(null, OnFilePathPropertyChanged));
        /// <summary>
        /// Only this class holds the key, so FileContent is set only through the path callback.
        /// </summary>
        private static readonly DependencyPropertyKey FileContentPropertyKey = DependencyProperty.RegisterReadOnly(nameof(FileContent), typeof(string), typeof(TextFileViewer), new PropertyMetadata());
        public static readonly DependencyProperty FileContentProperty = FileContentPropertyKey.DependencyProperty;

        private static void OnFilePathPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var i = (TextFileViewer)d;
            var p = (string)e.NewValue;
            // A null, empty or whitespace-only path clears the content without touching the file
            // system.
            if (string.IsNullOrWhiteSpace(p))
                i.FileContent = null;
            else
            {
                try
                {
                    // Reads synchronously inside the callback, on the thread that set FilePath.
                    i.FileContent = System.IO.File.ReadAllText(p);
                }
                catch (Exception ex)
                {
                    // A read failure becomes the displayed text instead of an exception; for
                    // example, a path that does not exist shows the exception details.
                    i.FileContent = ex.ToDetailedString();
                }
            }
        }
    }
}
