using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class IequateFinishJobLog
    {
    }
}
