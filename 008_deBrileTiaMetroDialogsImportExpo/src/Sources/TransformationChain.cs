using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using System.Xml.Serialization;
using System.Collections.Specialized;
using de.BrileTia.UI;
using de.BrileTia.UI.Dialogs;
using de.BrileTia.UI.Converter;
using de.BrileTia.Core;
using de.BrileTia.Core.UI;
using de.BrileTia.Metro.Dialogs.ImportExport.DataSource;
using de.BrileTia.UI.Resources;
namespace de.BrileTia.Metro.Dialogs.ImportExport.Sources
{
    /// <summary>
    /// A Transformation that takes childs and executes them in order as a chain
    /// </summary>
    [ResolvedTypeInfo("csvImportTransformationChainName", "csvImportTransformationChainDescription")]
    public sealed class TransformationChain : TransformationBase
    {
        /// <summary>
        /// Creates a new instance
        /// </summary>
        public TransformationChain()
        {
            // The first access to ChildTransformations creates the collection and already runs
            // Update on the empty list. This call repeats that, leaving CurrentError null and
            // PreviewValue an empty string.
            Update();
        }
        RelayICommand _AddCommand;
        /// <summary>
        /// The command to add a new child
        /// </summary>
        public ICommand AddCommand
        {
            get
            {
                if (_AddCommand == null)
                {
                    _AddCommand=new RelayICommand((p) =>
                    {
                        var dialog = new TypeSelectionDialog<TransformationBase>(StringResourceLoader.Instance.FindString("transformation"), false, WindowStartupLocation.CenterOwner, true);
                        var res = dialog.ShowDialog();
                        // ShowDialog returns bool?, so a dialog that was cancelled or closed
                        // (false or null) adds nothing. Adding raises CollectionChanged, which
                        // subscribes to the new child's Changed event and refreshes the chain.
                        if (res == true)
                        {
                            ChildTransformations.Add(dialog.SelectedItem.CreateInstance());
                        }
                    });
                }
                return _AddCommand;
            }
        }
        ObservableCollection<TransformationBase> _ChildTransformations;
        /// <summary>
        /// The childs to execute in order
        /// </summary>
        public ObservableCollection<TransformationBase> ChildTransformations
        {
            get
            {
                if (_ChildTransformations == null)
                {
                    _ChildTransformations = new ObservableCollection<TransformationBase>();
                    _ChildTransformations.CollectionChanged += ChildTransformations_CollectionChanged;
                    // Called with null arguments only to recompute error and preview. The null
                    // check in the handler skips the subscription loop.
                    ChildTransformations_CollectionChanged(this, null);
                }
                return _ChildTransformations;
            }
            set
            {
                if (_ChildTransformations != null)
                {
                    // Unhook the old collection so its later changes no longer update this chain.
                    _ChildTransformations.CollectionChanged -= ChildTransformations_CollectionChanged;
                }
                _ChildTransformations = value;
                RaisePropertyChanged(nameof(ChildTransformations));
                if (_ChildTransformations != null)
                {
                    _ChildTransformations.CollectionChanged += ChildTransformations_CollectionChanged;
                    // The null-argument call recomputes error and preview for the new collection
                    // right away.
                    ChildTransformations_CollectionChanged(this, null);
                }
            }
        }
        RelayICommand<TransformationBase> _EditCommand;
        /// <summary>
        /// The command to edit a item
        /// </summary>
        public ICommand EditCommand
        {
            get
            {
                if (_EditCommand == null)
                {
                    _EditCommand=new RelayICommand<TransformationBase>((p) =>
                    {
                        // Children without an edit template cannot be edited, so the command is
                        // disabled for them.
                        return (p != null && p.EditTemplate != null);
                    }, (p) =>
                    {
                        var name = p.Name;
                        var dialog = new ExternalEditDialog(name, p.EditTemplate, p);
                        dialog.ShowDialog();
                    });
                }
                return _EditCommand;
            }
        }
        /// <summary>
        /// The template to edit this transformation
        /// </summary>
        public override DataTemplate EditTemplate => (DataTemplate)CSVImportResources.Instance["TransformationChainEditTemplate"];
        ObservableCollectionMoveCommand<TransformationBase> _MoveDownCommand;
        /// <summary>
        /// The command to move an item down
        /// </summary>
        public ICommand MoveDownCommand
        {
            get
            {
                if (_MoveDownCommand == null)
                {
                    // The collection is passed as a getter, so the command keeps acting on the
                    // current list after the setter replaces it. An offset of +1 moves the item
                    // one place toward the end.
                    _MoveDownCommand=new ObservableCollectionMoveCommand<TransformationBase>(1, () => ChildTransformations);
                }
                return _MoveDownCommand;
            }
        }
        ObservableCollectionMoveCommand<TransformationBase> _MoveUpCommand;
        /// <summary>
        /// The command to move an item up
        /// </summary>
        public ICommand MoveUpCommand
        {
            get
            {
                if (_MoveUpCommand == null)
                {
                    // An offset of -1 moves the item one place toward the start.
                    _MoveUpCommand=new ObservableCollectionMoveCommand<TransformationBase>(-1, () => ChildTransformations);
                }
                return _MoveUpCommand;
            }
        }
        RelayICommand<TransformationBase> _RemoveCommand;
        /// <summary>
        /// The command to remove a child from the list
        /// </summary>
        public ICommand RemoveCommand
        {
            get
            {
                if (_RemoveCommand == null)
                {
                    _RemoveCommand = new RelayICommand<TransformationBase>((p) => p != null, (p) =>
                    {
                        // Removal raises CollectionChanged, which reruns Update so error and
                        // preview no longer include this child.
                        ChildTransformations.Remove(p);
                    });
                }
                return _RemoveCommand;
            }
        }
        /// <summary>
        /// Gets the value snapshot of this transformation
        /// </summary>
        /// <param name="value">The value to get the snapshot from</param>
        /// <param name="target">The target field</param>
        /// <returns>The snapshots</returns>
        public override FieldSourceInfosValueSnapshot GetValueSnapshots(object value, TargetField target)
        {
            var rootSnapshot = new FieldSourceInfosValueSnapshot(this);
            foreach (var child in ChildTransformations)
            {
                try
                {
                    // Each child receives the previous child's output, as in Transform, and the
                    // snapshots are added in chain order.
                    var subSnapshot = child.GetValueSnapshots(value, target);
                    value = subSnapshot.Output;
                    rootSnapshot.Childs.Add(subSnapshot);
                }
                catch (Exception ex)
                {
                    // A failing child ends the chain: later children do not run and the output
                    // becomes null. The error snapshot is attributed to the chain itself, not to
                    // the failing child.
                    value = null;
                    rootSnapshot.Childs.Add(new FieldSourceInfosValueSnapshot(this, ex));
                    break;
                }
            }
            rootSnapshot.Output=value;
            return rootSnapshot;
        }
        /// <summary>
        /// Prepares the childs for synchronizing
        /// </summary>
        /// <param name="file">The file to work with</param>
        /// <param name="target">The target field</param>
        public override void Prepare(IDataSourceReader file, TargetField target)
        {
            base.Prepare(file, target);
            foreach (var child in ChildTransformations)
            {
                child.Prepare(file, target);
            }
        }
        /// <summary>
        /// Transforms the value using the transformation chain
        /// </summary>
        /// <param name="obj">The value to transform</param>
        /// <param name="target">The target field</param>
        /// <returns>The transformed value</returns>
        public override object Transform(object obj, TargetField target)
        {
            // Unlike GetValueSnapshots, an exception from a child propagates to the caller. With
            // no children the input is returned unchanged.
            foreach (var child in ChildTransformations)
            {
                obj=child.Transform(obj, target);
            }
            return obj;
        }
        /// <summary>
        /// Occurs when the child transformations collection changed
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">The event arguments</param>
        private void ChildTransformations_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only added items are subscribed. For other actions, and for the null-argument
            // refresh, the handler only recomputes.
            if (e != null && e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (TransformationBase newItem in e.NewItems)
                {
                    newItem.Changed += ChildTransformation_Changed;
                }
            }
            Update();
        }
        /// <summary>
        /// Occurs when a child transformation changed
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">The event arguments</param>
        private void ChildTransformation_Changed(object sender, EventArgs e)
        {
            Update();
        }
        /// <summary>
        /// Updates the object
        /// </summary>
        private void Update()
        {
            TransformationBase firstError = null;
            var previewValues = new List<object>();
            foreach (var item in ChildTransformations)
            {
                // Only the first child with an error is reported. Its error type is kept, and its
                // message, name and preview are formatted into the chain's message.
                if (item.CurrentError != null && firstError == null)
                {
                    firstError = item;
                }
                previewValues.Add(item.PreviewValue);
            }
            if (firstError != null)
            {
                CurrentError = new ImportError(firstError.CurrentError.Type, 
                    StringResourceLoader.Instance.FindString("csvImportTransformationChainErrorXInChildYWithPreviewValueZ", firstError.CurrentError.Message, firstError.Name, firstError.PreviewValue));
            }
            else
            {
                CurrentError = null;
            }
            // Joins the child previews in chain order, for example "'a' => 'b', Round". A child
            // with a null preview contributes an empty entry.
            PreviewValue = string.Join(", ", previewValues);
            RaiseChanged();
        }
    }
}
