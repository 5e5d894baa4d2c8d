/*
 * Copies the tracking rates from another ITrackingRates into a fixed array and exposes them to COM
 * as a collection that is also its own enumerator. Indexing through the indexer is 1-based.
 * GetEnumerator resets and returns the single shared position, so two enumerations running at the
 * same time over one instance move the same cursor.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using ASCOM.DeviceInterface;

namespace ASCOM.MeldaVo
{
    [Guid("ff7e76dd-9605-451a-97ae-efa0e8adbf70")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class MyTrackingRates : ITrackingRates, IEnumerable, IEnumerator
    {
        private readonly DriveRates[] trackingRates;

        internal MyTrackingRates()
        {
            // Holds one element with the DriveRates default value, so Count is 1.
            trackingRates = new DriveRates[1];
        }

        /// <summary>
        /// The copy is made once, so later changes in the source collection are not seen here.
        /// </summary>
        internal MyTrackingRates(ITrackingRates TR)
        {
            trackingRates = new DriveRates[TR.Count];
            int c1 = 0;
            foreach (DriveRates R in TR)
            {
                trackingRates[c1] = R;
                c1++;
            }
        }

        public int Count
        {
            get
            {
                return trackingRates.Length;
            }
        }

        public IEnumerator GetEnumerator()
        {
            pos = -1;//We want to start at the _beginning_
            return this;
        }

        public void Dispose()
        {
        }

        public DriveRates this[int index]
        {
            get
            {

                // Index 1 maps to element 0; an index of 0, or one greater than Count, throws
                // IndexOutOfRangeException.
                return trackingRates[index - 1];
            }
        }

        int pos = -1;

        public object Current
        {
            get
            {
                // Current is valid only after MoveNext has returned true and before it returns
                // false.
                if (pos < 0 || pos >= trackingRates.Length)
                    throw new InvalidOperationException();
                return trackingRates[pos];
            }
        }

        public bool MoveNext()
        {
            // Pre-increment: the first MoveNext moves from -1 to 0, so a one-element array yields
            // exactly one item.
            if (++pos >= trackingRates.Length)
                return false;
            return true;
        }

        public void Reset()
        {
            pos = -1;
        }
    }
}
