using System;
using System.Runtime.Serialization;

namespace Model
{
    /// <summary>Further switches of the position file export.</summary>
    [Serializable, DataContract]
    public class FTPositionParam
    {
    }
}
