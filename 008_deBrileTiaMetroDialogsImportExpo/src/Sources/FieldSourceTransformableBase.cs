/*
 * Extends a field source with an optional TransformationBase applied after the raw value is read.
 * Subclasses supply InternalGetResult, InternalValidateForPreview and optionally InternalPrepare
 * and InternalGetValueSnapshots. The sealed overrides call these first and then run the
 * transformation, so every subclass follows the same order. The Transformation setter moves the
 * Changed subscription to the new transformation and refreshes its edit template, and any change
 * in the transformation re-raises this source's Changed event. Two commands created on first use
 * let the UI pick a transformation type through a dialog or clear it.
 */
using de.BrileTia.Core.UI;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Xml.Serialization;

namespace de.BrileTia.Metro.Dialogs.ImportExport.Sources
{
    [Serializable]
    public abstract class FieldSourceTransformableBase : FieldSourceBase
    {
        protected FieldSourceTransformableBase() : base() { }
        RelayICommand _ClearTransformationCommand;
        [XmlIgnore]
        public ICommand ClearTransformationCommand
        {
            get
            {
                if (_ClearTransformationCommand == null)
                {
                    // Clear is enabled only while a transformation is set.
                    _ClearTransformationCommand = new RelayICommand(p => Transformation != null, p => Transformation = null);
                }
                return _ClearTransformationCommand;
            }
        }
        /// <summary>
        /// Sealed to the shared template from the import resources; subclasses expose their part
        /// through InternalEditTemplate instead.
        /// </summary>
        public sealed override DataTemplate EditTemplate { get => (DataTemplate)CSVImportResources.Instance["FieldSourceTransformableBaseEditTemplate"]; }
        [XmlIgnore]
        public abstract DataTemplate InternalEditTemplate { get; }
        RelayICommand _SelectTransformationCommand;
        [XmlIgnore]
        public ICommand SelectTransformationCommand
        {
            get
            {
                if (_SelectTransformationCommand == null)
                {
                    _SelectTransformationCommand = new RelayICommand(p => 
                    {
                        TypeSelectionDialog<TransformationBase> dlg = new TypeSelectionDialog<TransformationBase>(StringResourceLoader.Instance.FindString("transformation"), false, WindowStartupLocation.CenterOwner, true);
                        if (dlg.ShowDialog() == true)
                        {
                            // A confirmed dialog replaces any current transformation with a fresh
                            // instance of the chosen type; cancelling leaves it unchanged.
                            Transformation = dlg.SelectedItem.CreateInstance();
                        }
                    });
                }
                return _SelectTransformationCommand;
            }
        }

        TransformationBase _Transformation;
        public TransformationBase Transformation
        {
            get => _Transformation;
            set
            {
                // Unsubscribes the old transformation so that it no longer raises this source's
                // Changed event.
                if (this._Transformation != null)
                {
                    this._Transformation.Changed -= Transformation_Changed;
                }

                TransformationEditTemplate = null;
                this._Transformation = value;
                RaisePropertyChanged(nameof(Transformation));

                if (this._Transformation != null)
                {
                    this._Transformation.Changed += Transformation_Changed;
                }
                TransformationEditTemplate = value?.EditTemplate;
                // Raised last, once the subscription and template are in place, so listeners see
                // the complete new state; setting null raises it too.
                RaiseChangedEvent();
            }
        }

        DataTemplate _TransformationEditTemplate;
        [XmlIgnore]
        public DataTemplate TransformationEditTemplate
        {
            get => _TransformationEditTemplate;
            private set
            {
                _TransformationEditTemplate = value;
                RaisePropertyChanged();
            }
        }
        public sealed override object GetResult(List<string> row, TargetField target, ref bool skipSet)
        {
            var ret = InternalGetResult(row, target, ref skipSet);
            // Skipped values bypass the transformation, and the base GetResult then replaces them
            // with the target type's default.
            if (skipSet)
            {
                return ret;
            }
            if (Transformation != null)
            {
                // Transform receives the raw value and the target, and its return value becomes
                // the result.
                ret = Transformation.Transform(ret, target);
            }
            return ret;
        }
        public sealed override FieldSourceInfosValueSnapshot GetValueSnapshots(List<string> row, TargetField target)
        {
            FieldSourceInfosValueSnapshot ret = InternalGetValueSnapshots(row, target);
            if (Transformation != null)
            {
                // The transformation works on the raw snapshot's Output and is attached as a
                // child. Its output then becomes the snapshot's final Output, so the chain reads
                // raw value, then transformed value.
                var transformationSnapshot = Transformation.GetValueSnapshots(ret.Output, target);
                ret.Childs.Add(transformationSnapshot);
                ret.Output = transformationSnapshot.Output;
            }
            return ret;
        }
        protected virtual FieldSourceInfosValueSnapshot InternalGetValueSnapshots(List<string> row, TargetField target)
        {
            bool skipSet = false;
            object raw;
            // Exceptions from reading are swallowed so that a preview snapshot is still produced,
            // with a null raw Output; skipSet is ignored here.
            try
            {
                raw = InternalGetResult(row, target, ref skipSet);
            }
            catch (Exception)
            {
                raw = null;
            }
            return new FieldSourceInfosValueSnapshot(this, raw);
        }
        protected abstract object InternalGetResult(List<string> row, TargetField target, ref bool skipSet);
        protected virtual void InternalPrepare(DataSource.IDataSourceReader file, TargetField target) { }
        protected abstract ImportError InternalValidateForPreview(DataSource.IDataSourceReader file, List<string> row, TargetField target);
        public sealed override void Prepare(DataSource.IDataSourceReader file, TargetField target)
        {
            // Order: the base hook, then the subclass preparation, then the transformation.
            base.Prepare(file, target);
            InternalPrepare(file, target);
            Transformation?.Prepare(file, target);
        }
        public sealed override ImportError ValidateForPreview(DataSource.IDataSourceReader file, List<string> row, TargetField target)
        {
            // The source's own error takes precedence. Only when it has none is the
            // transformation's CurrentError reported, and that may be null.
            var tmp = InternalValidateForPreview(file, row, target);
            if (tmp != null)
                return tmp;
            return Transformation?.CurrentError;
        }
        private void Transformation_Changed(object sender, EventArgs e)
        {
            RaiseChangedEvent();
        }
    }
}
