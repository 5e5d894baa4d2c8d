/*
 * Provides COM-visible rate objects built from another driver's axis rates. Rate holds a minimum
 * and maximum pair behind IRate. MyAxisRates copies each IRate of a source IAxisRates into a new
 * Rate, so the collection returned to clients is made of this server's own objects. Indexing is
 * 1-based, and enumeration uses the array's own enumerator.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Collections;
using ASCOM.DeviceInterface;


namespace ASCOM.MeldaVo
{
    [Guid("a7929e9f-665f-4720-8680-58e13746a89e")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class Rate : IRate
    {
        private double maximum;
        private double minimum;

        /// <summary>
        /// Construct 
        /// </summary>
        internal Rate(double minimum, double maximum)
        {
            this.maximum = maximum;
            this.minimum = minimum;
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Maximum rate
        /// </summary>
        public double Maximum { get => maximum; set => maximum = value; }

        /// <summary>
        /// Minimum rate
        /// </summary>
        public double Minimum { get => minimum; set => minimum = value; }
    }


    [Guid("573b8ec7-f379-4d1a-a5ee-0ada2e8b7fe4")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    
    public class MyAxisRates : IAxisRates, IEnumerable
    {

        TelescopeAxes axis;
        readonly Rate[] rates;

        /// <summary>
        /// All three axis cases perform the same copy. For an axis value outside these cases, rates
        /// stays null, and Count, enumeration and the indexer then throw NullReferenceException.
        /// </summary>
        internal MyAxisRates(IAxisRates AR, TelescopeAxes axis)
        {
            this.axis = axis;
            switch (axis)
            {
                case TelescopeAxes.axisPrimary:
                    int c1 = 0;
                    rates = new Rate[AR.Count];
                    foreach (IRate R in AR)
                    {
                        // Only the two numbers are copied, so later changes to the source rate
                        // objects are not reflected here.
                        rates[c1] = new Rate(R.Minimum, R.Maximum);
                        c1++;
                    }
                    break;
                case TelescopeAxes.axisSecondary:
                    int c2 = 0;
                    rates = new Rate[AR.Count];
                    foreach (IRate R in AR)
                    {
                        rates[c2] = new Rate(R.Minimum, R.Maximum);
                        c2++;
                    }
                    break;
                case TelescopeAxes.axisTertiary:
                    int c3 = 0;
                    rates = new Rate[AR.Count];
                    foreach (IRate R in AR)
                    {
                        rates[c3] = new Rate(R.Minimum, R.Maximum);
                        c3++;
                    }
                    break;
            }
        }

        public int Count
        {
            get
            {
                return rates.Length;
            }
        }

        public void Dispose()
        {
        }

        public IEnumerator GetEnumerator()
        {
            // A fresh array enumerator is returned on each call, so separate enumerations do not
            // share a position; it yields the Rate objects in source order.
            return this.rates.GetEnumerator();
        }

        public IRate this[int index]
        {
            get
            {
                // Index 1 maps to element 0, so valid indexes run from 1 to Count.
                return this.rates[index -1];
            }
        }
    }
}
