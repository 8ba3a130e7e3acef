using System.Reflection;

[assembly: AssemblyTitle("ZalsaNo")]
[assembly: AssemblyVersion("3.1.2.0")]
[assembly: AssemblyFileVersion("3.1.2.0")]
