using System;
using System.Runtime.Serialization;
using System.Xml;

namespace Plugin.SEM.Model.Project.DataContractResolvers
{
    /// <summary>
    /// The one resolver that the plugin's serialised settings, parameters and templates share; it
    /// resolves the plugin's types through the known types.
    /// </summary>
    public class SemDataContractResolver : DataContractResolver
    {
        public override Type ResolveName(string typeName, string typeNamespace, Type declaredType, DataContractResolver knownTypeResolver)
        {
            return knownTypeResolver.ResolveName(typeName, typeNamespace, declaredType, null);
        }

        public override bool TryResolveType(Type type, Type declaredType, DataContractResolver knownTypeResolver, out XmlDictionaryString typeName, out XmlDictionaryString typeNamespace)
        {
            return knownTypeResolver.TryResolveType(type, declaredType, null, out typeName, out typeNamespace);
        }
    }
}
