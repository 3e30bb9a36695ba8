using System.Runtime.CompilerServices;

namespace OBDCom
{
    /// <summary>
    /// Holds no members.
    /// </summary>
    internal class sSettings
    {
    }
}
