using System.Collections.Generic;

namespace Rbr.Util
{

    /// <summary>
    ///
    /// See https://www.researchgate.net/publication/24014912_Smoothing_and_Differentiation_of_Data_by_Simplified_Least_Square_Procedure
    ///
    /// </summary>
    public class SmoothingFilter
    {
        /// <summary>
        /// Always odd, and always at least 3 when built from a width of 3 or more.
        /// </summary>
        private int width_; // number of data points used in filter
        private Queue<double> data_;
        private double[] coeffs_;
        private int count_;

        /// <summary>
        /// width_ is 0 and data_ is null here, so Width must be set before AppendAndSmooth.
        /// </summary>
        public SmoothingFilter()
        {

        }

        /// <param name="width">
        /// Decides how much smoothing you'd like to apply, note that this value will always be adjusted
        /// to the next odd number higher than the specified width! Larger values make the results smoother,
        /// but also flattens out peaks. Needs to be at least 3.
        /// </param>
        public SmoothingFilter(int width)
        {
            Width = width;
        }

        /// <summary>
        /// The result is the least-squares value for the middle of the window, so it lags the input
        /// by (Width - 1) / 2 samples. The first Width - 1 values pass through unchanged.
        /// </summary>
        public double AppendAndSmooth(double value)
        {
            data_.Enqueue(value);
            if (count_ < Width)
            {
                ++count_;
            }

            if (count_ < Width)
                return value; // no smoothing happened as there are not enough points yet

            double smoothed = 0.0;
            var coeffIdx = 0;
            foreach (var v in data_)
            {
                smoothed += coeffs_[coeffIdx++] * v;
            }
            // Once the window is full, every call adds one value and drops one, so the queue stays
            // at Width values.
            data_.Dequeue();
            return smoothed;
        }

        public void Clear()
        {
            data_.Clear();
            count_ = 0;
        }

        public int Width
        {
            get => width_;
            set
            {
                var oldWidth = width_;
                if (value % 2 == 0)  // even number
                {
                    width_ = value + 1; // only accept odd numbers
                }
                else
                {
                    width_ = value;
                }

                // Setting the same width again keeps the window. A new width empties it and
                // rebuilds the coefficients.
                if (oldWidth != width_)
                {
                    data_ = new Queue<double>(width_);
                    count_ = 0;
                    Build();
                }
            }
        }

        private void Build()
        {
            var N = Width;
            coeffs_ = new double[N];

            var to = (int)((N - 1) / 2.0);

            // For N = 5: denom = 5 * 21 / 3 = 35, and the weights are -3, 12, 17, 12, -3 over 35.
            // For N = 3 the weights are 0, 1, 0, so the output is just the middle sample.
            var scale = N * N;
            var denom = N * (scale - 4.0) / 3.0;
            for (var i = 0; i <= to; ++i)
            {
                var nom = (3.0 * scale - 7.0 - 20.0 * i * i) / 4.0;
                var Ci = nom / denom;
                coeffs_[to + i] = Ci;
                coeffs_[to - i] = Ci;
            }
        }
    }

}
