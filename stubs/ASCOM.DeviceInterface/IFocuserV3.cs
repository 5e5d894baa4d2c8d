// Stand-in for the ASCOM Platform's ASCOM.DeviceInterface.IFocuserV3: the members of a focuser (interface version 3)
// that the served classes implement and the hub forwards, with their signatures.
namespace ASCOM.DeviceInterface
{
    public interface IFocuserV3 : IFocuserV2
    {
    }
}
