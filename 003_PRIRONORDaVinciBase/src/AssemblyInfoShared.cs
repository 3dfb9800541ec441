using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

[assembly: AssemblyVersion("2.0.503.19")]
[assembly: AssemblyFileVersion("2.0.503.19")]
[assembly: ComVisible(false)]
[assembly: CLSCompliant(true)]
