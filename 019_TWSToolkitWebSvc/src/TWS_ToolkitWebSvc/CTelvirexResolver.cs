/*
 * Maps the CGenericEvent type to one fixed data contract name and namespace during serialization
 * and back again, and passes every other type to the known-type resolver the serializer supplies.
 * MyEventState pairs a previous state object with a resolve stub.
 */
using System;
using System.Runtime.Serialization;
using System.Xml;
using TWS_Logger;
using System.Xml.Serialization;
using Telvirex.TWS.GenericClass;
using DranoNex;

namespace TWS_ToolkitWebSvc
{
    public class TelvirexResolver : DataContractResolver
    {
        public override bool TryResolveType(Type dataContractType, Type declaredType, DataContractResolver knownTypeResolver, out System.Xml.XmlDictionaryString typeName, out System.Xml.XmlDictionaryString typeNamespace)
        {
            if (dataContractType == typeof(CGenericEvent))
            {
                // A new XmlDictionary on each call supplies the XmlDictionaryString values that
                // the out parameters need.
                XmlDictionary dictionary = new XmlDictionary();
                typeName = dictionary.Add("CGenericEvent");
                typeNamespace = dictionary.Add("http://schemas.datacontract.org/2004/07/TWS_GenericClass");
                return true;
            }
            return knownTypeResolver.TryResolveType(dataContractType, declaredType, null, out typeName, out typeNamespace);
        }

        public override Type ResolveName(string typeName, string typeNamespace, Type declaredType, DataContractResolver knownTypeResolver)
        {
            // Both name and namespace must match exactly, and they are the same pair
            // TryResolveType writes, so a CGenericEvent written through this resolver reads back
            // as that type.
            if (typeName == "CGenericEvent" && typeNamespace == "http://schemas.datacontract.org/2004/07/TWS_GenericClass")
            {
                return typeof(CGenericEvent);
            }
            return knownTypeResolver.ResolveName(typeName, typeNamespace, declaredType, null);
        }

    }

    public class MyEventState
    {
        public object previousState;
        public ResolveProcedureAsyncStub asyncResolveStub;
    }
}
