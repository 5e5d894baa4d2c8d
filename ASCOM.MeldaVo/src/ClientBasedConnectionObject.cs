/*
 * An empty public class with only a parameterless constructor and no state.
 */
using ASCOM.DeviceInterface;

namespace ASCOM.MeldaVo
{
    public class ClientBasedConnectionObject
    {
        public ClientBasedConnectionObject()
        {
        }
    }
}
