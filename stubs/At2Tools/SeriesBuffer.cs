// Stand-in for the outside At2Tools library: written from the program's calls.
using System;
using At2Tools.Data;

namespace At2Tools.min.Data
{
    /// <summary>
    /// Ring buffer of time-stamped samples with a fixed capacity; the oldest sample is overwritten
    /// when it is full.
    /// </summary>
    public class SeriesBuffer<T> : BindableBase where T : IComparable<T>
    {
        #region Fields

        private readonly T[] values;
        private readonly TimeSpan[] times;
        private DateTime? timeOrigin;
        private int end = -1;
        private bool hasMinMax;

        #endregion

        #region Properties

        public string Name { get; }

        /// <summary>
        /// A disabled buffer takes no samples.
        /// </summary>
        public bool IsEnabled { get; set; } = true;

        /// <summary>
        /// Index of the newest sample, -1 when empty; setting -1 empties the buffer.
        /// </summary>
        public int End
        {
            get => end;
            set
            {
                end = value;
                OnPropertyChanged(string.Empty);
            }
        }

        public T Value => end < 0 ? default : values[end];

        /// <summary>
        /// Time of the newest sample, counted from the first sample after the last time reset.
        /// </summary>
        public TimeSpan Time => end < 0 ? TimeSpan.Zero : times[end];

        public T MinValue { get; private set; }

        public T MaxValue { get; private set; }

        #endregion

        #region Constructors

        public SeriesBuffer(string name, int capacity)
        {
            Name = name;
            values = new T[capacity];
            times = new TimeSpan[capacity];
        }

        #endregion

        #region Methods

        public void Add(T value)
        {
            if (!IsEnabled)
            {
                return;
            }

            DateTime now = DateTime.Now;
            timeOrigin ??= now;
            end = (end + 1) % values.Length;
            values[end] = value;
            times[end] = now - timeOrigin.Value;

            if (!hasMinMax || value.CompareTo(MinValue) < 0)
            {
                MinValue = value;
            }
            if (!hasMinMax || value.CompareTo(MaxValue) > 0)
            {
                MaxValue = value;
            }
            hasMinMax = true;

            // All values change together, so bindings re-read them all.
            OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Time stamps count from the next sample again.
        /// </summary>
        public void ResetTime()
        {
            timeOrigin = null;
        }

        /// <summary>
        /// The next sample becomes both minimum and maximum.
        /// </summary>
        public void ResetMinMaxValues()
        {
            hasMinMax = false;
            MinValue = default;
            MaxValue = default;
            OnPropertyChanged(string.Empty);
        }

        #endregion
    }
}
