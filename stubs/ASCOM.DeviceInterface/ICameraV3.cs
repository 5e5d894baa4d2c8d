// Stand-in for the ASCOM Platform's ASCOM.DeviceInterface.ICameraV3: the members of a camera (interface version 3)
// that the served classes implement and the hub forwards, with their signatures.
using System.Collections;

namespace ASCOM.DeviceInterface
{
    public interface ICameraV3 : ICameraV2
    {
        int Offset { get; set; }
        int OffsetMax { get; }
        int OffsetMin { get; }
        ArrayList Offsets { get; }
        double SubExposureDuration { get; set; }
    }
}
