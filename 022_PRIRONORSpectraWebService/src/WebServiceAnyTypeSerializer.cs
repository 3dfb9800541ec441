/*
 * Adapts an XmlSerializer to WCF's XmlObjectSerializer so that message bodies can be read and
 * written with XmlSerializer. The start and end hooks do nothing because XmlSerializer writes its
 * own root element inside WriteObjectContent. Reading always hands the reader straight to
 * Deserialize.
 */
namespace PRIRONOR.Spectra.WebService
{
  using System;
  using System.Collections.Generic;
  using System.Runtime.Serialization;
  using System.Xml;
  using System.Xml.Serialization;
  using Instrument.Contracts;

  public class WebServiceAnyTypeSerializer : XmlObjectSerializer
  {
    private readonly XmlSerializer _serializer;

    public WebServiceAnyTypeSerializer(Type rootType, string webSvcNamespace)
      : this(rootType, null, webSvcNamespace)
    {
    }

    public WebServiceAnyTypeSerializer(XmlSerializer serializer)
    {
      if (serializer == null)
      {
        throw new ArgumentNullException("serializer");
      }

      _serializer = serializer;
    }

    /// <summary>
    /// With extra types and a Fault root, SoapFaultDetail.Item is overridden to accept one element
    /// per extra type, each in its own namespace, and the types are also passed as extra types. A
    /// null list gives a plain serializer; an empty list gives no overrides.
    /// </summary>
    public WebServiceAnyTypeSerializer(Type rootType, List<XmlTypeDescription> extraTypes, string webSvcNamespace)
    {
      if (rootType == null)
      {
        throw new ArgumentNullException("rootType");
      }

      if (string.IsNullOrEmpty(webSvcNamespace))
      {
        throw new ArgumentNullException("webSvcNamespace");
      }

      var xaob = new XmlAttributeOverrides();
      if (rootType == typeof(Fault) && extraTypes != null && extraTypes.Count > 0)
      {
        var xa = new XmlAttributes();
        foreach (XmlTypeDescription xmlTypeDescription in extraTypes)
        {
          xa.XmlElements.Add(new XmlElementAttribute(xmlTypeDescription.SerializableType)
          {
            Namespace = xmlTypeDescription.XmlNamespace
          });
        }

        xaob.Add(typeof(SoapFaultDetail), "Item", xa);
      }

      if (extraTypes == null)
      {
        _serializer = new XmlSerializer(rootType, webSvcNamespace);
      }
      else
      {
        var extraSerializableTypes = new Type[extraTypes.Count];
        for (int i = 0; i < extraTypes.Count; ++i)
        {
          extraSerializableTypes[i] = extraTypes[i].SerializableType;
        }

        _serializer = new XmlSerializer(rootType, xaob, extraSerializableTypes, null, webSvcNamespace);
      }
    }

    public override bool IsStartObject(XmlDictionaryReader reader)
    {
      // Always true, so any element is handed to ReadObject, which ignores verifyObjectName.
      return true;
    }

    public override object ReadObject(XmlDictionaryReader reader, bool verifyObjectName)
    {
      return _serializer.Deserialize(reader);
    }

    public override void WriteEndObject(XmlDictionaryWriter writer)
    {
    }

    public override void WriteObjectContent(XmlDictionaryWriter writer, object graph)
    {
      _serializer.Serialize(writer, graph);
    }

    public override void WriteStartObject(XmlDictionaryWriter writer, object graph)
    {
    }

    /// <summary>
    /// Pairs an extra serializable type with the namespace used for its element in a fault detail.
    /// </summary>
    public class XmlTypeDescription
    {
      public Type SerializableType { get; set; }

      public string XmlNamespace { get; set; }
    }
  }
}
