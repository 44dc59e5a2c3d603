/*
 * Event data carrying one ProgressStatistic; the constructor rejects null with
 * ArgumentNullException, so handlers can read the property without a null check, and the private
 * setter keeps it fixed after construction.
 */
using Downloadfile.Common.StreamHelper;
using System;

namespace Downloadfile.Common.StreamHelper
{
    public class ProgressEventArgs : EventArgs
    {
        #region Constructor

        public ProgressEventArgs(ProgressStatistic progressStatistic)
        {
            if (progressStatistic == null)
            {
                throw new ArgumentNullException("progressStatistic");
            }

            this.ProgressStatistic = progressStatistic;
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Gets the progress statistic.
        /// </summary>
        public ProgressStatistic ProgressStatistic { get; private set; }

        #endregion Properties
    }
}
