using FTD2XX_NET;
using System.Runtime.CompilerServices;

namespace OBDCom
{
    /// <summary>
    /// Holds no members.
    /// </summary>
    internal class RS232LowCom
    {
    }
}
