/*
 * Reads the calling user's details from an incoming WCF message header and releases service
 * objects through reflection. GetUserObj and IsValidToken decode the same "AppUser" header: its
 * ListItem bytes go through Compressor.getUncompressByteArray, then Server.Deserialize, to give a
 * modUser. DisposeService disposes and clears a parent's modUser fields before disposing the
 * service instance itself.
 */
using System;
using System.Web;
using Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using BLL;
using System.Net;
using System.ServiceModel.Web;

namespace FenraTo.Web
{
    public class AppUser
    {
        public AppUser()
        {


        }
        public static Model.modUser GetUserObj()
        {
            try
            {
                if (OperationContext.Current != null)
                {
                    MessageHeaders h = OperationContext.Current.IncomingMessageHeaders;
                    // The AppUser header is only looked for when more than two headers arrived;
                    // otherwise null is returned without trying.
                    if (h.Count > 2)
                    {
                        Model.ListContainer user = h.GetHeader<Model.ListContainer>("AppUser", "http://tempuri.org");
                        Model.modUser User = (Model.modUser)Server.Deserialize(Compressor.getUncompressByteArray(user.ListItem, ""), typeof(Model.modUser));
                        return User;
                    }
                    return null;
                }
                else return null;
            }
            catch (Exception e)
            {
                bool s = bllBase.WriteErrorLog(e, "AppUser. Ошибка в сборе информации о пользователе.", "", "");
                // Any failure while reading or decoding is logged, and the outgoing HTTP response
                // is marked 401 Unauthorized before null is returned.
                WebOperationContext.Current.OutgoingResponse.StatusCode = System.Net.HttpStatusCode.Unauthorized;
                WebOperationContext.Current.OutgoingResponse.StatusDescription = "Error authentication";
            }
            return null;

        }

        public static bool IsValidToken()
        {
            // Unlike GetUserObj, there are no context or header-count checks and no exception
            // handling, so a missing header or failed decode throws to the caller instead of
            // returning false.
            MessageHeaders h = OperationContext.Current.IncomingMessageHeaders;
            Model.ListContainer user = h.GetHeader<Model.ListContainer>("AppUser", "http://tempuri.org");
            Model.modUser User = (Model.modUser)Server.Deserialize(Compressor.getUncompressByteArray(user.ListItem, ""), typeof(Model.modUser));
            if (User != null) return true;
            else return false;
        }

        public static void DisposeService<T>(T oClassInstance, Object cParent)
        {
            // Scans public and non-public, instance and static fields of the parent's runtime
            // type.
            foreach (System.Reflection.FieldInfo fld in cParent.GetType().GetFields(System.Reflection.BindingFlags.Instance|System.Reflection.BindingFlags.Static |
                System.Reflection.BindingFlags.Public| System.Reflection.BindingFlags.NonPublic))
            {
                if (fld.FieldType == typeof(Model.modUser))
                {
                    Object o = fld.FieldType.GetMethod("Dispose").Invoke(fld.GetValue(cParent), null);
                    // Each modUser field is disposed, then set to null so the parent no longer
                    // holds it.
                    fld.SetValue(cParent, null);
                }
            }
            // Instances whose type has no public Dispose method are left untouched.
            System.Reflection.MethodInfo metod = oClassInstance.GetType().GetMethod("Dispose");
            if (metod != null)
            {
                object u = metod.Invoke(oClassInstance, null);
            }
        }
    }
}
