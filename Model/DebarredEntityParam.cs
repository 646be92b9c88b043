using System;
using System.Runtime.Serialization;

namespace Model.Paramaters
{
    [Serializable, DataContract]
    public class DebarredEntityParam
    {
    }
}
