using System;
using System.Runtime.Serialization;

namespace Model
{
    /// <summary>The fault detail handed back to the client in place of an exception.</summary>
    [Serializable, DataContract]
    public class CustomException
    {
        public CustomException(Exception error)
        {
            Message = error.Message;
            Detail = error.ToString();
        }

        [DataMember] public string Message { get; set; }
        [DataMember] public string Detail { get; set; }
    }
}
