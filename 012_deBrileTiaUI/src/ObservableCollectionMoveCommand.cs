using System;
using System.Collections.ObjectModel;
using de.BrileTia.Core.UI;

namespace de.BrileTia.UI
{
    /// <summary>
    /// Moves the item given as parameter by a fixed offset within a collection, e.g. -1 for up and
    /// 1 for down; it cannot execute where the move would leave the collection.
    /// </summary>
    public class ObservableCollectionMoveCommand<T> : CommandBase<T>
    {
        private readonly Func<ObservableCollection<T>> getCollection;
        private readonly int offset;

        public ObservableCollectionMoveCommand(int offset, Func<ObservableCollection<T>> getCollection)
        {
            this.offset = offset;
            this.getCollection = getCollection;
        }

        public override bool CanExecute(T parameter)
        {
            var collection = this.getCollection();
            int index = collection == null ? -1 : collection.IndexOf(parameter);
            return index >= 0 && index + this.offset >= 0 && index + this.offset < collection.Count;
        }

        public override void Execute(T parameter)
        {
            if (this.CanExecute(parameter))
            {
                var collection = this.getCollection();
                int index = collection.IndexOf(parameter);
                collection.Move(index, index + this.offset);
            }
        }
    }
}
