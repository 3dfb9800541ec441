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
    public class Group
    {
        #region Constructors

        public Group(string key, string label)
        {
            Key = key;
            Label = LocalizationHelper.Translate(label);
        }

        public Group(string key, string label, string value)
        {
            Key = key;
            Label = LocalizationHelper.Translate(label);
            Value = LocalizationHelper.Translate(value);
        }

        /// <summary>
        /// This constructor is used in selectively filling the contents of a grouping. It is used in a no-breaking-change version rather than be more
        /// obviously part of the constructors above which would break other usages of this object
        /// </summary>
        public Group(bool active)
        {
            _active = active;
        }

        public Group(string key, bool active)
        {
            Key = key;
            _active = active;
        }

        public Group(string key, string label, bool active)
        {
            Key = key;
            Label = LocalizationHelper.Translate(label);
            _active = active;
        }

        public Group(string key, string label, string value, bool active)
        {
            Key = key;
            Label = LocalizationHelper.Translate(label);
            Value = LocalizationHelper.Translate(value);
            _active = active;
        }

        #endregion

        #region Methods

        public static IEnumerable<Group> CreateEnumerable<T>(IEnumerable<T> dataAdapters, Func<T, Group> transformFunc)
        {
            IList<T> localDataAdapters = dataAdapters as IList<T> ?? dataAdapters.ToList();
            ParameterHelper.ThrowIfNull(localDataAdapters, "dataAdapters");
            ParameterHelper.ThrowIfNull(transformFunc, "transformFunc");
            return localDataAdapters.Select(transformFunc);
        }

        public static List<Group> CreateList<T>(IEnumerable<T> dataAdapters, Func<T, Group> transformFunc)
        {
            IList<T> localDataAdapters = dataAdapters as IList<T> ?? dataAdapters.ToList();
            ParameterHelper.ThrowIfNull(localDataAdapters, "dataAdapters");
            ParameterHelper.ThrowIfNull(transformFunc, "transformFunc");
            return localDataAdapters.Select(transformFunc).ToList();
        }

        #endregion

        public Group()
        {
            _groups = new List<Group>();
            _items = new List<Item>();
        }

        [XmlElementAttribute("Item")]
        public List<Item> Items
        {
            get { return _items; }
            set { _items = value; }
        }

        [XmlElementAttribute("Group")]
        public List<Group> Groups
        {
            get { return _groups; }
            set { _groups = value; }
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

        public List<Group> ActiveGroups { set { var localGroups = value.Where(group => group.Active).ToList(); _groups = localGroups.Any() ? localGroups : null; } }
        public List<Item> ActiveItems { set { var localItems = value.Where(item => item.Active).ToList(); _items = localItems.Any() ? localItems : null; } }

        #region Properties

        public bool Active
        {
            get { return _active; }
        }

        #endregion

        #region Fields

        private readonly bool _active=true;
        private List<Item> _items;
        private List<Group> _groups;
        private string _key;
        private string _label;
        private string _value;

        #endregion
    }
}
