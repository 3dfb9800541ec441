using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Linq;
using System.Xml.Serialization;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.XmlExport.BalanceConfiguration
{
    [Serializable]
    [GeneratedCode("System.Xml", "4.6.1087.0")]
    [XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    [DebuggerStepThrough]
    public class BalanceConfiguration
    {
        public BalanceConfiguration()
        {
            _groups = new List<Group>();
        }

        [XmlElementAttribute("Group")]
        public List<Group> Groups
        {
            get { return _groups; }
            set { _groups = value; }
        }

        public Collection<Group> ActiveGroups { set { var localGroups = value.Where(group => group.Active).ToList(); _groups = localGroups.Any() ? localGroups : null;} }

        #region Fields

        private List<Group> _groups;

        #endregion
    }
}
