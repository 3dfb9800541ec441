/*
 * Holds what is needed to run one web-service procedure: request type and deserializer, target
 * method and instance, workers, and the response type whose serializer is built lazily in the
 * namespace from WsNamespace.
 */
using System;
using System.ServiceModel;
using System.Reflection;
using System.ServiceModel.Description;
using System.Xml.Serialization;
using PRIRONOR.Spectra.BaseFramework;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Channels;

namespace PRIRONOR.Spectra.WebService
{
	using PRIRONOR.Spectra.BaseFramework.Threading;
	using Noemax.WCFX.Channels;

	class ProcedureInfo
	{
		private XmlSerializer _responseSerializer;

		public string WsNamespace { get; set; }
		public Type RequestType { get; set; }
		public MethodInfo Method { get; set; }
		public object ServiceImplementation { get; set; }
		public ISyncWorker Worker { get; set; }
		public IWorker Handler { get; set; }
		public XmlSerializer RequestDeserializer { get; set; }
		public Type ResponseType { get; set; }
		public XmlSerializer ResponseSerializer
		{
			get
			{
				// Built once, on the first read after ResponseType is set; changing ResponseType
				// or WsNamespace afterwards keeps the cached serializer, and a null ResponseType
				// yields null.
				if (ResponseType != null && _responseSerializer == null)
				{
					_responseSerializer = new XmlSerializer(ResponseType, WsNamespace);
				}
				return _responseSerializer;
			}
		}
	}
}
