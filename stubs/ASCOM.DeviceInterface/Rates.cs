// Stand-in for the ASCOM Platform's ASCOM.DeviceInterface.IRate, IAxisRates and ITrackingRates: the
// members the served telescope's rate copies (ServerRates.cs, MyTrackingRates.cs) implement and use.
using System.Collections;

namespace ASCOM.DeviceInterface
{
    /// <summary>
    /// A range of rates a telescope axis can move at.
    /// </summary>
    public interface IRate
    {
        double Maximum { get; set; }
        double Minimum { get; set; }
        void Dispose();
    }

    /// <summary>
    /// The rates of one telescope axis; the indexer is one-based.
    /// </summary>
    public interface IAxisRates
    {
        int Count { get; }
        IRate this[int index] { get; }
        IEnumerator GetEnumerator();
        void Dispose();
    }

    /// <summary>
    /// The tracking rates a telescope supports; the indexer is one-based.
    /// </summary>
    public interface ITrackingRates
    {
        int Count { get; }
        DriveRates this[int index] { get; }
        IEnumerator GetEnumerator();
        void Dispose();
    }
}
