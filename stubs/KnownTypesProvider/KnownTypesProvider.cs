// Stand-in for System.Web.ApplicationServices.KnownTypesProvider, a .NET Framework type that Mono's System.Web.Extensions lacks:
// MISReportsService's [ServiceKnownType] names it, and without it Mono cannot read the service's attributes. Compiled into the site,
// it takes the place of the framework's type. Like the framework's, it gives the types of the site's profile properties.
using System.Collections.Generic;
using System.Configuration;
using System.Reflection;
using System.Web.Profile;

namespace System.Web.ApplicationServices
{
    public static class KnownTypesProvider
    {
        public static Type[] GetKnownTypes(ICustomAttributeProvider knownTypeAttributeTarget)
        {
            var types = new List<Type>();
            if (ProfileManager.Enabled)
                foreach (SettingsProperty property in ProfileBase.Properties)
                    types.Add(property.PropertyType);
            return types.ToArray();
        }
    }
}
