using System;

namespace Model
{
    /// <summary>Marks a service operation with the error message its client is shown.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class CustomeErrorHelper : Attribute
    {
        public CustomeErrorHelper()
        {
        }

        public CustomeErrorHelper(string errorMessage)
        {
            ErrorMessage = errorMessage;
        }

        public string ErrorMessage { get; set; }
    }
}
