/*
 * A progress record for one work item. It has no cancellation: CanCancel always reads false, and
 * setting it or calling Cancel throws. Increment updates Value atomically.
 */
using de.BrileTia.Core.Collection;
using System;
using System.Threading;

namespace de.BrileTia.Core.Threading
{
    public class BackgroundQueueWorkerProgress : IProgress
    {
        public bool CanCancel 
        { 
            get => false; 
            set => throw new NotSupportedException(); 
        }

        public bool IsCanceled => false;

        public bool IsIndeterminate { get; set; }
        public long Max { get; set; }
        public string Message { get; set; }
        public long Min { get; set; }

        /// <summary>
        /// Indeterminate progress gives NaN. A Max of 0 counts as complete (1). Otherwise the
        /// result is Value / Max and Min is ignored; for example, Value 25 and Max 200 give 0.125.
        /// </summary>
        public float Percentage 
        {
            get
            {
                if (this.IsIndeterminate)
                {
                    return float.NaN;
                }
                if(this.Max == 0)
                {
                    return 1f;
                }
                return (float)this.Value / (float)this.Max;
            }
        }

        public long Value 
        {
            get => this._Value;
            set => this._Value = value;
        }

        public void Cancel()
        {
            throw new NotSupportedException();
        }

        public long Increment()
        {
            return Interlocked.Increment(ref this._Value);
        }

        private long _Value = 0;
    }
}
