using System;

namespace BraviNor.Common
{
    /// <summary>
    /// A whole-number percentage between MinValue and MaxValue. It is a class, so callers can pass
    /// null for "none" and share one instance whose Value they change.
    /// </summary>
    public class Percentage
    {
        /// <summary>
        /// The floor. It is 1, not 0, because a JPEG quality of 0 is not a usable quality.
        /// </summary>
        public const int MinValue = 1;

        public const int MaxValue = 100;

        private int _value;

        public Percentage(int value)
        {
            Value = value;
        }

        /// <summary>
        /// A value outside MinValue..MaxValue throws ArgumentOutOfRangeException.
        /// </summary>
        public int Value
        {
            get
            {
                return _value;
            }
            set
            {
                if (value < MinValue || value > MaxValue)
                {
                    throw new ArgumentOutOfRangeException(nameof(value), value, $"A percentage must be between {MinValue} and {MaxValue}");
                }

                _value = value;
            }
        }
    }
}
