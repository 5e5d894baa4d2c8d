// Stand-in for the ASCOM Platform's ASCOM.DeviceInterface.IRotatorV3: the members of a rotator (interface version 3)
// that the served classes implement and the hub forwards, with their signatures.
namespace ASCOM.DeviceInterface
{
    public interface IRotatorV3 : IRotatorV2
    {
        void Sync(float Position);
        void MoveMechanical(float Position);
        float MechanicalPosition { get; }
    }
}
