using System;
using System.Xml.Serialization;
using System.Windows;
using de.BrileTia.Core.UI;
using de.BrileTia.Metro.Dialogs.ImportExport.DataSource;
namespace de.BrileTia.Metro.Dialogs.ImportExport.Sources
{
    /// <summary>
    /// The basis for all transformations
    /// </summary>
    [Serializable]
    public abstract class TransformationBase : NotifyBaseIHaveTypeInfo, IPreviewValue
    {
        
        /// <summary>
        /// Occurs when the object changed
        /// </summary>
        public event EventHandler Changed;
        /// <summary>
        /// The current error of the transformation, if any
        /// </summary>
        [XmlIgnore]
        public ImportError CurrentError
        {
            get { return _CurrentError; }
            protected set
            {
                // Not serialized. Derived classes set it from their settings whenever those
                // change. PropertyChanged refreshes bound views, while the owning chain listens to
                // Changed instead.
                _CurrentError=value;
                RaisePropertyChanged(nameof(CurrentError));
            }
        }
        ImportError _CurrentError;
        /// <summary>
        /// The user-friendly name of the transformation
        /// </summary>
        public string Name => Info.Name;
        /// <summary>
        /// A dummy value that illustrates what this transformation does
        /// </summary>
        [XmlIgnore]
        public object PreviewValue
        {
            get { return _PreviewValue; }
            protected set
            {
                // A display value kept out of serialization. It describes the settings rather than
                // any real input, for example "'a' => 'b'" for a replace step.
                _PreviewValue=value;
                RaisePropertyChanged(nameof(PreviewValue));
            }
        }
        object _PreviewValue;
        /// <summary>
        /// The template to use for the gui dialog to edit the item
        /// </summary>
        public abstract System.Windows.DataTemplate EditTemplate
        {
            get;
        }
        /// <summary>
        /// Returns a FieldSourceInfosValueSnapshot that represents the current value given to the method
        /// </summary>
        /// <param name="value">The value to get a representation from</param>
        /// <param name="target">The target field</param>
        /// <returns>A FieldSourceInfosValueSnapshot representing the snapshot</returns>
        public virtual FieldSourceInfosValueSnapshot GetValueSnapshots(object value, TargetField target)
        {
            // Exceptions from Transform are not caught here. TransformationChain catches them and
            // records an error snapshot instead.
            var transformed = Transform(value, target);
            return new FieldSourceInfosValueSnapshot(this, transformed);
        }
        /// <summary>
        /// Prepares the transformation for synchronizing
        /// </summary>
        /// <param name="file">The file to work with</param>
        /// <param name="target">The target field</param>
        public virtual void Prepare(IDataSourceReader file, TargetField target)
        {
        }
        /// <summary>
        /// Transforms a value
        /// </summary>
        /// <param name="obj">The value to transform</param>
        /// <param name="target">The target field</param>
        /// <returns>The transformed value</returns>
        public abstract object Transform(object obj, TargetField target);
        /// <summary>
        /// Raises the Changed event
        /// </summary>
        protected void RaiseChanged()
        {
            // TransformationChain recomputes its combined error and preview from this event, not
            // from PropertyChanged. Derived classes therefore call RaiseChanged after every
            // settings change.
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
