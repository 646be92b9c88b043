/*
 * Adds a WCF service behavior that changes how faults are sent back to the client. When applied,
 * it gives every endpoint an inner endpoint behavior. That behavior registers a message inspector,
 * which sends fault replies with HTTP status 200, and MyErrorHandler, which turns ordinary
 * exceptions into FaultExceptions that carry the exception message. A second handler,
 * ErrorHandler, logs the exception through LDException and leaves the fault unchanged.
 */
using System;
using System.Linq;
using System.Web;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using System.ServiceModel;
using System.Net;
using Model;
using System.Collections.ObjectModel;
using App.Packaging;

namespace FenraTo.Web
{
    /// <summary>
    /// As an Attribute it can be placed on a service class, and WCF then calls these
    /// IServiceBehavior methods while the host opens.
    /// </summary>
    public class SilverlightFaultBehavior : Attribute, IServiceBehavior
    {
        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {

        }

        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            // Adds the inner behavior to every endpoint in the service description, so all of them
            // get the same fault handling.
            foreach (ServiceEndpoint endpoint in serviceDescription.Endpoints)
                endpoint.Behaviors.Add(new SilverlightFaultEndpointBehavior());
        }
        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {

        }

        #region ErrorHandler implementation

        private class SilverlightFaultEndpointBehavior : IEndpointBehavior
        {

            public void AddBindingParameters(ServiceEndpoint endpoint,
            System.ServiceModel.Channels.BindingParameterCollection bindingParameters)
            { }

            public void ApplyClientBehavior(ServiceEndpoint endpoint,
            System.ServiceModel.Dispatcher.ClientRuntime clientRuntime)
            { }

            public void ApplyDispatchBehavior(ServiceEndpoint endpoint,
            System.ServiceModel.Dispatcher.EndpointDispatcher endpointDispatcher)
            {
                // The inspector works per endpoint on outgoing replies, and the error handler is
                // added to the channel dispatcher that serves the endpoint.
                endpointDispatcher.DispatchRuntime.MessageInspectors.Add(
                new FaultMessageInspector());
                endpointDispatcher.ChannelDispatcher.ErrorHandlers.Add(new MyErrorHandler());
            }

            public void Validate(ServiceEndpoint endpoint) { }

            /// <summary>
            /// This Class is added to allow Silverlight http status code error
            /// </summary>
            private class FaultMessageInspector : IDispatchMessageInspector
            {
                /// <summary>
                /// Returning null means BeforeSendReply receives no correlation state. It needs
                /// none, because it looks only at the reply.
                /// </summary>
                public object AfterReceiveRequest(ref System.ServiceModel.Channels.Message request, IClientChannel channel, InstanceContext instanceContext)
                {
                    return null;
                }

                public void BeforeSendReply(ref System.ServiceModel.Channels.Message reply, object correlationState)
                {
                    if (reply != null)
                    {
                        if (reply.IsFault)
                        {
                            HttpResponseMessageProperty property =
                            new HttpResponseMessageProperty();

                            // Here the response code is changed to 200.
                            property.StatusCode = System.Net.HttpStatusCode.OK;

                            // Replaces the HTTP response property on fault replies only. A fault
                            // therefore goes out with status 200 and its body intact, while normal
                            // replies keep their status.
                            reply.Properties[HttpResponseMessageProperty.Name] = property;
                        }
                    }
                }
            }
        }

        public class MyErrorHandler : IErrorHandler
        {
            public bool HandleError(Exception error)
            {
                // Returning true tells WCF the error has been handled, so the session and instance
                // context are not aborted.
                return true;
            }

            public void ProvideFault(Exception vException, System.ServiceModel.Channels.MessageVersion version, ref  System.ServiceModel.Channels.Message fault)
            {
                Exception error = vException;

                // FaultExceptions are left as they are, so their fault details reach the client
                // unchanged.
                if (error is FaultException)
                {
                }
                else
                {
                    // Wraps the exception message in a plain FaultException and builds a fault
                    // message for the request's message version. The client receives the message
                    // text but not the exception type.
                    FaultException faultexception = new FaultException(error.Message);
                    MessageFault mymessagefault = faultexception.CreateMessageFault();
                    fault = Message.CreateMessage(version, mymessagefault, null);
                }
            }

            public static string GetCustomErrorString()
            {
                CustomeErrorHelper custom = null;
                string errorMessage = string.Empty;
                var action = OperationContext.Current.IncomingMessageHeaders.Action;
                // Takes the text after the last occurrence of a fixed separator in the Action
                // header. That text is then used as a method name on the service type.
                string rowStr = action.Substring(action.LastIndexOf(StringTable.ReadString(13288), StringComparison.OrdinalIgnoreCase) + 1);
                Type type = OperationContext.Current.Host.Description.ServiceType;
                System.Reflection.MethodInfo mInfo = type.GetMethod(rowStr);
                // SingleOrDefault gives null when the method has no such attribute, and throws
                // when it has more than one.
                custom = (CustomeErrorHelper)mInfo.GetCustomAttributes(typeof(CustomeErrorHelper), false).SingleOrDefault();
                // Falls back to a fixed prefix plus the method name when there is no attribute or
                // its message is blank.
                if (custom == null || string.IsNullOrWhiteSpace(custom.ErrorMessage))
                    errorMessage = StringTable.ReadString(57462) + rowStr;
                else
                    errorMessage = custom.ErrorMessage;

                return errorMessage;
            }

            public CustomException SendException(Exception vDetails, string Detail = "")
            {
                return new CustomException(vDetails);
            }
        }

        #endregion

        #region ErrorHandler implementation

        public class ErrorHandler : IErrorHandler
        {
            public bool HandleError(Exception error)
            {
                // Returning false leaves WCF's normal error handling in place after this handler.
                return false;
            }

            public void ProvideFault(Exception error,
                                        MessageVersion version,
                                        ref Message fault)
            {
                // Only writes the exception to the log file; the fault message is not modified,
                // and the write result is discarded.
                bool isTruethrow = Error.LDException.WriteErrorLog(error);
            }
        }

        #endregion
    }
}
