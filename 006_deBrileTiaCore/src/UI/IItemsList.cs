/*
 * List contracts for bindable item collections. A non-generic base offers the items, the selected
 * item, the selected value and a total count as a long. A generic form narrows these types, and an
 * edit variant adds add, change and delete commands. All of them extend INotifyPropertyChanged.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;

namespace de.BrileTia.Core.UI
{
    public interface IItemsList : INotifyPropertyChanged
    {
        IEnumerable Items { get; }
        INotifyPropertyChanged SelectedItem { get; }
        object SelectedValue { get; set; }
        long TotalItemCount { get; }
    }

    public interface IItemsList<out T, TSelectedValue> : IItemsList, INotifyPropertyChanged
    {
        new IEnumerable<T> Items { get; }
        new T SelectedItem { get; }
        new TSelectedValue SelectedValue { get; set; }
    }

    public interface IItemsEditList : IItemsList, INotifyPropertyChanged
    {
        ICommand AddCommand { get; }
        ICommand ChangeCommand { get; }
        ICommand DeleteCommand { get; }
    }
}
