using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Linq;
using System.Xml.Serialization;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.XmlExport.BalanceConfiguration
{
    [Serializable]
    [GeneratedCode("System.Xml", "4.6.1087.0")]
    [XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    [DebuggerStepThrough]
    public class Item
    {
        #region Constructors

        public Item()
        {
        }

        public Item(string key, string label)
        {
            Key = key;
            Label = LocalizationHelper.Translate(label);
        }

        public Item(string key, string label, bool active)
        {
            Key = key;
            Label = LocalizationHelper.Translate(label);
            _active = active;
        }

        public Item(string key, string label, string value)
        {
            Key = key;
            Label = LocalizationHelper.Translate(label);
            Value = LocalizationHelper.Translate(value);
        }

        public Item(string key, string label, string value, bool active)
        {
            Key = key;
            Label = LocalizationHelper.Translate(label);
            Value = LocalizationHelper.Translate(value);
            _active = active;
        }

        #endregion

        #region Methods

        public static List<Item> CreateList<T>(IEnumerable<T> dataAdapters, Func<T, Item> transformFunc)
        {
            IList<T> localDataAdapters = dataAdapters as IList<T> ?? dataAdapters.ToList();
            ParameterHelper.ThrowIfNull(localDataAdapters, "dataAdapters");
            ParameterHelper.ThrowIfNull(transformFunc, "transformFunc");
            return localDataAdapters.Select(transformFunc).ToList();
        }

        #endregion

        #region Properties

        public bool Active
        {
            get { return _active; }
        }

        [XmlAttributeAttribute]
        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }

        [XmlAttributeAttribute]
        public string Label
        {
            get { return _label; }
            set { _label = value; }
        }

        [XmlAttributeAttribute]
        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }

        #endregion

        #region Fields

        private readonly bool _active = true;
        private string _key;
        private string _label;
        private string _value;

        #endregion
    }
}
