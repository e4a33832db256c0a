/*
 * Tracks a mutable JPEG encoding quality that starts at 75 and that callers lower by 30 or 60
 * percent of its current value. Once the value reaches the minimum, any further reduction throws.
 */
using System;

namespace BraviNor.Common
{
    public class JpegImageQuality
    {
        private Percentage _imageQuality;

        public static JpegImageQuality Default
        {
            get
            {
                // A new Percentage is built from the default's value on each call, so reducing one
                // instance never changes the shared default or any other instance.
                return new JpegImageQuality(new Percentage(_defaultQuality.Value));
            }
        }

        private JpegImageQuality(Percentage imageQuality)
        {
            _imageQuality = imageQuality ?? throw new ArgumentNullException(nameof(imageQuality));
        }

        private static readonly Percentage _defaultQuality = new Percentage(75);

        public int Value
        {
            get
            {
                return _imageQuality.Value;
            }
        }

        public bool IsAtMinimumValue
        {
            get
            {
                return _imageQuality.Value == Percentage.MinValue;
            }
        }

        public void Reduce()
        {
            ApplyReduction(new Percentage(30));
        }

        public void ReduceSignificantly()
        {
            ApplyReduction(new Percentage(60));
        }

        private void ApplyReduction(Percentage reduction)
        {
            if (reduction == null)
            {
                return;
            }

            if (IsAtMinimumValue)
            {
                throw new InvalidOperationException("Quality cannot be reduced further");
            }

            // At 10 or below, the next reduction jumps straight to the minimum, so repeated cuts
            // end instead of shrinking by ever smaller steps.
            if (IsNearMinimum)
            {
                _imageQuality.Value = Percentage.MinValue;
                return;
            }

            // The cut is relative to the current value and the fraction is truncated: 75 cut by 30
            // gives 75 - 22 = 53, and 75 cut by 60 gives 75 - 45 = 30.
            _imageQuality.Value = _imageQuality.Value - (int)(_imageQuality.Value * ((float)reduction.Value / 100));
        }

        private bool IsNearMinimum
        {
            get
            {
                return _imageQuality.Value <= 10;
            }
        }
    }
}
