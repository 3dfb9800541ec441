using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;

[assembly: AssemblyCompany("Contoso Instruments AG")]
[assembly: AssemblyProduct("PRIRONOR-SICS Ethernet Contracts")]
[assembly: AssemblyCopyright("Copyright © Contoso Instruments AG 2010-2014")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]

[assembly: ComVisible(false)]
[assembly: AllowPartiallyTrustedCallers]

namespace PRIRONOR.DaVinci.WebServiceContracts.AssemblyInfo
{
  public sealed class ProductVersionSnippet
  {
    private ProductVersionSnippet () { }
  }
}
