// Stand-in for the ASCOM Platform's ASCOM.DeviceInterface.IVideoFrame: the type of IVideo.LastVideoFrame.
// The project's code calls no member on it, so it declares none.
namespace ASCOM.DeviceInterface
{
    public interface IVideoFrame
    {
    }
}
