using System.Runtime.InteropServices;
using System.Threading;

namespace ASCOM.MeldaVo
{
    /// <summary>
    /// Base class of every served class: counts the served objects of the local server that are
    /// still alive. The count rises when one is created and falls when it is collected.
    /// </summary>
    [ComVisible(false)]
    public class ReferenceCountedObjectBase
    {
        private static int objectCount;

        public ReferenceCountedObjectBase()
        {
            Interlocked.Increment(ref objectCount);
        }

        ~ReferenceCountedObjectBase()
        {
            Interlocked.Decrement(ref objectCount);
        }

        /// <summary>
        /// Number of served objects still alive.
        /// </summary>
        public static int ObjectCount
        {
            get { return objectCount; }
        }
    }
}
