using System;
using System.ComponentModel;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    /// <summary>
    /// A range of two dates, each side open while null; bindable and serializable.
    /// </summary>
    [Serializable]
    public class DateRange : INotifyPropertyChanged
    {
        private DateTime? _StartDate;
        private DateTime? _EndDate;

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual DateTime? StartDate
        {
            get => _StartDate;
            set
            {
                _StartDate = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(StartDate)));
            }
        }

        public virtual DateTime? EndDate
        {
            get => _EndDate;
            set
            {
                _EndDate = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(EndDate)));
            }
        }
    }
}
