/*
 * Keeps the registered service methods in a dictionary keyed by request DTO type name and contract
 * namespace, each with an XmlSerializer for its request type. The dispatcher fills it during
 * registration and looks up one procedure per incoming message.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Serialization;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.Spectra.WebService
{
  /// <summary>
  /// Map of all known procedures.
  /// </summary>
  internal class WebServiceProcedures
  {
    private readonly Dictionary<string, ProcedureInfo> _procedureMap;

    public WebServiceProcedures()
    {
      _procedureMap = new Dictionary<string, ProcedureInfo>();
    }

    /// <summary>
    /// Each operation must take exactly one parameter, the request DTO.
    /// </summary>
    private static Type GetRequestType(MethodInfo method)
    {
      var parameterTypes = method.GetParameters();
      if (parameterTypes.Length != 1)
      {
        throw new ArgumentException(
          "WebService method '" + method.Name + "' must have a " +
          "single DTO parameter");
      }

      var result = parameterTypes[0].ParameterType;
      return result;
    }

    public void AddServiceMethod(
      MethodInfo method, string xmlNamespace, object implementation,
      ISyncWorker worker, IWorker handler)
    {
      var procedureInfo = new ProcedureInfo
      {
        Method = method,
        RequestType = GetRequestType(method),
        WsNamespace = xmlNamespace,
        ServiceImplementation = implementation,
        Worker = worker,
        Handler = handler,
      };
      // Example: a Ping parameter in namespace N gives the key Ping@N; lookup builds the same key
      // from the body element's local name, so that name must equal the CLR type name.
      var key = procedureInfo.RequestType.Name + "@" + xmlNamespace;
      if (_procedureMap.ContainsKey(key))
      {
        throw new ArgumentException(
          "WebService method '" + method.Name + "' must have " +
          "a unique DTO parameter type name");
      }
      // Created once per procedure, with the contract namespace as its default namespace.
      procedureInfo.RequestDeserializer = new XmlSerializer(
        procedureInfo.RequestType, xmlNamespace);

      // Void methods leave ResponseType null.
      if (method.ReturnType != null && method.ReturnType != typeof(void))
      {
        procedureInfo.ResponseType = method.ReturnType;
      }

      _procedureMap.Add(key, procedureInfo);
    }

    public ProcedureInfo FindByRequestType(string requestType, string xmlNamespace)
    {
      // The indexer throws KeyNotFoundException for an unknown key, which the dispatcher turns
      // into a client fault.
      return _procedureMap[requestType + "@" + xmlNamespace];
    }
  }
}
